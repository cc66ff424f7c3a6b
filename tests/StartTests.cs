/*
 * Starts the game for 120 frames and checks that scene 1 loaded with MainMenu open and only the
 * Android money holder shown.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartingTheGameLoadsSceneOneWithMainMenuOpen()
    {
        using (Play play = new Play().Start(120))
        {
            Assert.Contains("Loaded scene 1", play.Output);
            Assert.True(Play.Get<Menu>("UiCanvasMainMenu/MainMenu").IsOpen);
            Assert.True(Game.Find("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid").activeSelf);
            Assert.False(Game.Find("UiCanvasMainMenu/Panel/Panel1/HolderMoneyIOS").activeSelf);
        }
    }
}
