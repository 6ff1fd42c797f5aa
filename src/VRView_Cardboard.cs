/*
 * Turns gaze into clicks. GUI code calls checkButtonHover right after each control, and
 * updateDwell, fed with whether anything was hovered, counts vrMouseTimer down from DWELL_TIME and
 * then raises one head-mouse click, or a held press after checkButtonHoverContinuous, for
 * CardboardGUIMouse. Looking away resets everything. The component also opens the video menu on a
 * headset trigger and sends onBackButtonTaped before quitting on Escape.
 */
using UnityEngine;
public class VRView_Cardboard : MonoBehaviour {
	// Seconds a control must be looked at before the head mouse clicks it.
	public const float DWELL_TIME = 1.0f;

	public static float vrMouseTimer = DWELL_TIME;
	public static bool vrMouseUp = true;
	public static bool vrMouseContinuousClick = false;

	public static void checkButtonHover(out bool hover) {
		hover = GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition);
	}

	// For repeat buttons: the dwell then holds the mouse down instead of clicking.
	public static void checkButtonHoverContinuous(out bool hover) {
		checkButtonHover(out hover);
		if (hover)
			vrMouseContinuousClick = true;
	}

	public static void resetHover() {
		vrMouseTimer = DWELL_TIME;
		vrMouseUp = true;
		vrMouseContinuousClick = false;
		CardboardGUIMouse.headMouseDownTriggered = false;
	}

	public static void updateDwell(bool hovering) {
		if (hovering) {
			Debug.Log("Hover");

			Debug.Log(vrMouseTimer.ToString() + " - " + Time.deltaTime.ToString());

			// The timer only counts while it is at or above 0, so the trigger fires on the first
			// hovered frame after it drops below zero.
			if (vrMouseTimer >= 0) {
				vrMouseTimer -= Time.deltaTime;
			} else {
				// vrMouseUp limits a steady gaze to one trigger; another needs a frame without
				// hover to reset.
				if (vrMouseUp) {
					vrMouseUp = false;
					if (vrMouseContinuousClick) {
						CardboardGUIMouse.headMouseDownTriggered = true;
						Debug.Log("headMouseDownTriggered");
					} else {
						CardboardGUIMouse.headMouseClickTriggered = true;
						Debug.Log("headMouseClickTriggered");
					}
				}
			}
		} else {
			resetHover ();
		}
	}

	public void resetView() {
		Cardboard.SDK.Recenter();
	}

	void Update() {
		// The trigger opens the menu only with head tracking on and while neither the menu nor the
		// browser is shown.
		if (Settings.enableHeadTracking && Cardboard.SDK.Triggered && !Settings.videoMenuEnabled && !Settings.fileBrowserEnabled)
			Settings.videoMenuEnabled = true;

		if (Input.GetKeyDown(KeyCode.Escape)) {
			SendMessage("onBackButtonTaped");
			Application.Quit();
		}
	}

	void OnGUI() {
		if (Settings.menuButtonEnabled && GUI.Button(new Rect(0, 0, Screen.width / 8, Screen.height / 8), "Menu")) {
			Settings.menuButtonEnabled = false;
			Settings.videoMenuEnabled = true;
		}
	}
}
