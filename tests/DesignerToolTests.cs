/*
 * Checks the designer tools that save materials and colour combinations into files under the
 * session's data folder and read them back at the next start. Designing starts a session, loads
 * design -1 in BuildMode3 and makes Outside the part being worked on; Outside returns that part's
 * material from MaterialMenager. The tests type prices into the tool fields, call the save
 * methods, then inspect the file, the global lists or the labels after a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DesignerToolTests
{
    const string Camera = "send ShoeStandScene/HolderCamera/SceneCamera ";

    /// <summary>
    /// Applies the Outside procedural material, waits 30 frames and sets MenuManager.typeOfShoe to
    /// Outside; it returns the session it was given, so a test can call it again after quit.
    /// </summary>
    static Play Designing(Play play)
    {
        play.Start().Design(-1, "BuildMode3");
        play.Run(Camera + "MaterialMenager.SetProcedularMaterial Outside", "frames 30",
            "send UiCanvasMainMenu MenuManager.typeOfShoe=Outside", "frames 1");
        return play;
    }

    static Material Outside() { return Play.Get<MaterialMenager>("ShoeStandScene/HolderCamera/SceneCamera").outsideWinMat; }

    [Fact]
    public void ASavedMaterialJoinsItsGroupAtTheNextStart()
    {
        using (Play play = Designing(new Play()))
        {
            Assert.Equal("OtherParts", Play.Get<UnityEngine.UI.Text>("UiCanvasMainMenu/DesignerTools/GroupName").text);
            // The typed price lands in the saved entry: id 12, price 25, name Outside, group
            // OtherParts, shininess 0.5, with that element order and four-space indent; removing
            // \r lets either line ending match.
            play.Run("type UiCanvasMainMenu/DesignerTools/MatPrice 25", Camera + "MaterialMenager.SaveChangedMaterial");
            string saved = File.ReadAllText(Path.Combine(play.Data, "SavedMaterials.xml"));
            Assert.Contains("<id>12</id>\n    <price>25</price>\n    <materialName>Outside</materialName>\n    <groupName>OtherParts</groupName>\n    <shininess>0.5</shininess>", saved.Replace("\r", ""));
            play.Run("quit");
            // After a restart the OtherParts group holds 9 materials and the new id 12 carries
            // combination 2.
            play.Start();
            Assert.Equal(9, GlobalVariables.listOfMaterialsForOtherParts.Count);
            Assert.Equal(2, GlobalVariables.listOfAllMaterials.Find(m => m.id == 12).idOfCombination);
        }
    }

    [Fact]
    public void APriceThatIsNoNumberSavesNothing()
    {
        using (Play play = Designing(new Play()))
        {
            // Run returns the session's output; the price "abc" makes the save report SAVEING
            // ERROR and write no file.
            Assert.Contains("SAVEING ERROR", play.Run("type UiCanvasMainMenu/DesignerTools/MatPrice abc", Camera + "MaterialMenager.SaveChangedMaterial"));
            Assert.False(File.Exists(Path.Combine(play.Data, "SavedMaterials.xml")));
        }
    }

    [Fact]
    public void ColourPairsAreSavedAsThePartShowsThemWithNewIdsOrTheIdsTheyAlreadyHave()
    {
        const string Colors = "UiCanvasMainMenu/BuildMode3/SCROLLholder/ScrollMesh2/Scroll/";
        using (Play play = Designing(new Play()))
        {
            // DiffuseColor_2 chosen and switched, saved at 10; DiffuseColor_4 saved at 15; then
            // DiffuseColor_4 switched and saved with no new price typed.
            play.Run("send " + Colors + "DiffuseColor_2 ScrollItem.onColorClick", "send " + Colors + "DiffuseColor_2 ScrollItem.onSwitchColorClick",
                "type UiCanvasMainMenu/DesignerTools/ColPrice 10", Camera + "MaterialMenager.SaveColorCombination");
            play.Run("send " + Colors + "DiffuseColor_4 ScrollItem.onColorClick", "type UiCanvasMainMenu/DesignerTools/ColPrice 15", Camera + "MaterialMenager.SaveColorCombination");
            play.Run("send " + Colors + "DiffuseColor_4 ScrollItem.onSwitchColorClick", Camera + "MaterialMenager.SaveColorCombination");
            // Six colours with id 0 or more, and after skipping five combinations only two remain:
            // id 5 with colours 1,0 at 10 and id 6 with 0,5 at 15, so the third save added no
            // combination.
            Assert.Equal(6, GlobalVariables.listOfColors.Count(c => c.id >= 0));
            Assert.Equal(new[] { "5:1,0:10", "6:0,5:15" }, GlobalVariables.listOfColorCombinations.Where(c => c.id >= 0).Skip(5).Select(c => c.id + ":" + string.Join(",", c.colorCobinationIds) + ":" + c.price));

            play.Run("send " + Colors + "DiffuseColor_2 ScrollItem.onColorClick");
            // The grey is set on the material directly and ReplaceColor stores it for the colour
            // picked through DiffuseColor_2; after quit and Designing again colour 0 is that grey
            // and the new items show prices 10 and 15.
            Outside().SetColor("_Color1", new Color(0.2f, 0.2f, 0.2f));
            play.Run(Camera + "MaterialMenager.ReplaceColor", "quit");
            Designing(play);
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f), GlobalVariables.listOfColors.Find(c => c.id == 0).color);
            Assert.Equal("10", Play.Get<UnityEngine.UI.Text>(Colors + "DiffuseColor_5/Price/Text").text);
            Assert.Equal("15", Play.Get<UnityEngine.UI.Text>(Colors + "DiffuseColor_6/Price/Text").text);

            // After ResetMaterials a save at 10 leaves exactly one colour with id -7.
            play.Run(Camera + "MaterialMenager.ResetMaterials", "type UiCanvasMainMenu/DesignerTools/ColPrice 10", Camera + "MaterialMenager.SaveColorCombination");
            Assert.Single(GlobalVariables.listOfColors, c => c.id == -7);
        }
    }
}
