/*
 * Checks the Load menu, which lists saved designs, puts a chosen one on the model and deletes
 * saves. Listed gives the item names in the order GetComponentsInChildren returns them, Shown
 * tells whether a named shoe mesh is rendered, and Placed lists the accessory names unsorted. The
 * deletion test writes a user save into the session's data folder before starting, so the list
 * shows it next to the two shipped designs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadTests
{
    const string List = "UiCanvasMainMenu/Load/Scroll/Content";
    const string OpenLoad = "send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/Load";

    static string[] Listed() { return Game.Find(List).GetComponentsInChildren<ScrollItem>().Select(i => i.name).ToArray(); }

    static bool Shown(string mesh) { return Play.Get<Renderer>("ShoeStandScene/RotationHolder/Shoes/" + mesh).enabled; }

    static string[] Placed() { return Game.Find("ShoeStandScene/RotationHolder/Decorations/Created").GetComponentsInChildren<AccessoriesDescription>().Select(a => a.name).ToArray(); }

    [Fact]
    public void LoadingADesignPutsItsPartsPaintAndAccessoriesOnTheModel()
    {
        using (Play play = new Play().Start())
        {
            play.Run(OpenLoad, "frames 2");
            // Only the two shipped designs are listed, and the date label of design -1 contains
            // 10:15:00.
            Assert.Equal(new[] { "Button_-1", "Button_-2" }, Listed());
            Assert.Contains("10:15:00", Play.Get<Text>(List + "/Button_-1/Panel/Panel/Date/Date").text);
            play.Run("send " + List + "/Button_-1 ScrollItem.onClickLoad", "frames 2");
            // Loading -1 shows the high-heel front, back and left side meshes, hides the boot,
            // paints the outside white and black and places one rhinestone at (-0.5, 0.5, -0.505).
            Assert.True(Shown("ShoeFrontHighHeelsFront01") && Shown("ShoeBackHighHeelsBack01") && Shown("ShoeBackHighHeelsSideLeft01"));
            Assert.False(Shown("BootHighHeels01"));
            Material outside = Play.Get<MaterialMenager>("ShoeStandScene/HolderCamera/SceneCamera").outsideWinMat;
            Assert.Equal(Color.white, outside.GetColor("_Color1"));
            Assert.Equal(new Color(0, 0, 0), outside.GetColor("_Color2"));
            Assert.Equal(new[] { "RhineStoneRound_0" }, Placed());
            Assert.Equal(new Vector3(-0.5f, 0.5f, -0.505f), Game.Find("ShoeStandScene/RotationHolder/Decorations/Created/RhineStoneRound_0").transform.localPosition);

            // Loading -2 over -1 shows the boot, hides the earlier meshes, moves Shoes to y -0.25
            // and leaves only RibbonBow_0, so the first design's rhinestone does not stay.
            play.Run("send " + List + "/Button_-2 ScrollItem.onClickLoad", "frames 2");
            Assert.True(Shown("BootMediumHeels01"));
            Assert.False(Shown("ShoeFrontHighHeelsFront01") || Shown("ShoeBackHighHeelsBack01"));
            Assert.Equal(new Vector3(0, -0.25f, 0), Game.Find("ShoeStandScene/RotationHolder/Shoes").transform.localPosition);
            Assert.Equal(new[] { "RibbonBow_0" }, Placed());
        }
    }

    [Fact]
    public void DeletedDesignsStayGoneAfterARestart()
    {
        // Created without Start so its Data folder can be filled first.
        using (Play play = new Play())
        {
            string designs = Path.Combine(play.Data, "SAVED_DESIGNS");
            Directory.CreateDirectory(Path.Combine(designs, "thumbnails"));
            string shipped = Path.Combine(System.AppContext.BaseDirectory, "Resources/XML/SAVED_DESIGNS/");
            // The file name joins userName and indexName: me and 1 give me_1.xml, and the same
            // stem names the png thumbnail.
            File.Copy(shipped + "default_-1.xml", Path.Combine(designs, "me_1.xml"));
            // The new SaveItem entry is put just before the closing tag of the shipped list.
            File.WriteAllText(Path.Combine(designs, "SaveItems.xml"), File.ReadAllText(shipped + "SaveItems.xml")
                .Replace("</ArrayOfSaveItem>", "<SaveItem><date>2017-05-06T07:08:09</date><indexName>1</indexName><userName>me</userName></SaveItem></ArrayOfSaveItem>"));
            byte[] png = new Texture2D(8, 8).EncodeToPNG();
            File.WriteAllBytes(Path.Combine(designs, "thumbnails/me_1.png"), png);

            play.Start().Run(OpenLoad, "frames 3");
            // The user save is listed after the shipped ones as Button_1; only it has a thumbnail,
            // so only its screenshot image is enabled.
            Assert.Equal(new[] { "Button_-1", "Button_-2", "Button_1" }, Listed());
            Assert.True(Play.Get<Image>(List + "/Button_1/Panel/Panel1/ScreenShot/Image").enabled);
            Assert.False(Play.Get<Image>(List + "/Button_-1/Panel/Panel1/ScreenShot/Image").enabled);

            // Deleting Button_1 removes its xml and png; deleting the shipped Button_-2 takes it
            // out of the list too, and after a restart only Button_-1 remains.
            play.Run("send " + List + "/Button_1 ScrollItem.DeleteSavedItem", "send " + List + "/Button_-2 ScrollItem.DeleteSavedItem", "frames 1");
            Assert.False(File.Exists(Path.Combine(designs, "me_1.xml")) || File.Exists(Path.Combine(designs, "thumbnails/me_1.png")));
            Assert.Equal(new[] { "Button_-1" }, Listed());
            play.Run("quit");
            play.Start().Run(OpenLoad, "frames 2");
            Assert.Equal(new[] { "Button_-1" }, Listed());
        }
    }
}
