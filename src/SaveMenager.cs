using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/*
 * The player's coins and purchases, kept in PlayerPrefs ("coins" and one comma-separated list of
 * ids per kind: "purchased_mat", "purchased_col", "purchased_acc", "purchased_mod"). The balance
 * shows on the Android money panel.
 */
public static class SaveMenager
{
    public static HashSet<int> purchasedMaterials = new HashSet<int>();
    public static HashSet<int> purchasedColors = new HashSet<int>();
    public static HashSet<int> purchasedAccessories = new HashSet<int>();
    public static HashSet<int> purchasedModels = new HashSet<int>();

    const int notEnoughCoinsMessage = 1;

    static Dictionary<string, HashSet<int>> Purchases()
    {
        return new Dictionary<string, HashSet<int>>
        {
            { "mat", purchasedMaterials }, { "col", purchasedColors }, { "acc", purchasedAccessories }, { "mod", purchasedModels }
        };
    }

    /// <summary>
    /// Reads the purchases from PlayerPrefs and shows the balance.
    /// </summary>
    public static void Load()
    {
        foreach (KeyValuePair<string, HashSet<int>> kind in Purchases())
        {
            kind.Value.Clear();
            foreach (string id in PlayerPrefs.GetString("purchased_" + kind.Key).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                kind.Value.Add(int.Parse(id));
            }
        }
        ShowMoney();
    }

    public static void AddMoney(int amount)
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + amount);
        PlayerPrefs.Save();
        ShowMoney();
    }

    /// <summary>
    /// Pays the price and records the id as bought in its kind ("mat", "col", "acc" or "mod");
    /// when the coins are short nothing is bought and the player is told.
    /// </summary>
    public static bool BuyItem(int id, int price, string kind)
    {
        int coins = PlayerPrefs.GetInt("coins");
        if (coins < price)
        {
            GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().ShowMessageOnPopup(notEnoughCoinsMessage);
            return false;
        }
        HashSet<int> purchased = Purchases()[kind];
        purchased.Add(id);
        PlayerPrefs.SetString("purchased_" + kind, string.Join(",", purchased.Select(i => i.ToString()).ToArray()));
        AddMoney(-price);
        return true;
    }

    static void ShowMoney()
    {
        GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel1").Find("HolderMoneyAndroid").Find("Money").GetComponent<Text>().text = PlayerPrefs.GetInt("coins").ToString();
    }
}
