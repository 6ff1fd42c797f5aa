/*
 * Drives the video player's headset menu through a Scene that runs scripted taps, clicks, gaze
 * moves, holds and waits. Run returns each show's output as tab-separated control rows. The tests
 * check those rows, then the light, screen, lens and Settings state. Some tests call Run again on
 * the same Scene to continue or restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class VideoMenuTests {
	// Closes the browser and opens the menu with the headset's trigger.
	const string MENU = "click Thoát\nlook away\ntap\n";

	[Fact]
	public void TriggerOpensMenuAndLastTabClosesIt() {
		using var scene = new Scene();
		string shown = scene.Run("vr", "tap\nshow\nclick Thoát\ntap\nshow\nclick Đóng\nshow\n");
		// Text before the menu's Phát button is the file browser's first show.
		string browser = shown.Split("Button\tPhát")[0];
		Assert.Contains("Button\tChọn", browser);
		// The output ends with the menu's last row, so the show after Đóng adds no rows.
		Assert.EndsWith("Button\tĐặt lại góc nhìn\t\n", shown);
		Assert.False(Settings.videoMenuEnabled);
	}

	[Fact]
	public void GazeDwellClicksAfterDwellTimeHoldsRepeatButtonsAndResetsOnLookingAway() {
		using var scene = new Scene();
		// The Phòng tab opens between 0.5 s and 1.5 s of gaze. Gazing at Sáng hơn for 2 s and then
		// looking away for 2 s leaves the intensity at 0.4–0.7, so the repeat stops when the gaze
		// leaves.
		string shown = scene.Run("vr", MENU + "look Phòng\nwait 0.5\nshow\nwait 1\nshow\n"
			+ "look away\nlook Sáng hơn\nwait 2\nlook away\nwait 2\n");
		Assert.Matches("(?s)Button\tplay.*Label\tĐèn phòng", shown);
		Assert.InRange(Scene.Find<Light>().intensity, 0.4f, 0.7f);
	}

	[Fact]
	public void PlaybackControlsMoveTheTimeAndVideoTypeSetsEyesAndScreen() {
		using var scene = new Scene();
		scene.Video("movie.mp4", 600);
		string shown = scene.Run("vr", "click movie.mp4\nclick Chọn\nlook away\ntap\nclick pause\nlook away\nwait 2\nshow\nclick play\nlook away\nwait 2\nshow\n"
			+ "hold ff 0.9\nlook away\nshow\nhold rw 0.9\nlook away\nshow\nclick rl\nshow\n"
			+ "click H-SBS\nshow\nclick F-SBS\nclick Đặt lại góc nhìn\n");
		// Each show prints the position and then the length, so times[1] is 600 s. The even
		// entries trace the position: 0 paused, 2 after playing, 34 after fast-forward, 2 after
		// rewind, 0 after rl.
		var times = Regex.Matches(shown, @"Label\t(\d+:\d+:\d+)").Select(match => match.Groups[1].Value).ToArray();
		Assert.Equal("0:10:0", times[1]);
		Assert.Equal(new[] { "0:0:0", "0:0:2", "0:0:34", "0:0:2", "0:0:0" }, times.Where((time, i) => i % 2 == 0).Take(5));
		Assert.Contains("Toggle\tH-SBS\tTrue", shown);
		// These read the state after F-SBS, while the H-SBS row came from an earlier show.
		var video = Scene.Find<VideoController>();
		Assert.Equal(0.5f, video.transform.localScale.x);
		Assert.Equal(new Vector2(0.5f, 1), video.rightEyeScreen.material.mainTextureScale);
		Assert.Equal(0.5f, video.rightEyeScreen.material.mainTextureOffset.x);
		Assert.Equal(0f, video.leftEyeScreen.material.mainTextureOffset.x);
		Assert.Contains("Head recentered", scene.log.ToString());
	}

	[Fact]
	public void RoomTabChangesLightAndTVSizeAndChoosesAnotherFile() {
		using var scene = new Scene();
		scene.Run("vr", MENU + "click Phòng\nhold Sáng hơn 0.5\nlook away\nhold Tối hơn 0.25\nlook away\n"
			+ "hold Lớn hơn 0.5\nlook away\nhold Nhỏ hơn 0.25\nlook away\nclick Chọn tệp\n");
		Assert.Equal(0.16f, Scene.Find<Light>().intensity, 3);
		Assert.InRange(Settings.resizeParameter, 1.15f, 1.17f);
		Assert.Equal(Settings.resizeParameter, Scene.Find<VideoController>().transform.localScale.x);
		Assert.True(Settings.fileBrowserEnabled);
		Assert.False(Settings.videoMenuEnabled);

		// A place with no light still takes the darker and lighter steps.
		scene.Run("vr", MENU + "click Phòng\nhold Sáng hơn 0.5\nlook away\nhold Tối hơn 0.25\n", () => Scene.Find<VideoMenu>().roomLights[0] = null);
		Assert.Equal(16, Settings.roomLightParameter);
	}

	[Fact]
	public void LensTabSetsBothEyes() {
		using var scene = new Scene();
		string shown = scene.Run("vr", MENU + "click Thấu kính\nclick Horus Lite\nshow\n"
			+ "hold Less 0.5\nlook away\nhold More 2 0.5\nlook away\n");
		// Horus Lite shows 0.8 and 0.08; the Less and More 2 holds then bring these to 0.74 and
		// 0.11.
		Assert.Contains("Label\t0.8\t\nRepeatButton\tMore", shown);
		Assert.Contains("Label\t0.08\t\nRepeatButton\tMore", shown);
		for (int eye = 0; eye < 2; eye++) {
			Assert.Equal(0.74f, Scene.Find<BarrelDistorsion>(eye).spheCorrection);
			Assert.Equal(0.11f, Scene.Find<BarrelDistorsion>(eye).chroCorrection);
		}
	}

	[Fact]
	public void BackSavesSettingsThatTheNextStartRestores() {
		using var scene = new Scene();
		scene.Run("vr", MENU + "click Thấu kính\nclick Horus Lite\nclick Phòng\nhold Sáng hơn 0.5\nback\n");
		// The empty script only restarts, so these values come from what back saved.
		scene.Run("vr", "");
		Assert.Equal(31, Settings.roomLightParameter);
		Assert.Equal(0.8f, Scene.Find<BarrelDistorsion>(1).spheCorrection);
	}

	[Fact]
	public void FreeEditionStopsAtTheTimeLimitAndAFileThatIsNoVideoPlaysNothing() {
		using var scene = new Scene();
		scene.Video("movie.mp4", 600);
		scene.Run("vr", "click movie.mp4\nclick Chọn\nwait 302\n");
		Assert.Equal(Settings.FREE_TIME_LIMIT * 1000, Scene.Find<VideoController>().GetSeekPosition());
		Assert.True(Settings.limitWarningEnabled);

		// The time labels and slider stay zero.
		File.WriteAllText(Path.Combine(scene.home, "notes.mp4"), "no video");
		string shown = scene.Run("vr", "click notes.mp4\nclick Chọn\nwait 1\ntap\nshow\n");
		Assert.Contains("Label\t0:0:0\t\nHorizontalSlider\t\t0\nLabel\t0:0:0", shown);
	}
}
