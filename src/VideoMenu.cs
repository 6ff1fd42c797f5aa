/*
 * Draws an in-headset video menu with Unity's immediate-mode GUI in three tabs: playback and view
 * mode, file choice with room light and screen size, and lens distortion correction, while a
 * fourth tab index closes the menu. Each frame LateUpdate copies the playback position from the
 * video controller unless a seek button is held, then passes the combined hover flags of the
 * controls to the gaze-dwell logic. OnGUI reads and writes the shared static Settings values and
 * pushes changes to the video controller, the room lights and both eye cameras. With head tracking
 * on, Start registers OnGUI as a CardboardGUI callback and OnDestroy removes it, so the two must
 * stay paired.
 */
using UnityEngine;

public class VideoMenu : MonoBehaviour
{
	public GUISkin guiSkin;
	public VideoController theVideoController;
	public FileBrowserVR theFileBrowser;

	[HideInInspector]
	public static int currentVideoPos = 0;
	[HideInInspector]
	public int videoLength;
	[HideInInspector]
	public int ffSpeedParameter = 1000;
    /// <summary>
    /// Recomputed in every OnGUI call with integer division, so any video shorter than
    /// ffSpeedParameter gets a step of 0 and seeking does not move it.
    /// </summary>
    private int ffSpeed;
	/// <summary>
	/// Set while rewind or fast-forward is held, and cleared when neither is held or when Play is
	/// pressed.
	/// </summary>
	private bool lockPosUpdate;

	public Vector3 scale;

	public VRView_Cardboard myVRView;
	public Camera leftEye;
	public Camera rightEye;
	
	public Light[] roomLights;
	public Texture2D playTexture;
	public Texture2D pauseTexture;
	public Texture2D ffTexture;
	public Texture2D rwTexture;
	public Texture2D rlTexture;
	
	public string[] tabOptionsVN;
	public string[] tabOptionsEN;
	/// <summary>
	/// Needs at least four entries: updateHover reads indices 0 to 3, and showTabs writes one entry
	/// per tab label.
	/// </summary>
	public bool[] hoverTabOptions;

	bool hoverRW, hoverPlay, hoverPause, hoverFF, hoverRL;

	public string[] textTotalTime;

	public string[] textMainVideoType;
	bool hover2D, hoverH_SBS, hoverF_SBS;
	public bool is2D, isH_SBS, isF_SBS;

	public string[] textTVSize;
	public string[] textTVSizeBigger;
	bool hoverTVSizeBigger;
	public string[] textTVSizeSmaller;
	bool hoverTVSizeSmaller;

	public string[] textLight;
	public string[] textLighter;
	bool hoverLighter;
	public string[] textDarker;
	bool hoverDarker;

	public string[] textResetView;
	public bool hoverResetView;

	public string[] textDistortionCorrection;
	public string[] textCorrectionPreset;
	bool hoverGoogleCorrection;
	bool hoverHorusCorrection;
	public string[] textManualCorrection;
	bool hoverMoreCorrection;
	bool hoverLessCorrection;
	public string[] textManualChroCorrection;
	bool hoverMoreChroCorrection;
	bool hoverLessChroCorrection;

	public string[] textExit;
	bool hoverExit;

	public string[] textChooseFile;
	bool hoverChooseFile;

	bool hoverExitMenu;

	/// <summary>
	/// 0 is playback, 1 is file, light and size, 2 is distortion correction, and 3 or any other
	/// value closes the menu.
	/// </summary>
	int tabSelected = 0;

	/// <summary>
	/// With head tracking on, OnGUI is also driven through CardboardGUI's callback, which OnDestroy
	/// undoes.
	/// </summary>
	void Start()
	{
		tabSelected = 0;

		if (Settings.enableHeadTracking) {
			CardboardGUI.IsGUIVisible = true;
			CardboardGUI.onGUICallback += this.OnGUI;
		}
	}

	/// <summary>
	/// Draws one centred button per localized tab label, and a click selects that tab index. Only
	/// the Vietnamese row puts a gap of one thirty-second of the screen width between buttons.
	/// </summary>
	public void showTabs()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (Settings.languageCode == Settings.LANG_VN) {
			for (int i = 0; i < tabOptionsVN.Length; i++) {
				if (GUILayout.Button(tabOptionsVN [i])) {
					tabSelected = i;
				}
				// Each control in this class is followed directly by a hover check that fills that
				// control's flag for updateHover.
				VRView_Cardboard.checkButtonHover(out hoverTabOptions [i]);
				if (i < tabOptionsVN.Length - 1) {
					GUILayout.Space(Screen.width / 32);
				}
			}
		} else {
			for (int i = 0; i < tabOptionsEN.Length; i++) {
				if (GUILayout.Button(tabOptionsEN [i])) {
					tabSelected = i;
				}
				VRView_Cardboard.checkButtonHover(out hoverTabOptions [i]);
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Runs after the frame's updates. The hover and dwell update is skipped entirely while
	/// Cardboard reports mouse injection.
	/// </summary>
	void LateUpdate()
	{
		// While fast-forward or rewind is held, the position is not read back from the controller.
		// Otherwise the controller's seek position would overwrite the position being stepped each
		// frame.
		if (!lockPosUpdate) {
			currentVideoPos = theVideoController.GetSeekPosition ();
		}

		if (Cardboard.mouseInjecting) {
			Debug.Log("Mouse injecting");
			return;
		}

		updateHover ();
	}

	/// <summary>
	/// Reduces every tracked hover flag to one boolean for the dwell logic, and only while the menu
	/// is shown, so no dwell runs once it is hidden.
	/// </summary>
	void updateHover()
	{
		if (Settings.videoMenuEnabled) {
			VRView_Cardboard.updateDwell(hoverTabOptions [0] || hoverTabOptions [1] || hoverTabOptions [2] || hoverTabOptions [3] ||
			    hoverRW || hoverPlay || hoverPause || hoverFF || hoverRL || 
			    hoverResetView || 
			    hover2D || hoverH_SBS || hoverF_SBS || 
			    hoverLighter || hoverDarker ||
			    hoverTVSizeBigger || hoverTVSizeSmaller ||
			    hoverExit || hoverChooseFile ||
			    hoverGoogleCorrection || hoverHorusCorrection || hoverLessCorrection || hoverMoreCorrection || hoverLessChroCorrection || hoverMoreChroCorrection);
		}
	}

	/// <summary>
	/// When head tracking is on, CardboardGUI.OKToDraw decides whether this call may draw. A
	/// disabled menu draws nothing but still leaves the font sizes unchanged.
	/// </summary>
	public void OnGUI()
	{
		if (Settings.enableHeadTracking) {
			if (!CardboardGUI.OKToDraw (this)) {
				return;
			}
		}

		if (!Settings.videoMenuEnabled) {
			return;
		}

		// Font size scales with screen width. For example, 1920 / 30 gives 64 px.
		guiSkin.button.fontSize = Screen.width/Settings.fontScale;
		guiSkin.label.fontSize = Screen.width/Settings.fontScale;
		guiSkin.toggle.fontSize = Screen.width/Settings.fontScale;

		GUI.skin = guiSkin;

		// The light for the current place is reapplied every frame as parameter times multiplier,
		// so changes made elsewhere to these settings take effect here too.
		if (roomLights [Settings.placeType] != null) {
			roomLights [Settings.placeType].intensity = Settings.roomLightParameter * Settings.roomLightMultiplier;
		}

		// The size buttons scale by 0.99 or 1.01 and only check the bound before stepping, so the
		// value can overshoot. For example, 2.99 × 1.01 = 3.0199, which is clamped back to 3.0 on
		// the next frame.
		if (Settings.resizeParameter < 0.1f) {
			Settings.resizeParameter = 0.1f;
		}
		if (Settings.resizeParameter > 3.0f) {
			Settings.resizeParameter = 3.0f;
		}

		videoLength = theVideoController.GetDuration();
		ffSpeed = videoLength/ffSpeedParameter;

		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		switch(tabSelected) {
		case 0:
			GUILayout.Space(Screen.height/10);
			showTabs();
			GUILayout.BeginVertical();
			GUILayout.Space(Screen.height/16);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Records that rewind is held this frame, so the fast-forward else branch below does
			// not release the lock that rewind just set.
			bool rewinding = false;
			if (GUILayout.RepeatButton(rwTexture, GUILayout.Width(Screen.width/Settings.buttonScale), GUILayout.Height(Screen.height/Settings.buttonScale))) {
				lockPosUpdate = rewinding = true;
				// Steps back by ffSpeed and clamps into 0..videoLength before seeking, so holding
				// at the start stays at 0.
				currentVideoPos -= ffSpeed;
				if (currentVideoPos < 0) {
					currentVideoPos = 0;
				}
				if (currentVideoPos > videoLength) {
					currentVideoPos = videoLength;
				}
				theVideoController.SeekTo(currentVideoPos);
			}
			// Repeat buttons use the continuous hover check, matching their held behaviour.
			VRView_Cardboard.checkButtonHoverContinuous(out hoverRW);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.Button(playTexture, GUILayout.Width(Screen.width/Settings.buttonScale), GUILayout.Height(Screen.height/Settings.buttonScale))) {
				// Pressing Play also releases the lock, so the position follows the controller
				// again.
				lockPosUpdate = false;
				theVideoController.Play();
			}
			VRView_Cardboard.checkButtonHover(out hoverPlay);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.Button(pauseTexture, GUILayout.Width(Screen.width/Settings.buttonScale), GUILayout.Height(Screen.height/Settings.buttonScale))) {
				theVideoController.Pause();
			}
			VRView_Cardboard.checkButtonHover(out hoverPause);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton(ffTexture, GUILayout.Width(Screen.width/Settings.buttonScale), GUILayout.Height(Screen.height/Settings.buttonScale))) {
				lockPosUpdate = true;
				currentVideoPos += ffSpeed;
				if (currentVideoPos < 0) {
					currentVideoPos = 0;
				}
				if (currentVideoPos > videoLength) {
					currentVideoPos = videoLength;
				}
				theVideoController.SeekTo(currentVideoPos);
			} else if (!rewinding) {
				// Runs whenever neither repeat button is held. This releases the lock so
				// playback position tracking resumes.
				lockPosUpdate = false;
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverFF);
			GUILayout.Space(Screen.width/32);
			// Restart sets the displayed position to 0 at once, then stops and plays the
			// controller.
			if (GUILayout.Button(rlTexture, GUILayout.Width(Screen.width/Settings.buttonScale), GUILayout.Height(Screen.height/Settings.buttonScale))) {
				currentVideoPos = 0;
				theVideoController.Stop();
				theVideoController.Play();
			}
			VRView_Cardboard.checkButtonHover(out hoverRL);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/8);
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.width/4);			
			// Splits milliseconds into h:m:s without zero padding. For example, 3725000 ms gives
			// 3725 s, shown as 1:2:5.
			int time = currentVideoPos / 1000;  
			int seconds = time % 60;  
			int minutes = (time % 3600) / 60;  
			int hours = time / 3600;
			GUILayout.Label((hours.ToString() + ":" + minutes.ToString() + ":" + seconds.ToString()).Trim ());
			// The slider's return value is discarded, so it only displays progress and cannot be
			// dragged to seek.
			GUILayout.HorizontalSlider(currentVideoPos, 0, videoLength, GUILayout.ExpandWidth(true));
			time = videoLength / 1000;  
			seconds = time % 60;  
			minutes = (time % 3600) / 60;  
			hours = time / 3600;
			GUILayout.Label((hours.ToString() + ":" + minutes.ToString() + ":" + seconds.ToString()).Trim ());
			GUILayout.Space(Screen.width/4);
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/8);


			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(textMainVideoType[Settings.languageCode]);
			// The three toggles act as a radio group built from Settings.videoType. If H-SBS is
			// clicked while 2D is set, the 2D step runs first, then H-SBS overwrites the type and
			// clears 2D, so the newest choice wins. Unchecking the active toggle leaves videoType
			// unchanged, so it reappears checked on the next frame.
			int oldVideoType = Settings.videoType;
			is2D = Settings.videoType == Settings.NORMAL_2D;
			isH_SBS = Settings.videoType == Settings.HSBS_3D;
			isF_SBS = Settings.videoType == Settings.FSBS_3D;
			GUILayout.Space(Screen.width/32);
			is2D = GUILayout.Toggle(is2D, "2D");
			VRView_Cardboard.checkButtonHover(out hover2D);
			if (is2D == true) {
				Settings.videoType = Settings.NORMAL_2D;
				isH_SBS = false;
				isF_SBS = false;
			}
			GUILayout.Space(Screen.width/32);
			isH_SBS = GUILayout.Toggle(isH_SBS, "H-SBS");
			VRView_Cardboard.checkButtonHover(out hoverH_SBS);
			if (isH_SBS == true) {
				Settings.videoType = Settings.HSBS_3D;
				is2D = false;
				isF_SBS = false;
			}
			GUILayout.Space(Screen.width/32);
			isF_SBS = GUILayout.Toggle(isF_SBS, "F-SBS");
			VRView_Cardboard.checkButtonHover(out hoverF_SBS);
			if (isF_SBS == true) {
				Settings.videoType = Settings.FSBS_3D;
				is2D = false;
				isH_SBS = false;
			}
			// The controller is told only when the type really changed, not on every frame.
			if (oldVideoType != Settings.videoType) {
				theVideoController.updateVideoType();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/8);

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(textResetView[Settings.languageCode])) {
				resetView();
			}
			VRView_Cardboard.checkButtonHover(out hoverResetView);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
			break;

		case 1:
			GUILayout.Space(Screen.height/10);
			showTabs();
			GUILayout.BeginVertical();
			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(textChooseFile[Settings.languageCode])) {
				// Hands control to the file browser. Because videoMenuEnabled is now false, OnGUI
				// returns early from the next frame on.
				Settings.fileBrowserEnabled = true;
				Settings.videoMenuEnabled = false;
			}
			VRView_Cardboard.checkButtonHover(out hoverChooseFile);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(textLight[Settings.languageCode]);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.RepeatButton(textDarker[Settings.languageCode])) {
				// Brightness moves by 1 per frame while held and stays within 0..800. The light is
				// updated here as well as at the top of OnGUI.
				if (Settings.roomLightParameter > 0) {
					Settings.roomLightParameter -= 1;
					if (roomLights [Settings.placeType] != null) {
						roomLights [Settings.placeType].intensity = Settings.roomLightParameter * Settings.roomLightMultiplier;
					}
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverDarker);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton(textLighter[Settings.languageCode])) {
				if (Settings.roomLightParameter < 800) {
					Settings.roomLightParameter += 1;
					if (roomLights [Settings.placeType] != null) {
						roomLights [Settings.placeType].intensity = Settings.roomLightParameter * Settings.roomLightMultiplier;
					}
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverLighter);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(textTVSize[Settings.languageCode]);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.RepeatButton(textTVSizeSmaller[Settings.languageCode])) {
				// Size changes by 1% per frame while held, and the controller is asked to rebuild
				// the view with the new size.
				if (Settings.resizeParameter > 0.1f) {
					Settings.resizeParameter *= 0.99f;
					theVideoController.updateVideoType();
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverTVSizeSmaller);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton(textTVSizeBigger[Settings.languageCode])) {
				if (Settings.resizeParameter < 3.0f) {
					Settings.resizeParameter *= 1.01f;
					theVideoController.updateVideoType();
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverTVSizeBigger);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
			break;

		case 2:
			GUILayout.Space(Screen.height/10);
			showTabs();
			GUILayout.BeginVertical();
			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(textDistortionCorrection[Settings.languageCode]);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.width/4);
			GUILayout.Label(textCorrectionPreset[Settings.languageCode]);
			GUILayout.Space(Screen.width/32);
			// Sets the preset in Settings and on the left eye through one chained assignment, then
			// copies the stored values to the right eye so both eyes match.
			if (GUILayout.Button("Horus Lite")) {
				leftEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection = 0.8f;
				leftEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection = 0.08f;
				rightEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection;
				rightEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection;
			}
			VRView_Cardboard.checkButtonHover(out hoverHorusCorrection);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.width/4);
			GUILayout.Label(textManualCorrection[Settings.languageCode]);
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton("Less")) {
				if (Settings.spheCorrection >= 0.05f) {
					// Steps by 0.002 and rounds to three decimals to stop float drift. The check
					// runs before the step, so the lowest reachable value is 0.048 (0.05 − 0.002),
					// and the top value is 2.0, reached from 1.998.
					leftEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection = Mathf.Round((Settings.spheCorrection - 0.002f) * 1000.0f) / 1000.0f;
					rightEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection;
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverLessCorrection);
			GUILayout.Space(Screen.width/32);
			GUILayout.Label(Settings.spheCorrection.ToString(), GUILayout.Width(Screen.width/10));
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton("More")) {
				if (Settings.spheCorrection < 2.0f) {
					leftEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection = Mathf.Round((Settings.spheCorrection + 0.002f) * 1000.0f) / 1000.0f;
					rightEye.GetComponent<BarrelDistorsion>().spheCorrection = Settings.spheCorrection;
				}
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverMoreCorrection);
			GUILayout.EndHorizontal();

			GUILayout.Space(Screen.height/32);
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.width/4);
			GUILayout.Label(textManualChroCorrection[Settings.languageCode]);
			GUILayout.Space(Screen.width/32);
			// Chromatic correction steps by 0.001 with the same rounding, but unlike the spherical
			// steps it has no range check in either direction.
			if (GUILayout.RepeatButton("Less")) {
				leftEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection = Mathf.Round((Settings.chroCorrection - 0.001f) * 1000.0f) / 1000.0f;
				rightEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection;
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverLessChroCorrection);
			GUILayout.Space(Screen.width/32);
			GUILayout.Label(Settings.chroCorrection.ToString(), GUILayout.Width(Screen.width/10));
			GUILayout.Space(Screen.width/32);
			if (GUILayout.RepeatButton("More")) {
				leftEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection = Mathf.Round((Settings.chroCorrection + 0.001f) * 1000.0f) / 1000.0f;
				rightEye.GetComponent<BarrelDistorsion>().chroCorrection = Settings.chroCorrection;
			}
			VRView_Cardboard.checkButtonHoverContinuous(out hoverMoreChroCorrection);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
			break;

		case 3:
		// Closing resets the tab to 0, so the next opening shows playback. Without head tracking
		// it also shows the menu button again.
		default:
			tabSelected = 0;
			Settings.videoMenuEnabled = false;
			if (Settings.enableHeadTracking == false) {
				Settings.menuButtonEnabled = true;
			}
			break;
		}
		GUILayout.EndArea();

	}

	public void resetView()
	{
		myVRView.resetView();
	}

	/// <summary>
	/// Saves the shared Settings, which hold the light, size, video type and correction values this
	/// menu changes.
	/// </summary>
	void onBackButtonTaped()
	{
		Settings.saveCurrentSetting ();
	}

	/// <summary>
	/// Removes the callback added in Start, so CardboardGUI no longer calls OnGUI on this destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		if (Settings.enableHeadTracking) {
			CardboardGUI.onGUICallback -= this.OnGUI;
		}
	}
}
