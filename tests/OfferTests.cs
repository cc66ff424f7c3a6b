/*
 * Checks the free-coin offers run by GiftLogic on the scene camera: opening the offer pages,
 * paying coins, hiding spent buttons and keeping taken offers in PlayerPrefs. Most tests start a
 * local WebServer and pass its address to Play, so the game's web probe gets a 200 answer; the
 * last test also runs without one to see the probe fail. Results are read from the printed OpenURL
 * lines and the Android coin label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfferTests
{
    /// <summary>
    /// A GiftLogic or MaterialMenager method name and its arguments are appended to this prefix.
    /// </summary>
    const string Camera = "send ShoeStandScene/HolderCamera/SceneCamera ";
    const string Grid = "UiCanvasMainMenu/InAppAndroid/Background/MenuHolder/MenuGrid/";

    static string Coins() { return Play.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Money").text; }

    [Fact]
    public void VisitingThePageOpensItAndPaysFiftyCoinsOnce()
    {
        using (var web = new WebServer())
        using (Play play = new Play(web.Url).Start())
        {
            // The coins are expected only after a pause and resume, the way a player returns from
            // the opened page.
            string printed = play.Run(Camera + "GiftLogic.VisitPage true", "frames 10", "pause", "resume", "frames 5");
            Assert.Contains("Application.OpenURL: " + web.Url + "visit", printed);
            Assert.Equal("50", Coins());
            Assert.False(Game.Find(Grid + "VisitPageButton").activeSelf);
            // A second pause and resume must not pay again, so the balance stays at 50.
            play.Run("pause", "resume", "frames 5");
            Assert.Equal("50", Coins());
        }
    }

    [Fact]
    public void DownloadOffersOpenInOrderAndTheLastHidesTheButton()
    {
        using (var web = new WebServer())
        using (Play play = new Play(web.Url).Start())
        {
            string[] urls = GlobalVariables.arrDownloadInstall;
            // Offers open in array order, one per call, and each one is paid on the pause and
            // resume that follows it.
            foreach (string url in urls)
            {
                Assert.True(Game.Find(Grid + "DownloadButton").activeSelf);
                Assert.Contains("Application.OpenURL: " + url, play.Run(Camera + "GiftLogic.DownloadInstall", "frames 1", "pause", "resume"));
            }
            // Each offer pays 100, so three addresses would give "300".
            Assert.Equal((100 * urls.Length).ToString(), Coins());
            Assert.False(Game.Find(Grid + "DownloadButton").activeSelf);
            Assert.DoesNotContain("OpenURL", play.Run(Camera + "GiftLogic.DownloadInstall", "frames 2"));
            // Clearing the saved offers makes the first address available again.
            play.Run(Camera + "GiftLogic.RemoveDownloadInstallFromPlayerPrefs");
            Assert.Contains("Application.OpenURL: " + urls[0], play.Run(Camera + "GiftLogic.DownloadInstall", "frames 1"));
        }
    }

    [Fact]
    public void AnOfferTakenStaysTakenAfterARestart()
    {
        using (var web = new WebServer())
        using (Play play = new Play(web.Url).Start())
        {
            string[] urls = GlobalVariables.arrDownloadInstall;
            // "quit" followed by Start restarts the game in the same data folder, so the prefs
            // file written before the quit is read again.
            Assert.Contains("Application.OpenURL: " + urls[0], play.Run(Camera + "GiftLogic.DownloadInstall", "frames 1", "pause", "resume", "quit"));
            play.Start();
            string printed = play.Run(Camera + "GiftLogic.DownloadInstall", "frames 1");
            Assert.DoesNotContain("Application.OpenURL: " + urls[0], printed);
            Assert.Contains("Application.OpenURL: " + urls[1], printed);
        }
    }

    [Fact]
    public void WhenEveryOfferIsTakenTheStoreClosesAndTheMoneyButtonNoLongerOpensIt()
    {
        using (var web = new WebServer())
        using (Play play = new Play(web.Url).Prefs("FacebookLoged=True").Start())
        {
            // An offer counts as taken when an int of 1 is stored under its own address as the
            // key.
            foreach (string url in GlobalVariables.arrDownloadInstall) PlayerPrefs.SetInt(url, 1);
            play.Run("send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/InAppAndroid", Camera + "GiftLogic.VisitPage true");
            Assert.True(Play.Get<Menu>("UiCanvasMainMenu/MainMenu").IsOpen);
            Assert.False(Play.Get<Button>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid").interactable);
            Assert.False(Game.Find("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Button").activeSelf);
        }
    }

    [Fact]
    public void RatingOpensTheRateAddressAndAFailedProbeOpensNothing()
    {
        using (var web = new WebServer())
        using (Play play = new Play(web.Url).Start())
        {
            // Rating also stores ratedApp = 1.
            Assert.Contains("Application.OpenURL: " + GlobalVariables.rateUrlANDROID, play.Run("send UiCanvasMainMenu MenuManager.RateApp", "frames 1"));
            Assert.Equal(1, PlayerPrefs.GetInt("ratedApp"));
        }
        // With no WebServer the default address from Play is used, the probe fails with a WWW
        // Error and no page is opened.
        using (Play play = new Play().Start())
        {
            string printed = play.Run(Camera + "GiftLogic.VisitPage true", "frames 1");
            Assert.Contains("WWW Error", printed);
            Assert.DoesNotContain("OpenURL", printed);
        }
    }
}
