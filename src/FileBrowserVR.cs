/*
 * Drives the FileBrowser for the VR scene, sized to the full screen in pixels with no GUI matrix,
 * and hands it the video controller. With head tracking on, OnGUI is also registered with
 * CardboardGUI and only draws when CardboardGUI.OKToDraw allows it. Update refreshes hover state
 * each frame.
 */
using UnityEngine;
public class FileBrowserVR : MonoBehaviour {
	private string[]  layoutTypes = {  "Type 0","Type 1"};
	private FileBrowser fb = new FileBrowser();
	public GUISkin[] skins;
	public Texture2D fileTexture;
	public Texture2D folder;
	public Texture2D back;
	public Texture2D drive;
	
	// localized text
	public string[]	textExit;
	public string[]	textBack;
	public string[]	textSelect;
	public string[] 	textChangeDir;
	public string[] 	textSearch;
	public string[] 	textSearchResult;
	
	// multi resolution
	public Vector3 scale;
	public float myW, myH;
	
	public VideoController theVideoController;
	
	// Use this for initialization
	void Awake() {
		
		
		Settings.originalHeight = Screen.height * Settings.originalWidth / Screen.width;
		
		myW = Settings.originalWidth;
		myH = Settings.originalHeight;
		scale = new Vector3(Screen.width / myW, Screen.width / myW,
							Screen.width / myW);
		
		// skins must hold at least one entry.
		fb.guiSkin = skins[0];
	}
	void Start () {
		
		fb.OnStart();
		
		// Scale is only published to Settings.UIscale, not applied as a GUI matrix here.
		Settings.UIscale=scale;
		
		fb.setGUIRect(new Rect(0, 0, Screen.width, Screen.height));
		
		fb.fileTexture = fileTexture;
		fb.directoryTexture = folder;
		fb.backTexture = back;
		fb.driveTexture = drive;
		
		fb.showSearch=false;
		fb.showchangeDir=false;
		fb.searchRecursively=true;
		
		fb.setLayout( 1  );
		
		textExit.CopyTo(fb.textExit, 0);
		textBack.CopyTo(fb.textBack, 0);
		textSelect.CopyTo(fb.textSelect, 0);
		textChangeDir.CopyTo(fb.textChangeDir, 0);
		textSearch.CopyTo(fb.textSearch, 0);
		textSearchResult.CopyTo(fb.textSearchResult, 0);
		
		if (Settings.lastDir != null)
			fb.setDirectory(Settings.lastDir);
		
		fb.theVideoController = theVideoController;
		
		
		if (Settings.enableHeadTracking)
		{
			CardboardGUI.IsGUIVisible = true;
			// Subscribing makes CardboardGUI call OnGUI in addition to Unity's own calls;
			// OnDestroy removes the subscription.
			CardboardGUI.onGUICallback += this.OnGUI;
		}	
		
	}
	
	void Update(){
		
		fb.UpdateHover();
		
	}
	
	
	public void OnGUI () {
		
		if (!Settings.fileBrowserEnabled)
			return;
		
		if (Settings.enableHeadTracking && !CardboardGUI.OKToDraw(this))
			return;
			
		// Completion clears Settings.fileBrowserEnabled, so later passes return at the top; the
		// menu button is only re-enabled without head tracking.
		if (fb.draw()){
            Debug.Log("Quit");
            Settings.fileBrowserEnabled = false;
            if (!Settings.enableHeadTracking)
				Settings.menuButtonEnabled = true;
        }
		
	}
	void OnDestroy(){
		if (Settings.enableHeadTracking)
			CardboardGUI.onGUICallback -= this.OnGUI;
	}
}
