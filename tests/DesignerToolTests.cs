using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DesignerToolTests
{
    const string Camera = "send ShoeStandScene/HolderCamera/SceneCamera ";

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
            play.Run("type UiCanvasMainMenu/DesignerTools/MatPrice 25", Camera + "MaterialMenager.SaveChangedMaterial");
            string saved = File.ReadAllText(Path.Combine(play.Data, "SavedMaterials.xml"));
            Assert.Contains("<id>12</id>\n    <price>25</price>\n    <materialName>Outside</materialName>\n    <groupName>OtherParts</groupName>\n    <shininess>0.5</shininess>", saved.Replace("\r", ""));
            play.Run("quit");
            play.Start();
            Assert.Equal(9, GlobalVariables.listOfMaterialsForOtherParts.Count);
        }
    }

    [Fact]
    public void APriceThatIsNoNumberSavesNothing()
    {
        using (Play play = Designing(new Play()))
        {
            Assert.Contains("SAVEING ERROR", play.Run("type UiCanvasMainMenu/DesignerTools/MatPrice abc", Camera + "MaterialMenager.SaveChangedMaterial"));
            Assert.False(File.Exists(Path.Combine(play.Data, "SavedMaterials.xml")));
        }
    }

    [Fact]
    public void ColourPairsAreSavedWithNewIdsOrTheIdsTheyAlreadyHave()
    {
        using (Play play = Designing(new Play()))
        {
            Outside().SetColor("DiffuseColor1", new Color(1, 0.6f, 0.75f));
            Outside().SetColor("DiffuseColor2", new Color(0.83f, 0.69f, 0.22f));
            play.Run("type UiCanvasMainMenu/DesignerTools/ColPrice 10", Camera + "MaterialMenager.SaveColorCombination");
            Assert.Equal(5, GlobalVariables.listOfColorCombinations.Count(c => c.id >= 0));
            Outside().SetColor("DiffuseColor2", new Color(0.5f, 0.5f, 0.5f));
            play.Run(Camera + "MaterialMenager.SaveColorCombination");
            string saved = File.ReadAllText(Path.Combine(play.Data, "SavedColors.xml"));
            Assert.Contains("<id>6</id>", saved);
            Assert.Equal(new[] { 3, 6 }, GlobalVariables.listOfColorCombinations.Last().colorCobinationIds);
            Assert.Equal(10, GlobalVariables.listOfColorCombinations.Last().price);

            Outside().SetColor("_Color1", new Color(0.2f, 0.2f, 0.2f));
            play.Run(Camera + "MaterialMenager.ReplaceColor");
            play.Run("quit");
            play.Start();
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f), GlobalVariables.listOfColors.Find(c => c.id == 0).color);
        }
    }
}
