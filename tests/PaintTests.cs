/*
 * Checks the painting step: a carousel of six card slots lists the procedural materials for one
 * shoe part, and a scroll of colour pairs sits beside it. Paint loads design -1 with a chosen coin
 * balance, opens BuildMode3 and picks a part. The helpers turn card slots into the material ids
 * they show and turn world positions into mouse commands through the carousel camera, so taps and
 * drags go through the same input path a player uses. The resulting material and colours are read
 * back from the current shoe and from MaterialMenager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintTests
{
    const string Camera = "send ShoeStandScene/HolderCamera/SceneCamera ";
    const string Colors = "UiCanvasMainMenu/BuildMode3/SCROLLholder/ScrollMesh2/Scroll/";
    const string Cards = "SCROLLSUBSTANCE/ScrollHolder/";

    /// <summary>Loads design -1 with the coins given and opens the carousel for a part.</summary>
    static Play Paint(int coins, string part)
    {
        // Prefs must be written before Start, because the prefs file is read when the game starts.
        Play play = new Play().Prefs("coins=" + coins).Start();
        play.Design(-1, "BuildMode3");
        // The 60 frames give the carousel time to build its cards before any test reads them.
        play.Run(Camera + "MaterialMenager.SetProcedularMaterial " + part, "frames 60");
        return play;
    }

    /// <summary>
    /// k is a slot number from 0 to 5 and says nothing about which material the slot shows.
    /// </summary>
    static SubstanceItem Card(int k) { return Play.Get<SubstanceItem>(Cards + "CARD_" + k + "/ThumbTexture"); }

    static int[] Visible()
    {
        // Only slots whose renderer is on are kept, and they are ordered by world x, so the result
        // lists material ids left to right whatever the slot numbering, e.g. {0, 1, 2, 7, 8} for
        // Outside.
        return Enumerable.Range(0, 6).Where(k => Card(k).GetComponent<Renderer>().enabled)
            .OrderBy(k => Card(k).transform.position.x).Select(k => Card(k).currentSubstanceMaterial.id).ToArray();
    }

    static string[] At(Vector3 world, params string[] actions)
    {
        // Each action becomes a mouse command at the projected screen point followed by one frame,
        // so At(p, "down", "up") yields four commands.
        Vector3 p = Play.Get<UnityEngine.Camera>("SCROLLSUBSTANCE/CarouselCamera").WorldToScreenPoint(world);
        return actions.SelectMany(a => new[] { "mouse " + a + " " + p.x + " " + p.y, "frames 1" }).ToArray();
    }

    static string[] Tap(int k) { return At(Card(k).transform.position, "down", "up"); }

    /// <summary>
    /// First throws when no visible card shows the material.
    /// </summary>
    static int CardOf(int materialId) { return Enumerable.Range(0, 6).First(k => Card(k).GetComponent<Renderer>().enabled && Card(k).currentSubstanceMaterial.id == materialId); }

    static Material Win(string part) { return Play.Get<MaterialMenager>("ShoeStandScene/HolderCamera/SceneCamera").ReturnMaterialWin(part); }

    [Fact]
    public void TappingACardPaintsThePartWithItsMaterial()
    {
        using (Play play = Paint(0, "Outside"))
        {
            // Design -1 starts Outside on material 1 with colour pair 2, shown by Selected0 on
            // that card and Selected on DiffuseColor_2.
            Assert.Equal(new[] { 0, 1, 2, 7, 8 }, Visible());
            Assert.True(Card(CardOf(1)).transform.Find("Selected0").GetComponent<Renderer>().enabled);
            Assert.True(Play.Get<Image>(Colors + "DiffuseColor_2/Selected").enabled);
            play.Run(Tap(CardOf(0)));
            Assert.Equal(0, GlobalVariables.currentShoe.ReturnMaterial("Outside").id);
            // Changing the material keeps the colour combination at 2.
            Assert.Equal(2, GlobalVariables.currentShoe.ReturnMaterial("Outside").idOfCombination);
            Assert.True(Card(CardOf(0)).transform.Find("Selected0").GetComponent<Renderer>().enabled);
            Assert.False(Card(CardOf(1)).transform.Find("Selected0").GetComponent<Renderer>().enabled);
            play.Run(Camera + "MaterialMenager.SetProcedularMaterial Sole", "frames 60");
            // Switching the part to Sole narrows the cards to materials 3 and 4.
            Assert.Equal(new[] { 3, 4 }, Visible());
        }
    }

    [Fact]
    public void APricedMaterialOpensItsBadgeThenAsksForCoins()
    {
        using (Play play = Paint(25, "Outside"))
        {
            // Tapping material 0 first means the priced card is not already the current material.
            play.Run(Tap(CardOf(0)));
            int priced = CardOf(1);
            // The first tap on a priced card only opens its buy badge, so the material stays 0.
            play.Run(Tap(priced));
            Assert.True(Card(priced).transform.Find("BuyBackground").gameObject.activeSelf);
            Assert.Equal(0, GlobalVariables.currentShoe.ReturnMaterial("Outside").id);
            play.Run(Tap(priced));
            // The second tap buys it: 25 - 20 leaves "5", and the card's price tag is hidden.
            Assert.Equal(1, GlobalVariables.currentShoe.ReturnMaterial("Outside").id);
            Assert.Equal("5", Play.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Money").text);
            Assert.False(Card(priced).transform.Find("Price").gameObject.activeSelf);
        }
        using (Play play = Paint(0, "Heel"))
        {
            int priced = CardOf(1);
            // With no coins the two taps leave Heel on material 0 and show the popup message.
            play.Run(Tap(priced));
            play.Run(Tap(priced));
            Assert.Equal(0, GlobalVariables.currentShoe.ReturnMaterial("Heel").id);
            Assert.Equal("Not enough coins.", Play.Get<Text>("UiCanvasMainMenu/PopUp/Panel/Message").text);
        }
    }

    [Fact]
    public void DraggingScrollsTheCardsUntilAnEndOfTheGroup()
    {
        using (Play play = Paint(0, "Outside"))
        {
            Vector3 centre = Game.Find(Cards + "COLLIDER").transform.position + new Vector3(0, 4.5f, 0);
            float before = Card(0).transform.position.x;
            // Each of the three drags moves 2 units left 20 times, then releases 40 units left of
            // the start, and 100 frames let the cards settle.
            for (int drag = 0; drag < 3; drag++)
            {
                play.Run(At(centre, "down"));
                for (int i = 1; i <= 20; i++) play.Run(At(centre - new Vector3(2 * i, 0, 0), "move"));
                play.Run(At(centre - new Vector3(40, 0, 0), "up"));
                play.Run("frames 100");
            }
            Assert.True(Play.Get<SubstanceCardsManager>(Cards.TrimEnd('/')).endStop);
            Assert.True(Card(0).transform.position.x != before);
            // The group's last three materials end up in view and material 0 has scrolled out.
            Assert.Equal(new[] { 9, 10, 11 }, Visible().Skip(Visible().Length - 3));
            Assert.DoesNotContain(0, Visible());
        }
    }

    [Fact]
    public void ColourPairsApplySwapAndSellTheirPairs()
    {
        using (Play play = Paint(20, "Outside"))
        {
            // The ColorButton template is left out, so only the pairs offered for Outside are
            // compared.
            Assert.Equal(new[] { "DiffuseColor_2", "DiffuseColor_3", "DiffuseColor_4" }, Game.Find(Colors.TrimEnd('/')).GetComponentsInChildren<ScrollItem>().Select(i => i.name).Where(n => n != "ColorButton").ToArray());
            play.Run("send " + Colors + "DiffuseColor_4 ScrollItem.onColorClick");
            Assert.Equal(new Color(0.1f, 0.3f, 0.8f), Win("Outside").GetColor("_Color1"));
            // onColorClick puts the pair's colour in _Color1 and white in _Color2, and the swap
            // below exchanges them.
            Assert.Equal(Color.white, Win("Outside").GetColor("_Color2"));
            play.Run("send " + Colors + "DiffuseColor_4 ScrollItem.onSwitchColorClick");
            Assert.Equal(Color.white, Win("Outside").GetColor("_Color1"));
            Assert.Equal(new Color(0.1f, 0.3f, 0.8f), Win("Outside").GetColor("_Color2"));

            play.Run("send " + Colors + "DiffuseColor_3 ScrollItem.onColorClick");
            // DiffuseColor_3 is priced, so it shows Buy and hides Switch until it is bought.
            Assert.True(Game.Find(Colors + "DiffuseColor_3/Buy").activeSelf);
            Assert.False(Game.Find(Colors + "DiffuseColor_3/colors/Group/Switch").activeSelf);
            play.Run("send " + Colors + "DiffuseColor_3 ScrollItem.onBuyClick col");
            // With 20 coins the purchase applies pair 3 and shows its Switch.
            Assert.Equal(3, GlobalVariables.currentShoe.ReturnMaterial("Outside").idOfCombination);
            Assert.True(Game.Find(Colors + "DiffuseColor_3/colors/Group/Switch").activeSelf);

            play.Run("frames 30", Camera + "MaterialMenager.SetProcedularMaterial Metal", "frames 60");
            // Metal offers its own pairs, 0 and 1.
            Assert.Equal(new[] { "DiffuseColor_0", "DiffuseColor_1" }, Game.Find(Colors.TrimEnd('/')).GetComponentsInChildren<ScrollItem>().Select(i => i.name).Where(n => n != "ColorButton").ToArray());
        }
        using (Play play = Paint(0, "Outside"))
        {
            // With 0 coins the same purchase fails, so Switch stays hidden and the combination
            // stays 2.
            play.Run("send " + Colors + "DiffuseColor_3 ScrollItem.onColorClick", "send " + Colors + "DiffuseColor_3 ScrollItem.onBuyClick col");
            Assert.False(Game.Find(Colors + "DiffuseColor_3/colors/Group/Switch").activeSelf);
            Assert.Equal(2, GlobalVariables.currentShoe.ReturnMaterial("Outside").idOfCombination);
        }
    }

    [Fact]
    public void ResetPutsEveryPartBackToItsDefault()
    {
        using (Play play = Paint(0, "Outside"))
        {
            // Reset is checked on two parts, Outside and Sole, each going back to its default
            // material and first colour.
            play.Run(Camera + "MaterialMenager.ResetMaterials");
            Assert.Equal(0, GlobalVariables.currentShoe.ReturnMaterial("Outside").id);
            Assert.Equal(new Color(0.3764706f, 0.9254902f, 1f), Win("Outside").GetColor("_Color1"));
            Assert.Equal(3, GlobalVariables.currentShoe.ReturnMaterial("Sole").id);
            Assert.Equal(new Color(0, 0.52156866f, 0.9137255f), Win("Sole").GetColor("_Color1"));
        }
    }

    [Fact]
    public void PreviewMaterialsAreBuiltInBatchesIntoTheirGroups()
    {
        using (Play play = Paint(0, "Outside"))
        {
            SubstanceCardsManager cards = Play.Get<SubstanceCardsManager>(Cards.TrimEnd('/'));
            // CreateMaterialsForPreview is given 2 and GenerateMaterias is then run twice, with 20
            // frames after each run.
            play.Run("send " + Cards.TrimEnd('/') + " SubstanceCardsManager.CreateMaterialsForPreview 2", "send " + Cards.TrimEnd('/') + " SubstanceCardsManager.GenerateMaterias", "frames 20");
            // After the first run the three lists hold 9 materials between them.
            Assert.Equal(9, cards.listOtherPartsProcMaterials.Count + cards.listSolePartsProcMaterials.Count + cards.listMetalPartsProcMaterials.Count);
            play.Run("send " + Cards.TrimEnd('/') + " SubstanceCardsManager.GenerateMaterias", "frames 20");
            // After the second run they hold 8 + 2 + 2 = 12, sorted into other, sole and metal,
            // and the progress bar is hidden.
            Assert.Equal(new[] { 8, 2, 2 }, new[] { cards.listOtherPartsProcMaterials.Count, cards.listSolePartsProcMaterials.Count, cards.listMetalPartsProcMaterials.Count });
            Assert.False(Game.Find("UiCanvasMainMenu/Panel/Panel/ProgressBar/ProgressBar").activeSelf);
        }
    }
}
