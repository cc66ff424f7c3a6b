/*
 * Persists across scenes and drives the sharing and page-opening flows from the "UiCanvasMainMenu"
 * canvas. ShareTo records a target name and pre-fills the share text field. SharePost then reads
 * the typed text and calls an Android activity method of that same name with a saved screenshot
 * path. otvaranjeStranice tries an app link first and falls back to a web URL after one second.
 * ShowLogIn waits until no overlay menu is open before showing an alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;

public class FacebookManager : MonoBehaviour
{
	public static bool Ulogovan = false;
	public static string stranica = string.Empty;
	static bool otisaoDaLajkuje = false;
	public static string IDstranice = string.Empty;
	static bool lajkovao = false;
	static int nagrada = 0;
	public static string lokacijaProvere = "Shop";
	static bool isLogin = false;
	private LanguageManager languageManagerScript;
	/// <summary>
	/// Set by ShareTo and read by SharePost; its value is also used as the Java method name invoked
	/// on the Android activity.
	/// </summary>
	public string shareTo = null;
	public GameObject priceFacebook;
	List<string> permissions;
	private bool isInit = false;
	private GameObject likeFacebook;
	private bool isAlreadyCallGetPermisson;
	string instagramMessage = "Look at the stylish shoes I've designed! Try out this app and let's see your creations!";
	#region smetletnuto
	public void ShareTo(string type)
	{
		// This is the Placeholder object, so its parent carries the InputField whose text is set;
		// every step of the Find chain must exist or the next call fails.
		GameObject input_Field = GameObject.Find ("UiCanvasMainMenu").transform.Find ("TextShare").Find ("Panel").Find ("InputField").Find ("Placeholder").gameObject;
		
		if(type == "ShareToInstagram")
		{
			input_Field.transform.parent.GetComponent<InputField>().text = instagramMessage;
		}
		else
		{
			input_Field.transform.parent.GetComponent<InputField>().text = string.Empty;
		}
		shareTo = type;
	}
	public void SharePost()
	{		
		// Overload for UI buttons; always returns to the previous menu before sharing.
		SharePost(true);
	}
	/// <summary>
	/// Sets the login button text.
	/// </summary>
	/// 
	#endregion
	
	public void SetLoginButtonText()
	{
	}

	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start()
	{
		permissions = new List<string>();
		permissions.Add("publish_actions");
		
		// Seeds "FacebookLogin" with 1 only on first run; an existing value is kept.
		if (!PlayerPrefs.HasKey ("FacebookLogin")) {
			PlayerPrefs.SetInt ("FacebookLogin", 1);
		}
		languageManagerScript = this.gameObject.GetComponent<LanguageManager>();
		SetLoginButtonText ();
	}
	private bool callLogin = false;
	private static bool isOpenPage = false;
	public void SetActiveLikeFacebook(GameObject likeButton, bool flag)
	{
		// A null argument reuses the button stored by an earlier call.
		if(likeButton != null)
		{
			likeFacebook = likeButton;
		}
		if (likeFacebook != null) 
		{
			// Once "LikeStranica" exists the button stays hidden whatever flag says.
			if(PlayerPrefs.HasKey("LikeStranica"))
			{
				likeFacebook.SetActive (false);
			}
			else
			{
				likeFacebook.SetActive (flag);
			}
		}
	}
	void OnInitComplete()
	{
		
	}




	IEnumerator ShowLogIn()
	{
		bool stopDailyAwards = true;
		// Polls once per frame; the alert is shown only after the current menu is not one of the
		// listed overlay menus.
		while(stopDailyAwards)
		{
			Menu currentMenu = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().CurrentMenu;
			if(currentMenu.name == "InAppAndroid" || currentMenu.name == "InAppIOS" || currentMenu.name == "Options" || currentMenu.name == "DailyReward" ||currentMenu.name == "TextShare" ||currentMenu.name == "Alert")
			{
				stopDailyAwards = true;
			}
			else
			{
				stopDailyAwards = false;
			}
			yield return new WaitForEndOfFrame();
		}
		MenuManager menuMenagerScript = GameObject.Find ("UiCanvasMainMenu").GetComponent<MenuManager> ();
		menuMenagerScript.ShowAlert (-1);
	}

	void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	#region Facebook Login/LogOut Methods
	/// <summary>
	/// Facebook Login
	/// </summary>
	public void FacebookLogin() 
	{
	}

	/// <summary>
	/// Auto Login
	/// </summary>
	public void AutoLogin() 
	{
		if (isInit) {
			UserLogin ();
		} else {
			// Defers the login by recording the request while isInit is false.
			callLogin = true;
		}
	}

	public void SetLogedIn(){
		UpdateDataToParse();
		
		MenuManager menuMenagerScript = GameObject.Find ("UiCanvasMainMenu").GetComponent<MenuManager> ();
		menuMenagerScript.ShowMessageOnPopup(0);// - Uspesan login
	}
	/// <summary>
	/// Login with Facebook
	/// </summary>
	public void UserLogin() 
	{
		isLogin = true;
		// The button label acts as the state: if it shows the logIn string a login starts,
		// otherwise a logout.
		if (languageManagerScript.logInObj.text == languageManagerScript.logIn) {
			FacebookLogin();
		} else {
			UserLogOut();
		}
		SetLoginButtonText ();
	}

	/// <summary>
	/// LogOut
	/// </summary>
	public void UserLogOut() 
	{
	}
	#endregion facebook


	/// <summary>
	/// Updates the data to parse.
	/// </summary>
	private void UpdateDataToParse()
	{
		SetLoginButtonText ();
	}

	private void UploadPhotoOnFacebook()
	{
	}


	#region SharePost
	/// <summary>
	/// Share the saved screenshot
	/// </summary>
	public void SharePost(bool backToMenu)
	{
		if(backToMenu)
		{
			MenuManager menuMenagerScript = GameObject.Find ("UiCanvasMainMenu").GetComponent<MenuManager> ();
			menuMenagerScript.BackToLastMenu ();
		}

		if (shareTo == "ShareToFacebook") {
			
		} else {
			Debug.Log("ShareTo: "  + shareTo);
			// Reads the Text child, which shows the field's current text, so the Instagram default
			// set by ShareTo is sent unless the user edits it.
			GameObject textOn_Field = GameObject.Find ("UiCanvasMainMenu").transform.Find ("TextShare").Find ("Panel").Find ("InputField").Find ("Text").gameObject;
			string sharePostText = textOn_Field.GetComponent<Text>().text;
			
			// The using blocks dispose the Java references after the single call.
			using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					if(shareTo == "ShareToInstagram")
					{
						// Instagram gets its own image file; every other non-Facebook target
						// shares the SaveForShareFacebookTwiter.png file.
						obj_Activity.Call(shareTo, Parser.GetDataPath() + "/SaveForShareInstagram.png",sharePostText);
					}
					else
					{
						obj_Activity.Call(shareTo, Parser.GetDataPath () + "/SaveForShareFacebookTwiter.png",sharePostText);
					}
				}
			}
			
		}
	}
	#endregion

	#region LIKE FACEBOOK
	/// <summary>
	/// Opens the page.
	/// </summary>
	public void OpenPage() 
	{
		
	}

	IEnumerator otvaranjeStranice(string url)
	{
		// Reset before opening the app link, so only a change during the wait below counts.
		leftApp = false;
		Application.OpenURL ("fb://page/" + IDstranice);
		Debug.Log ("poceo da otvara");
		
		// Uses wall-clock time, so the one-second wait is unaffected by Time.timeScale.
		timeToShowNextElement = System.DateTime.Now.AddSeconds(1);
		while(System.DateTime.Now < timeToShowNextElement)
		{
			yield return null;
		}
		// If leftApp was set during the wait, nothing more is opened; otherwise the web URL is
		// opened as a fallback.
		if (leftApp) {
			leftApp = false;
			Debug.Log ("ima facebook aplikaciju trebalo bi");
		} else {
			Application.OpenURL (url);
			Debug.Log("nema facebook aplikaciju izgleda, otvara url");
		}
	}
	System.DateTime timeToShowNextElement;
	bool leftApp = false;
	void OnApplicationPause(bool pauseStatus)
	{
	}
	#endregion
	
}
