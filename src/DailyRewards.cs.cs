/*
 * Runs a five-step daily reward streak stored in PlayerPrefs under "dailyRewadsLevel".
 * ShowDailyRewards normalizes the stored level, resetting it to 1 when too much time has passed,
 * then starts a coroutine. The coroutine waits until no blocking menu is open, opens the
 * DailyReward menu, and marks each reward slot as claimed, upcoming or current. GetDailyRewards
 * pays the coins for the current level, advances the level, closes the menu and records the claim
 * time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour {

    /// <summary>
    /// Coins per level, indexed by level minus 1: level 1 pays 80 and level 5 pays 500.
    /// </summary>
    int[] arrWinCoins = { 80, 120, 160, 200, 500 };

    
    public void ShowDailyRewards(DateTime notifyDate)
    {
        int currentReward = 1;
        if (PlayerPrefs.HasKey("dailyRewadsLevel"))
        {
            currentReward = PlayerPrefs.GetInt("dailyRewadsLevel");
        }
        // A stored 6 appears after the fifth reward is claimed, and it wraps back to the first.
        if (currentReward == 6)
        {
            currentReward = 1;
        }

        DateTime lastDate = DateTime.Parse(GlobalVariables.serverDateTime);

        notifyDate = notifyDate.AddSeconds(GlobalVariables.durationMultiPlicator);
        // CompareTo returns 1 when the server time is later than the deadline. For a notify date
        // at noon and a multiplicator of 86400 seconds, any server time after the next noon resets
        // the streak to 1.
        if (lastDate.CompareTo(notifyDate) == 1)
        {
            currentReward = 1;
        }

        PlayerPrefs.SetInt("dailyRewadsLevel", currentReward);
        PlayerPrefs.Save();

        StartCoroutine(UpdateDailyRewards());
        
    }

    public void GetDailyRewards()
    {
        // Expects a level from 1 to 5, as written by ShowDailyRewards. Level 3 pays 160 and stores
        // 4.
        int currentReward = PlayerPrefs.GetInt("dailyRewadsLevel");

        int currWin = arrWinCoins[currentReward - 1];
        SaveMenager.AddMoney(currWin);

        currentReward++;

        
        PlayerPrefs.SetInt("dailyRewadsLevel", currentReward);
        PlayerPrefs.Save();

        GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().BackToLastMenu();
        // Records the server time of this claim.
        PlayerPrefs.SetString("lastDailyRewards", GlobalVariables.serverDateTime);
    }
 
    IEnumerator UpdateDailyRewards()
    {
   
        bool stopDailyAwards = true;
        // Checks once per frame and keeps waiting while the current menu is a store, options,
        // share or alert screen.
        while (stopDailyAwards)
        {
            Menu currentMenu = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().CurrentMenu;
            if (currentMenu.name == "InAppAndroid" || currentMenu.name == "InAppIOS" || currentMenu.name == "Options" || currentMenu.name == "TextShare" || currentMenu.name == "Alert")
            {
                stopDailyAwards = true;
            }else
            {
                stopDailyAwards = false;
            }
            yield return new WaitForEndOfFrame();
        }
        Menu dailyReward = GameObject.Find("UiCanvasMainMenu").transform.Find("DailyReward").GetComponent<Menu>();
        GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().ShowMenu(dailyReward);

        GameObject parent = GameObject.Find("UiCanvasMainMenu").transform.Find("DailyReward").Find("Background").Find("MenuHolder").Find("MenuGrid").gameObject;
        Color selectedColor = new Color(141 / 255f, 212 / 255f, 1);
        Color deselectedColor = new Color(77 / 255f, 77 / 255f, 77 / 255f);
        int rewardsLevel = PlayerPrefs.GetInt("dailyRewadsLevel");
        Debug.Log("rewardsLevel " + rewardsLevel);
        // Slot names carry their level after an underscore, and the slot named "20%" is skipped.
        // Lower levels show Selected as claimed, higher levels show Deselected, and the current
        // level shows Arrow and enables a highlighted Claim button.
        foreach (Transform child in parent.transform)
        {
            if (child.name != "20%")
            {
                Button btn = child.Find("Claim").GetComponent<Button>();
                int num = int.Parse(child.name.Split('_')[1]);

                child.Find("Arrow").gameObject.SetActive(false);
                btn.enabled = false;
                btn.GetComponent<Image>().color = deselectedColor;

                if (num > rewardsLevel)
                {
                    child.Find("Selected").gameObject.SetActive(false);
                    child.Find("Deselected").gameObject.SetActive(true);

                }
                if (num < rewardsLevel)
                {
                    child.Find("Selected").gameObject.SetActive(true);
                    child.Find("Deselected").gameObject.SetActive(false);

                }
                if (num == rewardsLevel)
                {
                    child.Find("Selected").gameObject.SetActive(false);
                    child.Find("Deselected").gameObject.SetActive(false);
                    child.Find("Arrow").gameObject.SetActive(true);

                    btn.enabled = true;
                    btn.GetComponent<Image>().color = selectedColor;
                }

            }
        }
    }



}
