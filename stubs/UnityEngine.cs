// Stand-in for the Unity engine (the host program; not rebuilt): only the members that src/ and example/
// call, plus the engine's own part in Engine: the frame loop and the device input, read as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object { public string name; }
	public class HideInInspector : Attribute {}

	public class GameObject : Object {
		public List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
		/// <summary>
		/// Adding a component calls no Awake or OnEnable here, unlike Unity; Engine.Run sends Awake
		/// to all components later.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	}
	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		/// <summary>
		/// A message no component handles is silently skipped here, whereas Unity's default
		/// SendMessage reports an error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (var component in gameObject.components) Engine.Call(component, methodName);
		}
	}
	public class Transform : Component { public Vector3 localScale = new Vector3(1, 1, 1); }
	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour {}
	public class Camera : Behaviour {}
	public class Light : Behaviour { public float intensity = 1; }
	public class Renderer : Component { public Material material = new Material(); }
	public class Material { public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset; }
	public class Texture2D : Object {}
	public class GUIStyle { public int fontSize; }
	public class GUISkin : Object { public GUIStyle button = new GUIStyle(), label = new GUIStyle(), toggle = new GUIStyle(); }
	public class GUILayoutOption {}

	public class GUIContent {
		public string text;
		public Texture2D image;
		public GUIContent(string text, Texture2D image = null) { this.text = text; this.image = image; }
		public GUIContent(Texture2D image) { this.image = image; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	}
	public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }
	public struct Matrix4x4 { public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); } }
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	/// <summary>
	/// The screen size is fixed at 1920×1080, unlike Unity's, which follows the real window.
	/// </summary>
	public static class Screen { public static int width = 1920, height = 1080; }
	/// <summary>
	/// Every frame lasts exactly 1/60 s here; Unity measures real frame time.
	/// </summary>
	public static class Time { public static float deltaTime = 1f / 60; }
	public static class Mathf {
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}
	public static class Debug { public static void Log(object message) { Console.Error.WriteLine(message); } }
	public static class Application { public static void Quit() { Engine.quit = true; } }
	public enum KeyCode { None, Escape }
	public static class Input { public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; } }
	public class Event {
		public static Event current = new Event();
		public Vector2 mousePosition { get { return Engine.pointer; } }
	}

	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs {
			get {
				return prefs ??= File.Exists(FILE)
					? File.ReadAllLines(FILE).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
					: new Dictionary<string, string>();
			}
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		/// <summary>
		/// A missing key throws here, unlike Unity, which returns 0 for GetInt and GetFloat and ""
		/// for GetString.
		/// </summary>
		public static int GetInt(string key) { return int.Parse(Prefs[key], CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return float.Parse(Prefs[key], CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Prefs[key]; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void Save() { File.WriteAllLines(FILE, Prefs.Select(pair => pair.Key + "\t" + pair.Value)); }
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		public static GUISkin skin;
		/// <summary>
		/// The position is ignored here, so the button is recorded like a layout button; Unity
		/// draws it at the given rect.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
	}
	public static class GUILayoutUtility {
		public static Rect GetLastRect() { return Engine.controls.Count > 0 ? Engine.controls[^1].rect : new Rect(); }
	}

	// Nothing is laid out: each control gets a rect of its own, so the pointer can be put on it.
	public static class GUILayout {
		public static GUILayoutOption Width(float width) { return null; }
		public static GUILayoutOption Height(float height) { return null; }
		public static GUILayoutOption ExpandWidth(bool expand) { return null; }
		public static void BeginArea(Rect screenRect) {}
		public static void EndArea() {}
		public static void BeginHorizontal() {}
		public static void EndHorizontal() {}
		public static void BeginVertical() {}
		public static void EndVertical() {}
		public static void FlexibleSpace() {}
		public static void Space(float pixels) {}
		/// <summary>
		/// The view never scrolls here, unlike in Unity, where dragging changes the returned
		/// position.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() {}
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text)); }
		public static bool Button(Texture2D image, params GUILayoutOption[] options) { return Button(new GUIContent(image)); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Engine.Draw("Button", content, "") && Engine.clicked; }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return Engine.Draw("RepeatButton", new GUIContent(text), "") && (Engine.mouseHeld || Engine.headMouseHeld); }
		public static bool RepeatButton(Texture2D image, params GUILayoutOption[] options) { return Engine.Draw("RepeatButton", new GUIContent(image), "") && (Engine.mouseHeld || Engine.headMouseHeld); }
		public static void Label(string text, params GUILayoutOption[] options) { Engine.Draw("Label", new GUIContent(text), ""); }
		/// <summary>
		/// The value always comes back unchanged here; in Unity, dragging the slider changes it.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			Engine.Draw("HorizontalSlider", new GUIContent(""), value);
			return value;
		}
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) {
			return Engine.Draw("Toggle", new GUIContent(text), value) && Engine.clicked ? !value : value;
		}
		public static string TextField(string text, params GUILayoutOption[] options) {
			return Engine.Draw("TextField", new GUIContent(text), text) ? text + Engine.typed : text;
		}
	}

	public static class Engine {
		public class Control { public string kind, text, image, value; public Rect rect; }

		public static List<Component> components = new List<Component>();
		public static List<Control> controls = new List<Control>();
		public static Vector2 pointer = new Vector2(-1, -1);
		public static bool mouseHeld, headMouseHeld, clicked, tapped, quit;
		public static string typed = "";
		public static KeyCode keyDown;

		public static void Call(object target, string methodName) {
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
		}

		static void Send(string methodName, bool enabledOnly) {
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				if (behaviour.enabled || !enabledOnly) Call(behaviour, methodName);
		}

		// Records a control of this frame's GUI pass and tells whether the pointer is on it.
		public static bool Draw(string kind, GUIContent content, object value) {
			var control = new Control { kind = kind, text = content.text ?? content.image?.name, image = content.image?.name,
				value = Convert.ToString(value, CultureInfo.InvariantCulture), rect = new Rect(0, controls.Count * 10, 10, 10) };
			controls.Add(control);
			return control.rect.Contains(pointer);
		}

		static void Frame() {
			Send("Update", true);
			Send("LateUpdate", true);
			controls = new List<Control>();
			Send("OnGUI", true);
			clicked = tapped = false;
			typed = "";
			keyDown = KeyCode.None;
		}

		static void Frames(int count) {
			for (int i = 0; i < count && !quit; i++) Frame();
		}

		// TARGET: away, or a control's text, texture name or kind, with an optional occurrence number last.
		static Vector2 Find(string target) {
			var words = target.Split(' ');
			int occurrence = 1;
			if (words.Length > 1 && int.TryParse(words[^1], out occurrence)) target = string.Join(" ", words[..^1]);
			else occurrence = 1;
			var found = controls.Where(c => c.text == target || c.image == target || c.kind == target).ElementAtOrDefault(occurrence - 1);
			if (found == null && target != "away") Debug.Log("No control: " + target);
			return found == null ? new Vector2(-1, -1) : new Vector2(found.rect.x + 1, found.rect.y + 1);
		}

		static void Hold(string target, int frames) {
			pointer = Find(target);
			mouseHeld = true;
			Frames(frames);
			mouseHeld = false;
			clicked = true;
			Frames(2); // the release, and a frame that shows what it did
		}

		static int Seconds(string text) { return (int)(float.Parse(text, CultureInfo.InvariantCulture) * 60); }

		static void Command(string line, TextWriter output) {
			string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
			switch (verb) {
			case "look": pointer = Find(rest); Frames(1); break;
			case "click": Hold(rest, 1); break;
			case "hold":
				int last = rest.LastIndexOf(' ');
				Hold(rest.Substring(0, last), Seconds(rest.Substring(last + 1)));
				break;
			case "type": typed = rest; Frames(1); break;
			case "tap": tapped = true; Frames(1); break;
			case "back": keyDown = KeyCode.Escape; Frames(1); break;
			case "wait": Frames(Seconds(rest)); break;
			case "show":
				foreach (var control in controls) output.WriteLine(control.kind + "\t" + control.text + "\t" + control.value);
				break;
			case "": break;
			default: Debug.Log("Unknown command: " + line); break;
			}
		}

		// Runs the scene built so far: Awake, Start, a first frame, then a command a line until Quit or the end of input.
		public static void Run(TextReader input, TextWriter output) {
			Send("Awake", false);
			Send("Start", true);
			Frame();
			string line;
			while (!quit && (line = input.ReadLine()) != null) Command(line.Trim(), output);
			Send("OnDestroy", false);
			PlayerPrefs.Save();
		}
	}
}
