/*
 * Covers smaller scripts: sharing a screenshot with typed text, the unlock-all prompt, button
 * sounds, the setup done at start, renaming meshes and sorting items by price. Most tests run the
 * game through Play, while the last two build GameObjects or plain objects directly without
 * starting a game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SmallScriptTests
{
    const string Share = "UiCanvasMainMenu/TextShare/Panel/InputField";

    [Fact]
    public void SharingSendsTheTypedTextWithTheScreenshotToAndroid()
    {
        using (Play play = new Play().Start())
        {
            // Choosing Instagram fills the share box with its default text.
            play.Run("send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/BuildMode4", "send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/TextShare",
                "send ShoeStandScene/HolderCamera/SceneCamera FacebookManager.ShareTo ShareToInstagram");
            Assert.StartsWith("Look at the stylish shoes", Play.Get<InputField>(Share).text);
            // "type" replaces that text, and Twitter becomes the chosen target.
            play.Run("send ShoeStandScene/HolderCamera/SceneCamera FacebookManager.ShareTo ShareToTwitter", "type " + Share + " my new heels");
            string printed = play.Run("send ShoeStandScene/HolderCamera/SceneCamera FacebookManager.SharePost");
            // The Android call carries the screenshot saved in the test's data folder and the
            // typed text, and BuildMode4 stays open afterwards.
            Assert.Contains("Call: com.unity3d.player.UnityPlayer.currentActivity.ShareToTwitter(" + play.Data + "/SaveForShareFacebookTwiter.png, my new heels)", printed);
            Assert.True(Play.Get<Menu>("UiCanvasMainMenu/BuildMode4").IsOpen);
        }
    }

    [Fact]
    public void UnlockAllLeavesEveryPriceWhenTheStoreAnswersUnpaid()
    {
        using (Play play = new Play().Start())
        {
            const string Scroll = "UiCanvasMainMenu/BuildMode2/SCROLLholder/ScrollMesh/Scroll/";
            // These commands rebuild the back-part list, and they are run again after the prompt
            // to read the prices anew.
            string[] list = { "send ShoeStandScene/HolderCamera/SceneCamera ModelMenager.partOfShoe=backShoes", "send UiCanvasMainMenu/BuildMode2/SCROLLholder DisableObject.LoadScroll", "frames 1" };
            play.Design(-1, "BuildMode2");
            play.Run(list);
            play.Run("send " + Scroll + "Button_2 ScrollItem.UnlockAll");
            Assert.True(Play.Get<Menu>("UiCanvasMainMenu/Alert").IsOpen);
            Assert.Contains("sendMessage: unlockAll", play.Run("send UiCanvasMainMenu MenuManager.AlertClickOk true"));
            play.Run(list);
            // The store answered unpaid, so part 2 still shows its price.
            Assert.True(Game.Find(Scroll + "Button_2/Price").activeSelf);
        }
    }

    [Theory]
    [InlineData("sound=True", true)]
    [InlineData("sound=False", false)]
    public void ButtonClicksSoundOnlyWhenSoundIsOn(string pref, bool sounds)
    {
        using (Play play = new Play().Prefs(pref).Start())
        {
            // The sound pref written before start decides whether the click prints the button
            // sound.
            Assert.Equal(sounds, play.Run("click UiCanvasMainMenu/MainMenu/NewDesign").Contains("AudioSource.Play: Button"));
        }
    }

    [Fact]
    public void StartSetsUpTheSceneTheScriptsRelyOn()
    {
        // Start(0) runs no frames, so the loading bar can be watched from its first frame.
        using (Play play = new Play().Start(0))
        {
            Image bar = Play.Get<Image>("LoadingScreen/ProgressBar");
            play.Run("frames 2");
            // Two frames bring the bar to 0.9, and the next frame prints it full.
            Assert.Equal(0.9f, bar.fillAmount);
            Assert.Contains("ProgressBar | Image RGBA(1.000, 1.000, 1.000, 1.000) fill 1.00", play.Run("frames 1"));
            play.Run("frames 30");
            Text fps = Play.Get<Text>("UiCanvasMainMenu/FPS");
            // After 30 more frames the counter reads 30 FPS and is green.
            Assert.Equal("FPS: 30.00 ", fps.text);
            Assert.Equal(Color.green, fps.color);
            Assert.Equal(18, Play.Get<EventSystem>("EventSystem").pixelDragThreshold);
            Assert.False(Play.Get<Renderer>("ShoeStandScene/RotationHolder/Shoes/BootHighHeels01").enabled);
            Assert.False(Play.Get<Collider>("ShoeStandScene/RotationHolder/Shoes/BootHighHeels01").enabled);
            Assert.True(Game.Find("UiCanvasMainMenu/BuildMode2/SCROLLholder/ScrollMesh/Scroll/ModelButton/Price").activeSelf);
            bool ran = false;
            // An action queued here must run during the next frame.
            DoOnMainThread.ExecuteOnMainThread.Enqueue(() => ran = true);
            play.Run("frames 1");
            Assert.True(ran);
        }
    }

    [Fact]
    public void MeshNamesLoseTheirCopyNumbers()
    {
        var root = new GameObject("Root");
        var mesh = new GameObject("Sole (2) ", typeof(MeshFilter), typeof(MeshRenderer));
        mesh.transform.SetParent(root.transform);
        var holder = new GameObject("Holder");
        holder.SetActive(false);
        // The holder is inactive, yet the call still strips " (2) " from the name, leaving "Sole",
        // and turns the renderer off.
        holder.AddComponent<DisableEnableMeshRender>().DisableMeshRenderer(root);
        Assert.Equal("Sole", mesh.name);
        Assert.False(mesh.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void PriceComparerOrdersItemsByPrice()
    {
        var items = new ArrayList { new ItemForBuying(1, 30), new ItemForBuying(2, 10), new ItemForBuying(3, 20) };
        items.Sort(new PriceComparer());
        // Items are ordered by ascending price: 10, 20, 30 gives ids 2, 3 and 1.
        Assert.Equal(new[] { 2, 3, 1 }, new[] { ((ItemForBuying)items[0]).id, ((ItemForBuying)items[1]).id, ((ItemForBuying)items[2]).id });
    }
}
