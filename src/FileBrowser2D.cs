/*
 * Draws a file browser in a virtual screen Settings.originalWidth units wide, scaled to the real
 * screen: Awake derives size and scale, Start configures the FileBrowser, and OnGUI draws it until
 * it reports being done.
 */
using UnityEngine;
public class FileBrowser2D : MonoBehaviour {
	private string[]  layoutTypes = {  "Type 0","Type 1"};
	private FileBrowser fb = new FileBrowser();
	public GUISkin[] skins;
	public Texture2D file;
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
	
	// Use this for initialization
	void Awake() {
		// Keeps the screen aspect: 1920x1080 with width 600 gives 1080*600/1920 = 337.5.
		Settings.originalHeight = Screen.height * Settings.originalWidth / Screen.width;
		
		myW = Settings.originalWidth;
		myH = Settings.originalHeight;
		// A uniform factor taken from width alone, 1920/600 = 3.2, so nothing stretches.
		scale = new Vector3(Screen.width / myW, Screen.width / myW,
							Screen.width / myW);

	}
	void Start () {
		
		fb.OnStart();	
		
		fb.setGUIRect(new Rect(0, 0, myW, myH));
		
		fb.guiSkin = skins[0];
		
		fb.fileTexture = file;
		fb.directoryTexture = folder;
		fb.backTexture = back;
		fb.driveTexture = drive;
				
		// CopyTo needs fb's arrays to exist and be at least this long.
		textExit.CopyTo(fb.textExit, 0);
		textBack.CopyTo(fb.textBack, 0);
		textSelect.CopyTo(fb.textSelect, 0);
		textChangeDir.CopyTo(fb.textChangeDir, 0);
		textSearch.CopyTo(fb.textSearch, 0);
		textSearchResult.CopyTo(fb.textSearchResult, 0);
		
		
		fb.showSearch=true;
		fb.searchRecursively=true;
		
		
		if (Settings.lastDir != null)
			fb.setDirectory(Settings.lastDir);
		
		fb.setLayout( 2  );
	}
	
	
	public void OnGUI () {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		
		// Disabling ends further OnGUI calls.
		if (fb.draw())
			enabled = false;
	}
}
