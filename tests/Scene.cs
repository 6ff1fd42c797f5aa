using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene in a temporary folder (working folder and HOME) with every static back at its start value.
public class Scene : IDisposable {
	public readonly string home = Directory.CreateTempSubdirectory().FullName;
	public StringWriter log;

	public Scene() {
		Directory.SetCurrentDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		Reset();
	}

	// Every static of the program as it was before any scene ran.
	static readonly Dictionary<FieldInfo, object> start = typeof(Settings).Assembly.GetTypes()
		.Where(type => !type.ContainsGenericParameters)
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(field => !field.IsLiteral && !field.IsInitOnly)
		.ToDictionary(field => field, field => field.GetValue(null));

	static void Reset() {
		foreach (var (field, value) in start)
			field.SetValue(null, value);
		Engine.components.Clear();
	}

	// built, if given, changes the scene's inspector values before it starts.
	public string Run(string scene, string commands, Action built = null) {
		Reset();
		Console.SetError(log = new StringWriter());
		Program.Build(scene);
		built?.Invoke();
		var output = new StringWriter();
		Engine.Run(new StringReader(commands), output);
		return output.ToString();
	}

	public static T Find<T>(int index = 0) {
		return Engine.components.OfType<T>().ElementAt(index);
	}

	// A file TagLibSharp reads as an MP4 video: an ftyp box, then a moov box holding mvhd with its timescale and duration.
	public void Video(string name, int seconds) {
		var mvhd = new byte[100];
		BigEndian(1000).CopyTo(mvhd, 12);
		BigEndian(seconds * 1000).CopyTo(mvhd, 16);
		string path = Path.Combine(home, name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, Box("ftyp", "isom\0\0\0\0isom"u8.ToArray()).Concat(Box("moov", Box("mvhd", mvhd))).ToArray());
	}

	static byte[] BigEndian(int value) {
		return BitConverter.GetBytes(value).Reverse().ToArray();
	}

	static byte[] Box(string type, byte[] body) {
		return BigEndian(body.Length + 8).Concat(type.Select(c => (byte)c)).Concat(body).ToArray();
	}

	public void Dispose() {
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(home, true);
	}
}
