/*
 * Drives the accessory mode through a Play session and checks what ends up under the shoe's
 * Created holder. Decorate starts a session with a chosen coin balance, loads a shipped design
 * into BuildMode3.5 and selects one accessory from the scroll list. Mouse turns a point in the
 * local space of the Shoes model into screen coordinates through the scene camera, so simulated
 * presses land on the model. Placed and Accessory then read the result by name, and each test
 * disposes its session through using.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccessoryTests
{
    /// <summary>
    /// Message prefix for the scene camera; it ends in a space so a component method and its
    /// arguments can follow.
    /// </summary>
    const string Camera = "send ShoeStandScene/HolderCamera/SceneCamera ";
    /// <summary>
    /// Ends in a slash so an item name such as RhineStones_11 can be appended to reach that list
    /// button.
    /// </summary>
    const string Scroll = "UiCanvasMainMenu/BuildMode3.5/SCROLLholder/ScrollMesh/Scroll/";
    const string Created = "ShoeStandScene/RotationHolder/Decorations/Created";

    /// <summary>Loads a shipped design, opens BuildMode3.5 and selects an accessory.</summary>
    static Play Decorate(int design, string type, string button, int coins = 0)
    {
        // The balance goes into prefs before Start; with the default of 0 there is nothing to pay
        // for a priced item.
        Play play = new Play().Prefs("coins=" + coins).Start();
        play.Design(design, "BuildMode3.5");
        // In order: refresh the scroll list for the accessory type, click the chosen item, pass
        // false to DisableAccessoriesSelection, then run one frame; the tests place accessories
        // with mouse presses right after this.
        play.Run(Camera + "AccessoriesMenager.RefreshScrollHolder " + type,
            "send " + Scroll + button + " ScrollItem.onAccessoriesClick",
            Camera + "AccessoriesMenager.DisableAccessoriesSelection false", "frames 1");
        return play;
    }

    static string[] Mouse(Vector3 onShoe, params string[] actions)
    {
        // Only x and y of the screen point are used. Each action becomes a mouse command plus one
        // frame, so Mouse(v, "down", "up") yields four commands: mouse down x y, frames 1, mouse
        // up x y, frames 1.
        Vector3 p = Play.Get<UnityEngine.Camera>("ShoeStandScene/HolderCamera/SceneCamera").WorldToScreenPoint(Game.Find("ShoeStandScene/RotationHolder/Shoes").transform.TransformPoint(onShoe));
        return actions.SelectMany(a => new[] { "mouse " + a + " " + p.x + " " + p.y, "frames 1" }).ToArray();
    }

    /// <summary>
    /// Sorted by name as strings so the expected arrays stay fixed; with ten or more,
    /// RhineStoneRound_10 would sort before RhineStoneRound_2.
    /// </summary>
    static string[] Placed() { return Game.Find(Created).GetComponentsInChildren<AccessoriesDescription>().Select(a => a.name).OrderBy(n => n).ToArray(); }

    static Transform Accessory(string name) { return Game.Find(Created + "/" + name).transform; }

    [Fact]
    public void EachRhinestoneInTheListShowsItsPictureInItsColour()
    {
        using (Play play = Decorate(-1, "rhinestones", "RhineStones_11"))
        {
            // Each stone's list button must show the sprite named after the stone, tinted with the
            // colour whose id matches the stone's idOfColor.
            foreach (Accessories stone in GlobalVariables.listOfRhinestones)
            {
                Image picture = Play.Get<Image>(Scroll + "RhineStones_" + stone.id + "/Access");
                Assert.Equal(stone.name, picture.sprite.name);
                Assert.Equal(GlobalVariables.listOfColors.Find(c => c.id == stone.idOfColor).color, picture.color);
            }
            // Buttons 11 and 12 must differ, so the loop cannot pass merely because every picture
            // kept one shared colour.
            Assert.NotEqual(Play.Get<Image>(Scroll + "RhineStones_11/Access").color, Play.Get<Image>(Scroll + "RhineStones_12/Access").color);
        }
    }

    [Fact]
    public void RhinestonesArePlacedMovedScaledCopiedAndRemoved()
    {
        using (Play play = Decorate(-1, "rhinestones", "RhineStones_11"))
        {
            // Selecting RhineStones_11 in Decorate leaves the Selected mark of ModulsButton1
            // enabled.
            Assert.True(Play.Get<Image>("UiCanvasMainMenu/BuildMode3.5/ModulsButton1/Selected").enabled);
            // One press and release on the shoe places the first stone with suffix _0; later
            // placements count up to _1 and _2.
            play.Run(Mouse(new Vector3(-0.6f, 0, -0.5f), "down", "up"));
            Assert.Equal(new[] { "RhineStoneRound_0" }, Placed());

            play.Run(Mouse(new Vector3(-0.8f, 0.8f, -0.5f), "down", "up"));
            play.Run("frames 30");
            Assert.Equal(new[] { "RhineStoneRound_0", "RhineStoneRound_1" }, Placed());
            Transform placed = Accessory("RhineStoneRound_1");
            // The press was at (-0.8, 0.8, -0.5) on the shoe and the stone sits at local (-0.8,
            // 0.8, -0.505), unrotated.
            Assert.Equal(new Vector3(-0.8f, 0.8f, -0.505f), placed.localPosition);
            Assert.Equal(Vector3.zero, placed.localEulerAngles);
            // After the 30 frames the camera's field of view is below 20 and the tutorial
            // animator's PlayTutorial flag is on.
            Assert.True(Play.Get<UnityEngine.Camera>("ShoeStandScene/HolderCamera/SceneCamera").fieldOfView < 20);
            Assert.True(Play.Get<Animator>("UiCanvasMainMenu/RhineStoneTutorial").GetBool("PlayTutorial"));

            // Pressing on the stone's own position and releasing at y 0.4 after two moves drags it
            // there; y is compared to two decimals.
            play.Run(Mouse(placed.localPosition, "down"));
            play.Run(Mouse(new Vector3(-0.8f, 0.4f, -0.5f), "move", "move", "up"));
            Assert.Equal(0.4f, placed.localPosition.y, 2);
            // The scale slider's value goes to all three axes: 1.5 gives (1.5, 1.5, 1.5).
            play.Run("send UiCanvasMainMenu/BuildMode3.5/Controls/ScaleSlider Slider.value=1.5");
            Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), placed.localScale);
            play.Run(Camera + "AccessoriesMenager.CopyCurrentAccessory");
            Assert.Equal(3, Placed().Length);

            // Removing all first shows the alert text; only confirming with OK empties the holder,
            // and BuildMode3.5 stays open.
            play.Run(Camera + "AccessoriesMenager.RemoveAllAccess");
            Assert.Equal("Remove all accessories?", Play.Get<Text>("UiCanvasMainMenu/Alert/Panel/Panel/Message").text);
            play.Run("send UiCanvasMainMenu MenuManager.AlertClickOk true", "frames 1");
            Assert.Empty(Placed());
            Assert.True(Play.Get<Menu>("UiCanvasMainMenu/BuildMode3.5").IsOpen);
        }
    }

    [Fact]
    public void TheRotateSliderTurnsOnlyTheSelectedAccessory()
    {
        using (Play play = Decorate(-1, "rhinestones", "RhineStones_11"))
        {
            play.Run(Mouse(new Vector3(-0.8f, 0.8f, -0.5f), "down", "up"));
            // Slider value 0.75 turns the stone just placed to 90 degrees around z.
            play.Run("frames 30", "send UiCanvasMainMenu/BuildMode3.5/Controls/RotateSlider Slider.value=0.75");
            Assert.Equal(90, Accessory("RhineStoneRound_1").localEulerAngles.z, 2);
            // The next stone starts at 0, so the earlier setting stayed with the stone it was made
            // on.
            play.Run(Mouse(new Vector3(-0.8f, 0.6f, -0.5f), "down", "up"));
            play.Run("frames 30");
            Assert.Equal(0, Accessory("RhineStoneRound_2").localEulerAngles.z, 2);
            // With the slider at 1 the selected stone reaches 180 while the others keep 0 and 90;
            // MathF.Round removes float error from the Euler angles before the sequence is
            // compared in name order.
            play.Run("send UiCanvasMainMenu/BuildMode3.5/Controls/RotateSlider Slider.value=1", Camera + "AccessoriesMenager.MoveLeft true");
            Assert.Equal(new[] { 0f, 90f, 180f }, Placed().Select(n => System.MathF.Round(Accessory(n).localEulerAngles.z)));
        }
    }

    [Fact]
    public void DraggingAPlacedAccessoryMovesItAndLeavesTheShoeStill()
    {
        using (Play play = Decorate(-1, "rhinestones", "RhineStones_11"))
        {
            play.Run(Mouse(new Vector3(-0.8f, 0.8f, -0.5f), "down", "up"));
            play.Run("frames 90");
            Transform placed = Accessory("RhineStoneRound_1"), holder = Game.Find("ShoeStandScene/RotationHolder").transform;
            Vector3 from = placed.localPosition;
            float angle = holder.eulerAngles.y;
            Vector3 p = Play.Get<UnityEngine.Camera>("ShoeStandScene/HolderCamera/SceneCamera").WorldToScreenPoint(placed.position);
            // Press on the stone's own screen point, move 62 pixels right and release, one frame
            // after each step; the holder's y angle must stay the same to two decimals while the
            // stone moves.
            play.Run("mouse down " + p.x + " " + p.y, "frames 1", "mouse move " + (p.x + 62) + " " + p.y, "frames 1", "mouse up " + (p.x + 62) + " " + p.y, "frames 1");
            Assert.Equal(angle, holder.eulerAngles.y, 2);
            Assert.NotEqual(from, placed.localPosition);
        }
    }

    [Fact]
    public void ACopyNeedsRoomBesideTheAccessory()
    {
        using (Play play = Decorate(-2, "rhinestones", "RhineStones_11"))
        {
            foreach (Vector3 at in new[] { new Vector3(-0.3f, 1.5f, -0.5f), new Vector3(-0.1f, 1.5f, -0.5f), new Vector3(-0.1f, 1.3f, -0.5f) })
            {
                play.Run(Mouse(at, "down", "up"));
                play.Run("frames 60");
            }
            // Four accessories together with the no-room message means this copy was not made;
            // after another MoveLeft the copy brings the count to five, and RemoveLastAccessory
            // takes it back to four.
            play.Run(Camera + "AccessoriesMenager.MoveLeft true");
            play.Run(Camera + "AccessoriesMenager.CopyCurrentAccessory");
            Assert.Equal(4, Placed().Length);
            Assert.Equal("There is no room for a copy here.", Play.Get<Text>("UiCanvasMainMenu/PopUp/Panel/Message").text);
            play.Run(Camera + "AccessoriesMenager.MoveLeft true", Camera + "AccessoriesMenager.CopyCurrentAccessory");
            Assert.Equal(5, Placed().Length);
            play.Run(Camera + "AccessoriesMenager.RemoveLastAccessory", "frames 1");
            Assert.Equal(4, Placed().Length);
        }
    }

    [Fact]
    public void ARibbonShowsTheAccessoryColourButtonAndAPricedOneIsBoughtFirst()
    {
        // Thirty coins so the priced ribbon can be paid; its Buy mark is shown while it is not yet
        // bought.
        using (Play play = Decorate(-1, "ribbons", "Ribbons_2", 30))
        {
            Assert.True(Game.Find(Scroll + "Ribbons_2/Buy").activeSelf);
            // Buying with the "acc" argument records id 2 as purchased and makes it the current
            // accessory.
            play.Run("send " + Scroll + "Ribbons_2 ScrollItem.onBuyClick acc");
            Assert.Contains(2, SaveMenager.purchasedAccessories);
            Assert.Equal(2, Play.Get<AccessoriesMenager>("ShoeStandScene/HolderCamera/SceneCamera").idOfAccessories);
            play.Run(Mouse(new Vector3(-0.8f, 0.8f, -0.5f), "down", "up"));
            // After a ribbon is placed, DisableMaterialButtons still leaves the accessory colour
            // button of BuildMode3 active.
            play.Run("send UiCanvasMainMenu MenuManager.DisableMaterialButtons");
            Assert.Contains("RibbonLace_0", Placed());
            Assert.True(Game.Find("UiCanvasMainMenu/BuildMode3/HolderColorButtons1/AccessoryButton").activeSelf);
        }
    }
}
