/*
 * Drives the example scene through the engine's typed commands and checks the file browser: where
 * it opens, gaze picks of a folder and a file, Exit, VR paging with cut names, and 2D search and
 * folder change. Each test owns a Scene with a fresh temporary home and reset statics, and
 * Scene.Video writes a small MP4 with a duration TagLib can read.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class FileBrowserTests {
	[Fact]
	public void StartOpensAtLastFolderElseStorageRoot() {
		using var scene = new Scene();
		Directory.CreateDirectory(Path.Combine(scene.home, "Movies"));
		Assert.Contains("Label\t" + scene.home + "\t", scene.Run("vr", "show\n"));

		// The prefs file lives in the working folder, so the next Run reads this lastDir.
		PlayerPrefs.SetString("lastDir", Path.Combine(scene.home, "Movies"));
		PlayerPrefs.Save();
		Assert.Contains("Label\t" + scene.home + "/Movies\t", scene.Run("vr", "show\n"));
	}

	[Fact]
	public void GazeEntersFolderPicksFileAndSelectPlaysIt() {
		using var scene = new Scene();
		scene.Video("Movies/movie.mp4", 60);
		// Each "wait 1.5" lasts 90 frames, longer than the one-second dwell, and "look away"
		// resets the dwell between targets.
		string shown = scene.Run("vr", "look Movies\nwait 1.5\nlook away\nlook movie.mp4\nwait 1.5\nlook away\nlook Chọn\nwait 1.5\nshow\n");
		Assert.Equal("", shown);
		Assert.False(Settings.fileBrowserEnabled);
		Assert.Equal(scene.home + "/Movies", Settings.lastDir);
		Assert.Equal(60000, Scene.Find<VideoController>().GetDuration());
		// A position above 0 shows that Play ran on the frames after Select.
		Assert.True(Scene.Find<VideoController>().GetSeekPosition() > 0);
	}

	[Fact]
	public void ExitClosesWithoutPlayingAndWithoutHeadTrackingBringsTheMenuButton() {
		using var scene = new Scene();
		scene.Video("movie.mp4", 60);
		PlayerPrefs.SetInt("enableHeadTracking", 0);
		PlayerPrefs.Save();
		// Exit is clicked before Select, so nothing is loaded and the duration stays 0.
		string shown = scene.Run("vr", "click movie.mp4\nclick Thoát\nshow\nclick Menu\nshow\nclick Đóng\nwait 0.1\nshow\n");
		Assert.Equal(0, Scene.Find<VideoController>().GetDuration());
		Assert.StartsWith("Button\tMenu\t\nButton\tPhát", shown);
		Assert.EndsWith("Button\tMenu\t\n", shown);
	}

	[Fact]
	public void VRListShowsPagesOfEightWithNamesCut() {
		using var scene = new Scene();
		for (int i = 0; i < 10; i++)
			File.WriteAllText(Path.Combine(scene.home, "file" + i), "");
		File.WriteAllText(Path.Combine(scene.home, "a very long video name.mp4"), "");
		// Splitting on the Select label separates the two show outputs.
		string[] pages = scene.Run("vr", "show\nclick >\nshow\n").Split("Chọn");
		Assert.Contains("Button\ta very long vid\t", pages[0]);
		// In ordinal order "a very long…" comes before file0, so page 0 holds it plus file0 to
		// file6, and page 1 holds file7 to file9.
		Assert.Contains("file6", pages[0]);
		Assert.DoesNotContain("file7", pages[0]);
		Assert.Contains("file9", pages[1]);
		Assert.DoesNotContain("file6", pages[1]);
	}

	[Fact]
	public void Browser2DSearchesChangesFolderAndSelects() {
		using var scene = new Scene();
		scene.Video("sub/deep/clip.mp4", 10);
		// TextField 2 is the search box. TextField appends the typed text, so "/missing" extends
		// home/sub into a folder that does not exist, and the browser stays in sub.
		string shown = scene.Run("2d", "click Tìm\nshow\nlook TextField 2\ntype clip\nclick Tìm\nshow\n"
			+ "look TextField 1\ntype " + scene.home + "/sub\nclick Đổi thư mục\nlook TextField 1\ntype /missing\nclick Đổi thư mục\nshow\n"
			+ "click clip.mp4\nclick Chọn\n");
		string[] shows = shown.Split("Thoát");
		// The first Search runs with an empty box and finds nothing.
		Assert.DoesNotContain("clip.mp4", shows[0]);
		Assert.Contains("Label\tKết quả tìm\t\nButton\tclip.mp4", shows[1]);
		Assert.Contains("Label\t" + scene.home + "/sub\t", shows[2]);
		Assert.Equal(scene.home + "/sub/deep/clip.mp4", Settings.chosenFilePath);
		Assert.False(Scene.Find<FileBrowser2D>().enabled);
	}
}
