// The start: builds a scene as the engine's scene file would (objects, components, inspector values, blank
// placeholder textures), then hands standard input to the engine's loop. `vr` (the default) or `2d`.
using System;
using UnityEngine;

/// <summary>
/// Only "2d" selects the 2D browser, so any other first argument, or none, builds the VR scene.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Build(args.Length > 0 ? args[0] : "vr");
		// Run sends Awake and Start to everything Build registered, then reads one command per
		// line until end of input or Application.Quit.
		Engine.Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Blank textures are told apart only by name: a control drawn from a texture alone shows that
	/// name as its text in the engine's control list, and commands target it by that name.
	/// </summary>
	static Texture2D texture(string name) {
		return new Texture2D { name = name };
	}

	// Localized text: English at LANG_EN (0), Vietnamese at LANG_VN (1).
	static string[] text(string en, string vn) {
		return new[] { en, vn };
	}

	// Sets the inspector values that FileBrowserVR and FileBrowser2D share, by field name.
	static void browserValues(MonoBehaviour browser) {
		// GetField gives null for a name that is not a public field of the browser's type, so a
		// misspelt name here throws on SetValue instead of being skipped.
		var values = new (string, object)[] {
			("skins", new[] { new GUISkin() }),
			("folder", texture("folder")), ("back", texture("back")), ("drive", texture("drive")),
			("textExit", text("Exit", "Thoát")), ("textBack", text("Back", "Quay lại")), ("textSelect", text("Select", "Chọn")),
			("textChangeDir", text("Change folder", "Đổi thư mục")), ("textSearch", text("Search", "Tìm")),
			("textSearchResult", text("Search result", "Kết quả tìm")),
		};
		foreach (var (field, value) in values)
			browser.GetType().GetField(field).SetValue(browser, value);
	}

	/// <summary>
	/// Any value other than "2d" builds the VR scene; each AddComponent registers the component,
	/// and Update and OnGUI later reach components in the order they are added here.
	/// </summary>
	public static void Build(string scene) {
		var player = new GameObject("Player");
		player.AddComponent<Settings>();
		// The 2D scene holds only Settings and FileBrowser2D, so it has no VideoController or
		// menu.
		if (scene == "2d") {
			var browser2D = player.AddComponent<FileBrowser2D>();
			browserValues(browser2D);
			browser2D.file = texture("file");
			return;
		}

		var screen = new GameObject("Screen");
		var video = screen.AddComponent<VideoController>();
		// VideoController.updateVideoType writes both renderers' materials in Start, so both must
		// be assigned before Engine.Run starts the scene.
		video.leftEyeScreen = new GameObject("Screen left").AddComponent<Renderer>();
		video.rightEyeScreen = new GameObject("Screen right").AddComponent<Renderer>();
		var leftEye = new GameObject("Left eye");
		var rightEye = new GameObject("Right eye");
		leftEye.AddComponent<BarrelDistorsion>();
		rightEye.AddComponent<BarrelDistorsion>();
		var light = new GameObject("Room light").AddComponent<Light>();

		var view = player.AddComponent<VRView_Cardboard>();
		var menu = player.AddComponent<VideoMenu>();
		var browser = player.AddComponent<FileBrowserVR>();
		player.AddComponent<CardboardGUI>();
		player.AddComponent<CardboardGUIMouse>();

		browserValues(browser);
		browser.fileTexture = texture("file");
		// The browser and the menu get the same VideoController, so a file chosen in the browser
		// is the one the menu controls.
		browser.theVideoController = video;

		menu.guiSkin = new GUISkin();
		menu.theVideoController = video;
		menu.theFileBrowser = browser;
		menu.myVRView = view;
		menu.leftEye = leftEye.AddComponent<Camera>();
		menu.rightEye = rightEye.AddComponent<Camera>();
		menu.roomLights = new[] { light };
		menu.playTexture = texture("play");
		menu.pauseTexture = texture("pause");
		menu.ffTexture = texture("ff");
		menu.rwTexture = texture("rw");
		menu.rlTexture = texture("rl");
		menu.tabOptionsEN = new[] { "Playback", "Room", "Lens", "Close" };
		menu.tabOptionsVN = new[] { "Phát", "Phòng", "Thấu kính", "Đóng" };
		// This array is sized to the four tab labels above, one flag for each.
		menu.hoverTabOptions = new bool[4];
		menu.textTotalTime = text("Total time", "Tổng thời gian");
		menu.textMainVideoType = text("Video type", "Loại video");
		menu.textTVSize = text("TV size", "Cỡ TV");
		menu.textTVSizeBigger = text("Bigger", "Lớn hơn");
		menu.textTVSizeSmaller = text("Smaller", "Nhỏ hơn");
		menu.textLight = text("Room light", "Đèn phòng");
		menu.textLighter = text("Lighter", "Sáng hơn");
		menu.textDarker = text("Darker", "Tối hơn");
		menu.textResetView = text("Reset view", "Đặt lại góc nhìn");
		menu.textDistortionCorrection = text("Distortion correction", "Chỉnh méo hình");
		menu.textCorrectionPreset = text("Preset", "Cài sẵn");
		menu.textManualCorrection = text("Sphere", "Cầu");
		menu.textManualChroCorrection = text("Chroma", "Sắc");
		menu.textExit = text("Exit", "Thoát");
		menu.textChooseFile = text("Choose file", "Chọn tệp");
	}
}
