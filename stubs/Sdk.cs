/*
 * Stand-ins for the ads/CMS SDK (ZenvirixCMS) and the in-app purchase bridge
 * (ZenvirixInAppBinding), which cannot be had here: they print what they are asked. The in-app
 * one never reports a purchase, so nothing is ever unlocked through it.
 */
using System;

public class ZenvirixCMS
{
    static ZenvirixCMS instance;
    public static ZenvirixCMS Instance { get { return instance ?? (instance = new ZenvirixCMS()); } }
    /// <summary>The store's price of "unlock all"; no store answers here, so it stays unknown.</summary>
    public string priceUnlockAll = "-";
    public void StartCMSAction(string action) { Console.WriteLine("ZenvirixCMS.StartCMSAction: " + action); }
    public void ShowBanner(string placement) { Console.WriteLine("ZenvirixCMS.ShowBanner: " + placement); }
}

public static class ZenvirixInAppBinding
{
    /// <summary>Asks the store for a purchase; the stand-in answers unpaid, so nothing comes back.</summary>
    public static void sendMessage(string message) { Console.WriteLine("ZenvirixInAppBinding.sendMessage: " + message + " (unpaid)"); }
}

/// <summary>Arabic text shaping library: only imported by the scripts, nothing from it is used.</summary>
namespace ArabicSupport
{
    internal static class Unused { }
}
