/*
 * Runs the reward flow of the Android in-app menu through PlayerPrefs flags. Start hides the
 * buttons for tasks already done. CloseInAPP leaves that menu and disables the money holder once
 * all three tasks are done. Resuming the app restarts a chain: GetServerTime stores the current
 * time, CheckGiftLogic seeds the last-reward time, and CheckNotificationDailyRewards either shows
 * the daily reward or schedules a recheck. Pending install and visit flags pay 100 and 50 money on
 * the next pause or resume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class GiftLogic : MonoBehaviour
{

	// Use this for initialization
	public void Start() 
	{
		DisableDownloadInstall ();
		DisableVisitPage ();
		DisableFacebookButton ();
	}
	public void CloseInAPP()
	{
		// All three must hold: "FacebookLoged" parses as true, "visitedPage" exists with any
		// value, and the key named after the last download URL exists.
		if (PlayerPrefs.HasKey ("FacebookLoged") && bool.Parse (PlayerPrefs.GetString ("FacebookLoged")) 
			&& PlayerPrefs.HasKey ("visitedPage") && PlayerPrefs.HasKey (GlobalVariables.arrDownloadInstall [GlobalVariables.arrDownloadInstall.Length - 1])) {
			
			MenuManager menuMenagerScript = GameObject.Find ("UiCanvasMainMenu").GetComponent<MenuManager> ();
			if (menuMenagerScript.CurrentMenu.name == "InAppAndroid") {
				menuMenagerScript.BackToLastMenu ();
			}
			
			GameObject.Find ("HolderMoneyAndroid").transform.Find ("Button").gameObject.SetActive(false);
			GameObject.Find ("HolderMoneyAndroid").GetComponent<Button>().interactable = false;
			
			
		}
	}
	void OnApplicationPause(bool pauseStatus)
	{
		// Only on resume: the pending daily wait is cancelled and a full check restarts.
		if(pauseStatus == false)
		{
			StopCoroutine ("ReciveNotificationDailyRewards");
			StopCoroutine ("GetServerTime");
			StartCoroutine (GetServerTime ("checkAll"));
		}
		// Runs on both pause and resume; the flag drops to 0 after paying, so each DownloadInstall
		// pays 100 once.
		if (PlayerPrefs.HasKey ("DownLoadInstall")) {
			if (PlayerPrefs.GetInt ("DownLoadInstall") == 1) {
				SaveMenager.AddMoney (100);
				PlayerPrefs.SetInt ("DownLoadInstall", 0);
				PlayerPrefs.Save ();
			}
		}
		if (PlayerPrefs.HasKey ("visitedPage")) {
			if (PlayerPrefs.GetInt ("visitedPage") == 1) {
				SaveMenager.AddMoney (50);
				PlayerPrefs.SetInt ("visitedPage", 0);
			}
			PlayerPrefs.Save ();
		}
	}

	IEnumerator GetServerTime(string mode)
	{
		yield return null;
		
		// Takes the device clock as a culture-formatted string; CheckNotificationDailyRewards
		// parses it back with DateTime.Parse.
		string result = System.DateTime.Now.ToString ();
		if (result != string.Empty) {
			
			GlobalVariables.serverDateTime = result;
			// "checkAll" reaches the daily check through CheckGiftLogic, which starts this
			// coroutine again with "checkDaily".
			if (mode == "checkAll") {
				CheckGiftLogic ();
				yield break;
			} else if (mode == "checkDaily") {
				CheckNotificationDailyRewards ();
			}
		}
	}
	public void CheckGiftLogic()
	{
		// "----" is the initial value meaning no time has been stored yet.
		if (GlobalVariables.serverDateTime != "----") {
			if (!PlayerPrefs.HasKey ("lastDailyRewards")) {
				// On the first run the reward clock starts now, so the first reward comes one full
				// duration later.
				PlayerPrefs.SetString ("lastDailyRewards", GlobalVariables.serverDateTime);
			}
			StartCoroutine (GetServerTime("checkDaily"));
		}
	}



	private void CheckNotificationDailyRewards()
	{
		int remainingSec = 1;
		DateTime lastDate = DateTime.Parse ( PlayerPrefs.GetString ("lastDailyRewards"));
		// With 86400 seconds the next reward falls one day after the last.
		DateTime nextDate = lastDate.AddSeconds ( GlobalVariables.durationMultiPlicator);
		DateTime currentDate = System.DateTime.Parse (GlobalVariables.serverDateTime);
		Debug.Log ("COMPARE  " + lastDate.ToString () + "+++++++++++++++" + currentDate.ToString ());
		Debug.Log (nextDate.ToString ());
		int compareDate = currentDate.CompareTo (nextDate);
		
		// Only a time strictly after nextDate shows the reward. Example: last reward at 10:00 and
		// now 09:00 the next day gives 3600 seconds remaining, so the recheck runs after 3601
		// seconds.
		if (compareDate == 1) {//Show it now
			gameObject.GetComponent<DailyRewards> ().ShowDailyRewards (nextDate);
			Debug.Log ("Show daily");
		} else {
			remainingSec = (int)(nextDate - currentDate).TotalSeconds;
			Debug.Log ("remainingSec " + remainingSec);
			StopCoroutine ("ReciveNotificationDailyRewards");
			// Started by name, so the StopCoroutine calls by that name can cancel it and only one
			// wait stays pending.
			StartCoroutine ("ReciveNotificationDailyRewards", remainingSec+1);
		}	
	}
	
	IEnumerator ReciveNotificationDailyRewards(int secDuration) 
	{
		Debug.Log ("Cekam za daily " + secDuration);
		// WaitForSeconds uses scaled time.
		yield return new WaitForSeconds (secDuration);
		StartCoroutine (GetServerTime("checkDaily"));
		yield break;
	}


	
	public void VisitPage(bool visitPage)
	{
		string url;

		// true opens the visit page, sets "visitedPage" (paid as 50 money on pause) and hides its
		// button; false opens the Android rate URL and records "ratedApp".
		if (visitPage==true) {
			url = GlobalVariables.visitPageUrl;
			if (url != string.Empty) {
				StartCoroutine(OpenUrl(url));
				// Flags are set immediately, before OpenUrl's request has finished.
				PlayerPrefs.SetInt ("visitedPage", 1);

				PlayerPrefs.Save();
				DisableVisitPage();
			}
		} else {
			url = GlobalVariables.rateUrlANDROID;
			StartCoroutine(OpenUrl(url));
			PlayerPrefs.SetInt ("ratedApp", 1);
			PlayerPrefs.Save();
		}
	}
	
	public void DownloadInstall()
	{
		string url = Parser.GetUrlDownloadInstall();
		// Parser signals no URL with the literal string "null".
		if (url != "null") {
			StartCoroutine(OpenUrl(url));
			Debug.Log("Otvara url " + url);
			// The URL itself becomes a key marking that entry as offered.
			PlayerPrefs.SetInt(url,1);
			PlayerPrefs.SetInt ("DownLoadInstall", 1);
			PlayerPrefs.Save();
			DisableDownloadInstall();
		}
	}
	
	public void DisableVisitPage()
	{
		
		
		if (PlayerPrefs.HasKey ("visitedPage")) {
			
			GameObject visitPageObj = GameObject.Find ("UiCanvasMainMenu").transform.Find ("InAppAndroid").Find ("Background").Find ("MenuHolder").Find ("MenuGrid").Find ("VisitPageButton").gameObject;
			visitPageObj.SetActive (false);
			CloseInAPP ();
		}
	}
	
	public void DisableFacebookButton()
	{
		Debug.Log ("DisableFacebookButton()");
		if (PlayerPrefs.HasKey ("FacebookLoged") && bool.Parse(PlayerPrefs.GetString ("FacebookLoged"))) {
			
			GameObject facebookLoginObj = GameObject.Find ("UiCanvasMainMenu").transform.Find ("InAppAndroid").Find ("Background").Find ("MenuHolder").Find ("MenuGrid").Find ("FacebookLoginButton").gameObject;
			facebookLoginObj.SetActive (false);
			CloseInAPP ();
		}
	}
	
	
	public void DisableDownloadInstall()
	{
		// The button is hidden only once the last URL in arrDownloadInstall has been stored as a
		// key.
		if (PlayerPrefs.HasKey (GlobalVariables.arrDownloadInstall [GlobalVariables.arrDownloadInstall.Length - 1])) {			
			GameObject downLoadInstall = GameObject.Find ("UiCanvasMainMenu").transform.Find ("InAppAndroid").Find ("Background").Find ("MenuHolder").Find ("MenuGrid").Find ("DownloadButton").gameObject;
			downLoadInstall.SetActive (false);
			CloseInAPP ();
		}
	}
	
	public void RemoveDownloadInstallFromPlayerPrefs()
	{
		
		foreach (string item in GlobalVariables.arrDownloadInstall) {
			// Clears only the per-URL keys; "DownLoadInstall" is untouched.
			PlayerPrefs.DeleteKey(item);
		}
	}
	
	IEnumerator OpenUrl(string url)
	{
		WWW www = new WWW(url);
		// The URL is fetched first; the browser opens only if the request finished without error,
		// otherwise the error is just logged.
		yield return www;
		
		if (www.error == null) {
			Application.OpenURL (url);
		}
		else {
			Debug.Log("WWW Error: "+ www.error);
		}
	}	
}
