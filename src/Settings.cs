/*
 * Holds program-wide state in static fields shared by all components, plus constants for editions,
 * paging, languages, mouse modes and video layouts. Awake calls loadPreviousSetting, which sets
 * rootDir from the storage path and restores thirteen values from PlayerPrefs, and
 * saveCurrentSetting writes the same thirteen keys back; the remaining statics start from their
 * defaults on each run.
 */
using UnityEngine;
public class Settings : MonoBehaviour {
	
	public const int CUSTOMER_VERSION = 0;
	public const int FREE_VERSION = 1;
	public const int PAID_VERSION = 2;
	public const int FREE_TIME_LIMIT = 5 * 60; // 5 min

	/// <summary>
	/// Defaults to the free edition and is not persisted by saveCurrentSetting.
	/// </summary>
	public static int edition = FREE_VERSION;
	
	
	public const int ITEM_PER_PAGE = 8;
	public const int ITEM_NAME_LENGTH = 15;

	public const int LANG_VN = 1;
	public const int LANG_EN = 0;
	
	public static bool disableGoogleCorrection = true;
	
	public static bool enableHeadTracking = true;
			
	public static float spheCorrection = 0.7f;
	public static float chroCorrection = 0.1f;
	
	public static bool videoMenuEnabled = false;
	public static bool fileBrowserEnabled = true;
	public static bool menuButtonEnabled = false;
	public static bool licenseValid = false;
	public static bool limitWarningEnabled = false;
		
	public const float roomLightMultiplier = 0.01f;
	
	public const int MOUSE_MODE_REAL = 0;
	public const int MOUSE_MODE_HEAD = 1;
	public const int MOUSE_MODE_HAND = 2;
	
	public static string chosenFilePath;
	public static Vector3 UIscale;
	
	/// <summary>
	/// Replaced by the storage path in loadPreviousSetting.
	/// </summary>
	public static string rootDir= "/";
	public static string lastDir = "/";
	
	public static int buttonScale = 15;
	public static int fontScale = 30;
	public static float originalWidth = 600;
	/// <summary>
	/// Stays 0 until a file browser's Awake derives it from the screen aspect.
	/// </summary>
	public static float originalHeight = 0;
	
	
	public static int fileBrowerType = 0;
	public static int placeType = 0;
	
	public static Vector2 fileScroll = Vector2.zero;
	public static Vector2 folderScroll = Vector2.zero;
	
	public static int filePage = 0;
	public static int folderPage = 0;
	
	/// <summary>
	/// Defaults to LANG_VN until a saved languageCode is loaded.
	/// </summary>
	public static int languageCode = LANG_VN;
	
	public static float resizeParameter = 1.0f;
	public const int NORMAL_2D = 0;
	public const int HSBS_3D = 1;
	public const int FSBS_3D = 2;
	public const int HTB_3D = 3;
	public const int FTB_3D = 4;
	public static float videoSizeInitialX = 1.0f;
	public static float videoSizeInitialY = 1.0f;

	public static int roomLightParameter = 1;
	
	public static int mouseMode = MOUSE_MODE_HEAD;
	
	public static int videoType = NORMAL_2D;
	
	public static int mouseUpCount = 0;
	
	public static void loadPreviousSetting(){
	 	// Runs first so lastDir can fall back to it when no directory was saved.
	 	rootDir = Utilities.GetStoragePath();
		
		// Booleans are stored as ints, 1 for true and anything else for false; a missing key
		// leaves the current value untouched, as for every key below.
		if (PlayerPrefs.HasKey("licenseValid"))
		{
			if (PlayerPrefs.GetInt("licenseValid")==1)
			{
				licenseValid = true;
			}
			else
			{
				licenseValid = false;
			}
		}
		
		if (PlayerPrefs.HasKey("lastDir"))
		{
			lastDir = PlayerPrefs.GetString("lastDir");
		}
		else
		{
			// On first run, browsing starts at the storage root.
			lastDir = rootDir;
		}
		
		if (PlayerPrefs.HasKey("folderPage"))
		{
			folderPage = PlayerPrefs.GetInt("folderPage");
		}
		
		if (PlayerPrefs.HasKey("filePage"))
		{
			filePage = PlayerPrefs.GetInt("filePage");
		}
		
		if (PlayerPrefs.HasKey("languageCode"))
		{
			languageCode = PlayerPrefs.GetInt("languageCode");
		}
		
		if (PlayerPrefs.HasKey("fileBrowerType"))
		{
			fileBrowerType = PlayerPrefs.GetInt("fileBrowerType");
		}
		
		if (PlayerPrefs.HasKey("placeType"))
		{
			placeType = PlayerPrefs.GetInt("placeType");
		}
		
		if (PlayerPrefs.HasKey("mouseMode"))
		{
			mouseMode = PlayerPrefs.GetInt("mouseMode");
		}
		
		if (PlayerPrefs.HasKey("resizeParameter"))
		{
			resizeParameter = PlayerPrefs.GetFloat("resizeParameter");
		}

		if (PlayerPrefs.HasKey("roomLightParameter"))
		{
			roomLightParameter = PlayerPrefs.GetInt("roomLightParameter");
		}
		
		if (PlayerPrefs.HasKey("spheCorrection"))
		{
			spheCorrection = PlayerPrefs.GetFloat("spheCorrection");
		}
		
		if (PlayerPrefs.HasKey("chroCorrection"))
		{
			chroCorrection = PlayerPrefs.GetFloat("chroCorrection");
		}
		
		if (PlayerPrefs.HasKey("enableHeadTracking"))
		{
			// Same 1-means-true rule as licenseValid; this value decides whether FileBrowserVR
			// registers with CardboardGUI in its Start.
			if (PlayerPrefs.GetInt("enableHeadTracking")==1)
			{
				enableHeadTracking = true;
			}
			else
			{
				enableHeadTracking = false;
			}
		}
		
	}
	/// <summary>
	/// Every value, including the two booleans as 1 or 0, is written unconditionally, so the next
	/// load finds all thirteen keys present.
	/// </summary>
	public static void saveCurrentSetting(){
		
		if (licenseValid)
		{
			PlayerPrefs.SetInt("licenseValid", 1);
		}
		else
		{
			PlayerPrefs.SetInt("licenseValid", 0);
		}
		PlayerPrefs.SetString("lastDir", lastDir);
		PlayerPrefs.SetInt("folderPage", folderPage);
		PlayerPrefs.SetInt("filePage", filePage);
		PlayerPrefs.SetInt("languageCode", languageCode);
		PlayerPrefs.SetInt("fileBrowerType", fileBrowerType);
		PlayerPrefs.SetInt("placeType", placeType);
		PlayerPrefs.SetInt("mouseMode", mouseMode);
		PlayerPrefs.SetFloat("resizeParameter", resizeParameter);
		PlayerPrefs.SetInt("roomLightParameter", roomLightParameter);
		PlayerPrefs.SetFloat("spheCorrection", spheCorrection);
		PlayerPrefs.SetFloat("chroCorrection", chroCorrection);
		if (enableHeadTracking)
		{
			PlayerPrefs.SetInt("enableHeadTracking", 1);
		}
		else
		{
			PlayerPrefs.SetInt("enableHeadTracking", 0);
		}
		
	}
	/// <summary>
	/// Loading in Awake puts saved values such as lastDir in place before the file browsers' Start
	/// methods read them, since Unity runs Awake on objects present at scene load before any Start.
	/// </summary>
	void Awake(){
		loadPreviousSetting();
	}
	void Update(){
		
	}
	
	
}
