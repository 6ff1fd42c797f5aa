// Stand-in for the Cardboard headset SDK (a device; not rebuilt): the headset's trigger, recentring, the GUI
// pass drawn for the headset, and the head mouse that clicks or holds where the head points.
using System;
using UnityEngine;

public class Cardboard {
	public static Cardboard SDK = new Cardboard();
	public static bool mouseInjecting;
	public bool Triggered { get { return Engine.tapped; } }
	public void Recenter() { Debug.Log("Head recentered"); }
}

public class CardboardGUI : MonoBehaviour {
	public static bool IsGUIVisible;
	public static event Action onGUICallback;
	static bool drawing;

	public static bool OKToDraw(MonoBehaviour behaviour) { return drawing; }

	void OnGUI() {
		if (!IsGUIVisible || onGUICallback == null)
			return;
		drawing = true;
		onGUICallback();
		drawing = false;
	}
}

public class CardboardGUIMouse : MonoBehaviour {
	public static bool headMouseClickTriggered, headMouseDownTriggered;

	void Update() {
		Cardboard.mouseInjecting = headMouseClickTriggered;
		if (headMouseClickTriggered) {
			Engine.clicked = true;
			headMouseClickTriggered = false;
		}
		Engine.headMouseHeld = headMouseDownTriggered;
	}
}
