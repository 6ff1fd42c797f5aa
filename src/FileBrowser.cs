/*
 * Draws a file picker anew on each GUI pass. draw() lays out Back and root buttons, optional
 * change-folder and search rows, the folder and file lists, then Select and Exit, and returns true
 * once Select with a chosen file or Exit is pressed. OnStart sets the font size from the screen
 * width and opens Settings.rootDir, and setGUIRect and setLayout choose the area and whether lists
 * page (layout 1) or scroll. List pages and scroll positions live in shared Settings statics, and
 * openDirectory resets the pages. Each button ORs "pointer is on me" into hover, which UpdateHover
 * passes to VRView_Cardboard.updateDwell so that a gaze held on a control clicks it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
public class FileBrowser {
	public GUISkin guiSkin;
	public Texture2D fileTexture;
	public Texture2D directoryTexture;
	public Texture2D backTexture;
	public Texture2D driveTexture;

	public bool showSearch = false;
	public bool showchangeDir = true;
	public bool searchRecursively = false;

	public VideoController theVideoController;

	// localized text, one slot a language (LANG_EN, LANG_VN)
	public string[] textExit;
	public string[] textBack;
	public string[] textSelect;
	public string[] textChangeDir;
	public string[] textSearch;
	public string[] textSearchResult;

	Rect guiRect;
	/// <summary>
	/// Only 1 selects paging and name cutting; 0, the value before setLayout is called, or any
	/// other value scrolls.
	/// </summary>
	int layout;
	/// <summary>
	/// currentDir stays null until a setDirectory call finds an existing folder.
	/// </summary>
	string currentDir;
	string[] folders = {};
	string[] files = {};
	string[] searchResult = {};
	/// <summary>
	/// This is the last file clicked; it survives folder changes and is only replaced by another
	/// click.
	/// </summary>
	string chosenFile;
	string changeDirText = "";
	string searchText = "";
	bool hover;

	public void OnStart() {
		textExit = new string[2];
		textBack = new string[2];
		textSelect = new string[2];
		textChangeDir = new string[2];
		textSearch = new string[2];
		textSearchResult = new string[2];
		if (guiSkin != null)
			guiSkin.button.fontSize = guiSkin.label.fontSize = guiSkin.toggle.fontSize = Screen.width / Settings.fontScale;
		setDirectory(Settings.rootDir);
	}

	public void setGUIRect(Rect rect) {
		guiRect = rect;
	}

	public void setLayout(int type) {
		layout = type;
	}

	public void setDirectory(string dir) {
		// A missing folder, or a null path, is ignored, so the previous folder and its lists stay
		// shown.
		if (!Directory.Exists(dir))
			return;
		// A relative path is resolved against the working folder, so the label always shows a full
		// path.
		currentDir = Path.GetFullPath(dir);
		// Ordinal order is culture-independent and case-sensitive, so "B" sorts before "a".
		folders = Directory.GetDirectories(currentDir).OrderBy(path => path, StringComparer.Ordinal).ToArray();
		files = Directory.GetFiles(currentDir).OrderBy(path => path, StringComparer.Ordinal).ToArray();
	}

	// Entering a folder starts its pages over.
	void openDirectory(string dir) {
		// The pages reset even when setDirectory ignored a missing folder.
		setDirectory(dir);
		Settings.folderPage = 0;
		Settings.filePage = 0;
	}

	bool button(GUIContent content) {
		bool clicked = GUILayout.Button(content);
		bool over;
		// checkButtonHover reads the rect of the last control drawn, so it must run directly after
		// the button it checks.
		VRView_Cardboard.checkButtonHover(out over);
		// hover accumulates over the whole pass; draw clears it first.
		hover |= over;
		return clicked;
	}

	void item(string path, Texture2D texture) {
		string name = Path.GetFileName(path);
		if (layout == 1 && name.Length > Settings.ITEM_NAME_LENGTH)
			name = name.Substring(0, Settings.ITEM_NAME_LENGTH);
		if (button(new GUIContent(name, texture))) {
			// Only folders open; any other path, including a search result, becomes the chosen
			// file.
			if (Directory.Exists(path))
				openDirectory(path);
			else
				chosenFile = path;
		}
	}

	// Layout 1 (VR) pages the list, layout 2 (2D) scrolls it.
	void list(string[] paths, Texture2D texture, ref int page, ref Vector2 scroll) {
		if (layout == 1) {
			// Page p shows items p*N to p*N+N-1, with N as Settings.ITEM_PER_PAGE. For example,
			// with N=8 and 11 items, page 1 shows items 8 to 10 and hides ">", because 2*8 < 11 is
			// false.
			foreach (string path in paths.Skip(page * Settings.ITEM_PER_PAGE).Take(Settings.ITEM_PER_PAGE))
				item(path, texture);
			GUILayout.BeginHorizontal();
			// Short-circuiting means "<" is not drawn at all on the first page, and ">" is not
			// drawn on the last.
			if (page > 0 && button(new GUIContent("<")))
				page--;
			if ((page + 1) * Settings.ITEM_PER_PAGE < paths.Length && button(new GUIContent(">")))
				page++;
			GUILayout.EndHorizontal();
		} else {
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (string path in paths)
				item(path, texture);
			GUILayout.EndScrollView();
		}
	}

	// Returns true when the browser closes: a file was selected, or Exit.
	public bool draw() {
		int lang = Settings.languageCode;
		bool done = false;
		hover = false;
		GUI.skin = guiSkin;
		GUILayout.BeginArea(guiRect);

		GUILayout.BeginHorizontal();
		if (button(new GUIContent(textBack[lang], backTexture)))
			openDirectory(Path.GetDirectoryName(currentDir) ?? currentDir);
		if (button(new GUIContent(driveTexture)))
			openDirectory(Settings.rootDir);
		GUILayout.Label(currentDir);
		GUILayout.EndHorizontal();

		if (showchangeDir) {
			GUILayout.BeginHorizontal();
			changeDirText = GUILayout.TextField(changeDirText);
			if (button(new GUIContent(textChangeDir[lang])))
				openDirectory(changeDirText);
			GUILayout.EndHorizontal();
		}

		if (showSearch) {
			GUILayout.BeginHorizontal();
			searchText = GUILayout.TextField(searchText);
			// An empty search box does nothing. Matching is a case-sensitive substring test on
			// file names only, and it recurses only when searchRecursively is set.
			if (button(new GUIContent(textSearch[lang])) && searchText != "") {
				searchResult = Directory.GetFiles(currentDir, "*", new EnumerationOptions { RecurseSubdirectories = searchRecursively })
					.Where(path => Path.GetFileName(path).Contains(searchText)).OrderBy(path => path, StringComparer.Ordinal).ToArray();
			}
			GUILayout.EndHorizontal();
			GUILayout.Label(textSearchResult[lang]);
			// The results stay drawn on every pass until the next search, even after the folder
			// changes.
			foreach (string path in searchResult)
				item(path, fileTexture);
		}

		// These refs point at Settings statics, so the page and scroll survive this object and are
		// shared with whatever else uses them.
		list(folders, directoryTexture, ref Settings.folderPage, ref Settings.folderScroll);
		list(files, fileTexture, ref Settings.filePage, ref Settings.fileScroll);

		GUILayout.BeginHorizontal();
		GUILayout.Label(chosenFile == null ? "" : Path.GetFileName(chosenFile));
		// Without a chosen file, Select does nothing.
		if (button(new GUIContent(textSelect[lang])) && chosenFile != null) {
			Settings.chosenFilePath = chosenFile;
			Settings.lastDir = Path.GetDirectoryName(chosenFile);
			Debug.Log("Chosen file: " + chosenFile);
			// With no VideoController, the choice is only stored in Settings.
			if (theVideoController != null) {
				theVideoController.Load(chosenFile);
				theVideoController.Play();
			}
			done = true;
		}
		if (button(new GUIContent(textExit[lang])))
			done = true;
		GUILayout.EndHorizontal();

		GUILayout.EndArea();
		return done;
	}

	/// <summary>
	/// This passes on the hover from the most recent draw, and only while the browser is enabled.
	/// </summary>
	public void UpdateHover() {
		if (Settings.fileBrowserEnabled)
			VRView_Cardboard.updateDwell(hover);
	}
}
