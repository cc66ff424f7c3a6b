/*
 * Checks the showcase that BuildMode4 shows and what leaving it restores. Loaded starts a session
 * with design -1 in BuildMode3. Drawn tells whether a renderer under ShoeStandScene is enabled,
 * and Stand reads _Color from the stand's shared material, so a colour left changed would still
 * show after quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FinalViewTests
{
    const string Menus = "send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/";
    const string Holder = "ShoeStandScene/RotationHolder";

    static Play Loaded()
    {
        Play play = new Play().Start();
        play.Design(-1, "BuildMode3");
        return play;
    }

    static bool Drawn(string name) { return Play.Get<Renderer>("ShoeStandScene/" + name).enabled; }

    static Color Stand() { return Play.Get<Renderer>("ShoeStandScene/Stand").sharedMaterial.GetColor("_Color"); }

    [Fact]
    public void TheShowcaseOpensWithBuildModeFourAndClosesWhenLeavingIt()
    {
        using (Play play = Loaded())
        {
            Color start = Stand();
            // After 60 frames in BuildMode4 the glitter plays, left and right shadows and Glow
            // replace the single Shadow, ShoesLeft and ShoesRight replace Shoes, and the stand
            // turns to (1, 0.75, 0.85).
            play.Run(Menus + "BuildMode4", "frames 60");
            Assert.True(Play.Get<ParticleSystem>("ShoeStandScene/Glitter").isPlaying);
            Assert.True(!Drawn("Shadow") && Drawn("ShadowLeft") && Drawn("ShadowRight") && Drawn("Glow"));
            Assert.True(Game.Find(Holder + "/ShoesLeft").activeSelf && Game.Find(Holder + "/ShoesRight").activeSelf);
            Assert.False(Game.Find(Holder + "/Shoes").activeSelf);
            Assert.Equal(new Color(1, 0.75f, 0.85f), Stand());

            play.Run(Menus + "BuildMode3", "frames 60");
            Assert.False(Play.Get<ParticleSystem>("ShoeStandScene/Glitter").isPlaying);
            Assert.True(Drawn("Shadow") && !Drawn("ShadowLeft") && !Drawn("Glow"));
            Assert.True(Game.Find(Holder + "/Shoes").activeSelf && !Game.Find(Holder + "/ShoesLeft").activeSelf);
            Assert.Equal(start, Stand());

            // Quitting from inside the showcase must also bring the stand colour back.
            play.Run(Menus + "BuildMode4", "frames 60", "quit");
            Assert.Equal(start, Stand());
        }
    }

    [Fact]
    public void CopiesAreMadeAnewAfterTheAccessoriesChange()
    {
        using (Play play = Loaded())
        {
            // Design -1's one accessory gets one copy under CreatedLeft; after removing all in
            // BuildMode3 and returning, CreatedLeft is empty, so copies follow the current
            // accessories.
            play.Run(Menus + "BuildMode4", "frames 60");
            Assert.Single(Game.Find(Holder + "/Decorations/CreatedLeft").GetComponentsInChildren<AccessoriesDescription>());
            play.Run(Menus + "BuildMode3", "frames 60", "send ShoeStandScene/HolderCamera/SceneCamera AccessoriesMenager.RemoveAllAccess",
                "send UiCanvasMainMenu MenuManager.AlertClickOk true", "frames 1", Menus + "BuildMode4", "frames 60");
            Assert.Empty(Game.Find(Holder + "/Decorations/CreatedLeft").GetComponentsInChildren<AccessoriesDescription>());
        }
    }

    [Fact]
    public void DraggingTurnsTheShoeUnlessThePressStartsOnTheCarousel()
    {
        using (Play play = Loaded())
        {
            Transform holder = Game.Find(Holder).transform;
            // Press at (300, 300), ten moves of 20 pixels (x 320, 340, up to 500), release at 500,
            // one frame after each step.
            string[] drag = new[] { "mouse down 300 300", "frames 1" }
                .Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "mouse move " + (300 + 20 * i) + " 300", "frames 1" }))
                .Concat(new[] { "mouse up 500 300", "frames 1" }).ToArray();
            play.Run(drag);
            Assert.NotEqual(0, holder.eulerAngles.y, 1);

            // The Sole material brings up the carousel; its collider position raised 4.5 world
            // units is taken to screen space through the carousel camera.
            play.Run("send ShoeStandScene/HolderCamera/SceneCamera MaterialMenager.SetProcedularMaterial Sole", "frames 60");
            float before = holder.eulerAngles.y;
            Vector3 collider = Play.Get<Camera>("SCROLLSUBSTANCE/CarouselCamera").WorldToScreenPoint(Game.Find("SCROLLSUBSTANCE/ScrollHolder/COLLIDER").transform.position + new Vector3(0, 4.5f, 0));
            // Every " 300" is swapped for the carousel's screen y, so the same drag now starts on
            // the carousel and must leave the holder's y angle unchanged to one decimal.
            play.Run(drag.Select(c => c.Replace(" 300", " " + collider.y)).ToArray());
            Assert.Equal(before, holder.eulerAngles.y, 1);
        }
    }
}
