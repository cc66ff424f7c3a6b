/*
 * Checks choosing and buying shoe parts in the BuildMode2 scroll list. LoadAndList sets the coin
 * balance, loads a shipped design, sets ModelMenager.partOfShoe and rebuilds the list. Buy clicks
 * a part and then its buy button. Results are read from which meshes render, from the current
 * shoe, from the coin label and from SaveMenager.purchasedModels across a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartTests
{
    const string Scroll = "UiCanvasMainMenu/BuildMode2/SCROLLholder/ScrollMesh/Scroll/";

    /// <summary>Starts with the coins given, loads a shipped design and lists a category of parts.</summary>
    static Play LoadAndList(int coins, int design, string category)
    {
        Play play = new Play().Prefs("coins=" + coins).Start();
        play.Design(design, "BuildMode2");
        // partOfShoe is set before LoadScroll, so the list is built for that category.
        play.Run("send ShoeStandScene/HolderCamera/SceneCamera ModelMenager.partOfShoe=" + category, "send UiCanvasMainMenu/BuildMode2/SCROLLholder DisableObject.LoadScroll");
        return play;
    }

    static string[] Buy(int id) { return new[] { "send " + Scroll + "Button_" + id + " ScrollItem.onClick", "send " + Scroll + "Button_" + id + " ScrollItem.onBuyClick mod" }; }

    static bool Shown(string mesh) { return Play.Get<Renderer>("ShoeStandScene/RotationHolder/Shoes/" + mesh).enabled; }

    /// <summary>
    /// The ModelButton template is excluded, leaving one Button_id per listed part.
    /// </summary>
    static string[] Listed() { return Game.Find(Scroll.TrimEnd('/')).GetComponentsInChildren<ScrollItem>().Select(i => i.name).Where(n => n != "ModelButton").ToArray(); }

    [Fact]
    public void ChoosingAPartPutsItOnTheModelAndABoughtPartStaysBought()
    {
        using (Play play = LoadAndList(100, -1, "backShoes"))
        {
            play.Run("frames 1");
            Assert.Equal(new[] { "Button_1", "Button_2" }, Listed());
            // Part 1 is the design's current back part: it is selected and shows no price, while
            // part 2 costs 30.
            Assert.True(Play.Get<Image>(Scroll + "Button_1/Selected").enabled);
            Assert.False(Game.Find(Scroll + "Button_1/Price").activeSelf);
            Assert.Equal("30", Play.Get<Text>(Scroll + "Button_2/Price/Text").text);

            play.Run(Buy(2));
            Assert.True(Shown("ShoeBackHighHeelsBack02"));
            Assert.False(Shown("ShoeBackHighHeelsBack01") || Shown("ShoeBackHighHeelsSideLeft01"));
            Assert.Equal(2, GlobalVariables.currentShoe.backShoe.id);
            // 100 - 30 leaves "70".
            Assert.Equal("70", Play.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Money").text);
            Assert.False(Game.Find(Scroll + "Button_2/Price").activeSelf);
            play.Run("quit");
            // Restarting in the same data folder shows the purchase was saved.
            play.Start();
            Assert.Contains(2, SaveMenager.purchasedModels);
        }
    }

    [Fact]
    public void APurchaseShortOfCoinsChangesNothingButTheMessage()
    {
        using (Play play = LoadAndList(10, -1, "backShoes"))
        {
            // 10 coins are below the price of 30, so no purchase, selection or save happens.
            play.Run(Buy(2));
            Assert.DoesNotContain(2, SaveMenager.purchasedModels);
            Assert.Equal(1, GlobalVariables.currentShoe.backShoe.id);
            Assert.True(Game.Find(Scroll + "Button_2/Price").activeSelf);
            Assert.Equal("Not enough coins.", Play.Get<Text>("UiCanvasMainMenu/PopUp/Panel/Message").text);
            play.Run("quit");
            play.Start();
            Assert.DoesNotContain(2, SaveMenager.purchasedModels);
        }
    }

    [Fact]
    public void AccessoriesGoWithTheMeshesTheySatOnAndTheColourButtonsFollowTheParts()
    {
        using (Play play = LoadAndList(100, -1, "frontShoes"))
        {
            // The accessory object is taken before the change so that its removal can be seen.
            GameObject accessory = Play.Get<AccessoriesDescription>("ShoeStandScene/RotationHolder/Decorations/Created/RhineStoneRound_0").gameObject;
            // Before the change the accessory colour button is hidden and the metal button shown.
            play.Run("send UiCanvasMainMenu MenuManager.DisableMaterialButtons");
            Assert.False(Game.Find("UiCanvasMainMenu/BuildMode3/HolderColorButtons1/AccessoryButton").activeSelf);
            Assert.True(Game.Find("UiCanvasMainMenu/BuildMode3/HolderColorButtons2/MetalButton").activeSelf);
            play.Run(Buy(12));
            // The frame lets Destroy take effect, after which Unity's == reports the object as
            // null.
            play.Run("frames 1", "send UiCanvasMainMenu MenuManager.DisableMaterialButtons");
            Assert.True(accessory == null);
            Assert.Empty(GlobalVariables.currentShoe.accessories);
            // Front part 12 comes with its own side mesh, replacing side 01 with side 02.
            Assert.True(Shown("ShoeFrontHighHeelsFront02") && Shown("ShoeBackHighHeelsSideLeft02"));
            Assert.False(Shown("ShoeBackHighHeelsSideLeft01"));
            Assert.True(Game.Find("UiCanvasMainMenu/BuildMode3/HolderColorButtons1/AccessoryButton").activeSelf);
        }
    }

    [Fact]
    public void BootsListAndWearTheirOwnFrontParts()
    {
        using (Play play = LoadAndList(100, -2, "frontShoes"))
        {
            // Design -2 is a boot, so the front category lists only parts 15 and 16.
            Assert.Equal(new[] { "Button_15", "Button_16" }, Listed());
            play.Run(Buy(16));
            play.Run("frames 1");
            Assert.True(Shown("BootMediumHeels02"));
            Assert.False(Shown("BootMediumHeels01"));
            Assert.Empty(GlobalVariables.currentShoe.accessories);
        }
    }
}
