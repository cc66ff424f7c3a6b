/*
 * Drives the main-menu canvas by sending MenuManager commands and key presses through Play, then
 * checks which Menu components are open and what the game printed. Each test starts a fresh game
 * in its own data folder, and disposing Play restores the console and asserts that no exceptions
 * were recorded.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The trailing slash lets a menu name be appended straight on, so Menus + "BuildMode1" sends
    /// ShowMenu with "UiCanvasMainMenu/BuildMode1".
    /// </summary>
    const string Menus = "send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/";

    static bool Open(string menu) { return Play.Get<Menu>("UiCanvasMainMenu/" + menu).IsOpen; }

    [Fact]
    public void BackKeyWalksTheBuildStepsHomeAndExitsFromMainMenu()
    {
        using (Play play = new Play().Start())
        {
            // Two Escape presses, each given one frame to act, are expected to walk back from
            // BuildMode1.5 to MainMenu.
            string printed = play.Run(Menus + "BuildMode1", Menus + "BuildMode1.5", "key Escape", "frames 1", "key Escape", "frames 1");
            Assert.True(Open("MainMenu"));
            Assert.False(Open("BuildMode1.5"));
            // Only one Click action may appear across both presses.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(printed, "StartCMSAction: Click"));
            // A third Escape, now on MainMenu, prints the Exit action.
            Assert.Contains("StartCMSAction: Exit", play.Run("key Escape", "frames 1"));
        }
    }

    [Fact]
    public void ModalChainGoesBackToTheScreenBelowItAndBuildStepsFollowTheMap()
    {
        using (Play play = new Play().Start())
        {
            // Alert was opened over Options, which was opened over BuildMode3, yet one
            // BackToLastMenu returns to BuildMode3 and not to Options.
            play.Run(Menus + "BuildMode3", Menus + "Options", Menus + "Alert", "send UiCanvasMainMenu MenuManager.BackToLastMenu");
            Assert.True(Open("BuildMode3"));
            Assert.False(Open("Alert"));
            play.Run("send UiCanvasMainMenu MenuManager.BackToLastMenu");
            Assert.True(Open("BuildMode3.5"));
            play.Run(Menus + "BuildMode4", "send UiCanvasMainMenu MenuManager.BackToLastMenu");
            Assert.True(Open("BuildMode3"));
        }
    }

    [Fact]
    public void PopupClosesThreeSecondsAfterTheLastMessage()
    {
        using (Play play = new Play().Start())
        {
            Animator popup = Play.Get<Animator>("UiCanvasMainMenu/PopUp");
            // The second message restarts the timer, so the first 60 frames do not count toward
            // closing.
            play.Run("send UiCanvasMainMenu MenuManager.ShowMessageOnPopup 5", "frames 60", "send UiCanvasMainMenu MenuManager.ShowMessageOnPopup 0", "frames 60");
            Assert.True(popup.GetBool("IsOpen"));
            Assert.Equal("You are logged in.", Play.Get<UnityEngine.UI.Text>("UiCanvasMainMenu/PopUp/Panel/Message").text);
            // This makes 60 + 31 = 91 frames after the last message, which is just past three
            // seconds at the 30 FPS that SmallScriptTests reads on the FPS label.
            play.Run("frames 31");
            Assert.False(popup.GetBool("IsOpen"));
        }
    }

    [Fact]
    public void UnlockAllAlertAsksTheStoreWhichAnswersUnpaid()
    {
        using (Play play = new Play().Start())
        {
            play.Run(Menus + "BuildMode2", "send UiCanvasMainMenu MenuManager.ShowAlert 6");
            Assert.Equal("Unlock everything?", Play.Get<UnityEngine.UI.Text>("UiCanvasMainMenu/Alert/Panel/Panel/Message").text);
            Assert.False(Play.Get<UnityEngine.UI.Image>("UiCanvasMainMenu/Alert/Panel/Panel/Image").enabled);
            // Confirming the alert prints the store request answered as unpaid, leaves BuildMode2
            // open and keeps unlockAll false.
            Assert.Contains("sendMessage: unlockAll (unpaid)", play.Run("send UiCanvasMainMenu MenuManager.AlertClickOk true"));
            Assert.True(Open("BuildMode2"));
            Assert.False(GlobalVariables.unlockAll);
        }
    }
}
