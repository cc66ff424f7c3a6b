/*
 * Holds process-wide static state shared by the scripts. This includes shoe-part, material, colour
 * and accessory catalogues, which stay null until filled. It also holds the current shoe, unlock
 * flags, and the timing values and URLs used by GiftLogic.
 */
using System.Collections.Generic;

public static class GlobalVariables 
{
	public static int stepForNativeAds = 3;
	public static bool disableGUI = false;
	/// <summary>
	/// Keyed by string, each key mapping to a list of shoe parts.
	/// </summary>
	public static Dictionary<string, List<BackShoe>> dicBackShoes = null;
	public static Dictionary<string, List<FrontShoe>> dicFrontShoes = null;
	public static List<FrontSole> listFrontSoles = null;
	public static List<BackSole> listBackSoles = null;
	public static List<FrontSole> listTypeOfPlatform = null;
	public static List<SaveItem> listSaveItem = null;
	public static int id = 0;

	public static List<Accessories> listOfRibbons = null;
	public static List<Accessories> listOfRhinestones = null;

	public static List<SubstanceMaterial> listOfAllMaterials;
	/// <summary>
	/// Keyed by int; holds the same SubstanceMaterial type as listOfAllMaterials.
	/// </summary>
	public static Dictionary<int, SubstanceMaterial> dicOfAllMaterials;
	public static List<SubstanceMaterial> listOfMaterialsForOtherParts = null;
	public static List<SubstanceMaterial> listOfMaterialsForMetal = null;
	public static List<SubstanceMaterial> listOfMaterialsForSole = null;

	public static List<MaterialColor> listOfColors = null;
	public static Dictionary<int, MaterialColor> dicOfColors = null;

	public static Dictionary<int, MaterialColorCombination> dicOfColorCombinations = null;
	public static List<MaterialColorCombination> listOfColorCombinations = null;

	//Message dinamic
	public static int currentMessageID = 0;

	//Debug setting
	public static bool unlockAll = false;
	public static bool unlockAll4Ever = false;
	public static Shoe currentShoe;

	//GiftLoggic
	public static int durationMultiPlicator = 86400;
	/// <summary>
	/// GiftLogic.CheckGiftLogic skips its work while this still holds "----"; GetServerTime
	/// replaces it with the local time string.
	/// </summary>
	public static string serverDateTime = "----";
	/// <summary>
	/// Each entry serves both as a URL and as a PlayerPrefs key; GiftLogic treats the last entry's
	/// key as the completion marker, so order matters.
	/// </summary>
	public static string[] arrDownloadInstall = new string[]{
		"https://play.google.com/store/apps/details?id=com.Wellera.MyPersonal.Diary",
		"https://play.google.com/store/apps/details?id=com.Dollhouse.Design.Games",
		"https://play.google.com/store/apps/details?id=com.Pink.Clock.Live.Wallpaper",
		"https://play.google.com/store/apps/details?id=com.Sweet.Love.Keyboard",
		"https://play.google.com/store/apps/details?id=com.Romantic.Ringtones",
		"https://play.google.com/store/apps/details?id=com.Design.Your.Shoes.Game"
	};
	public static string serverTimePath = "https://time.example/servertime";

	/// <summary>
	/// Opened by GiftLogic.VisitPage(true).
	/// </summary>
	public static string visitPageUrl = "https://page.example/visit";
	public static string rateUrlANDROID = "https://store.example/apps/rate-android";
	public static string rateUrlIOS = "https://store.example/apps/rate-ios";
}
