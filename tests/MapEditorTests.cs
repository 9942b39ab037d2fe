/*
 * Tests for the map editor: the settings panel and its ranges, placing and erasing objects, warp
 * links, camera panning, saving, and leaving the editor. Most tests run one command script on a
 * fresh Run, then check the dump and the single level file that Save writes. The placing tests
 * show that a tap at world (x, y) lands in grid cell (floor(x) + 4, 2 - floor(y)). The in-process
 * tests load Main before MapEditor so they start with a fresh editor, and they read Global and
 * Cursor directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapEditorTests
{
    const string Editor = "scene MapEditor;";

    static string Level(Run run)
    {
        // Single fails if Save wrote no file or more than one file, so repeated saves must
        // overwrite the same level file.
        return File.ReadAllText(Directory.GetFiles(Path.Combine(run.Data, "Levels")).Single());
    }

    [Fact]
    public void NewMapShowsItsSettingsAndAnOpenLevelIsLaidOutAgain()
    {
        string output = new Run().WithPlayer().Start(Editor + "show Settings;show Backgrounds;click ToggleSettings;click ToggleBlock;tap 2.5 -3.5;scene MapEditor;show *");
        string settings = Run.After(output, "show Settings");
        Assert.Contains("Slider_MapSize value=0", settings);
        Assert.Contains("Slider_Gravity value=0.7", settings);
        // A map-size slider value of 0 gives a width of 45. Elsewhere, 0.5 gives 90 and a typed
        // width of 500 is clamped to 135.
        Assert.Contains("label_mapsize \"45\"", settings);
        Assert.Contains("label_gravity \"1\"", settings);
        Assert.Equal("Backgrounds at (0, 0, 0)\n  Background0", Run.After(output, "show Backgrounds").Trim());
        string again = Run.After(output, "show *");
        // After the block is placed and the scene reloads, the block is laid out again at the
        // cell's corner (2, -3) and the settings panel is closed.
        Assert.Contains("BLOCK_1 at (2, -3, 0)", again);
        Assert.DoesNotContain("\n  Settings", again);
    }

    [Fact]
    public void SettingsChangeTheLevelWithinTheirRanges()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "set Slider_Gravity 0;set Slider_Resistance 1;set Slider_Clones 1;click PlusGravity;click MinusDrag;click Background_4;"
            + string.Concat(Enumerable.Repeat("click Ink_Plus_2;", 10)) + "click Ink_Minus_0;show Settings;set ToggleRedInput -1;set CloneInput 4;set WidthInput 500;show Width;click ToggleSettings;click Save");
        string settings = Run.After(output, "show Settings");
        // Setting the clones slider to 1 shows 9, but a typed CloneInput of 4 is what ends up
        // saved.
        Assert.Contains("label_clones \"9\"", settings);
        Assert.Contains("txt_Gravity \"-2.4\"", settings);
        Assert.Contains("txt_Drag \"2.4\"", settings);
        Assert.Contains("label_gravity \"0.3\"", settings);
        Assert.Contains("label_resistance \"0.5\"", settings);
        // Ten presses of plus stop at the cap of 9. Minus on ink 0 stays at the floor of 0.
        Assert.Contains("txt_Ink_2 \"9\"", settings);
        Assert.Contains("txt_Ink_0 \"0\"", settings);
        Assert.Contains("Text \"135\"", Run.After(output, "show Width"));
        string level = Level(run);
        Assert.Contains("width=135", level);
        // Background_4 is saved as terrain 3.
        Assert.Contains("terrain=3", level);
        Assert.Contains("clones=4", level);
        // The ToggleRedInput value of -1 sets slot 2 to -1 and marks that slot inactive.
        Assert.Contains("inks=0,0,-1,0,0,0", level);
        Assert.Contains("activeInks=True,True,False,True,True,True", level);
    }

    [Fact]
    public void ClosingTheSettingsAfterAMapSizeChangeReloadsAtThatWidth()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "set Slider_MapSize 0.5;click ToggleSettings;click ToggleSettings;show label_mapsize;click Save");
        Assert.Contains("label_mapsize \"90\"", Run.After(output, "show label_mapsize"));
        // Closing and reopening the settings applies the new map size, so the save records width
        // 90.
        Assert.Contains("width=90", Level(run));
    }

    [Fact]
    public void EveryToolSelectsItsTypeCursorAndPreview()
    {
        InProcess.Run("scene Main;scene MapEditor");
        for (int i = 0; i < Host.Tools.Length; i++)
        {
            // Each tool's index in Host.Tools must become btnSelected, and its cursor must be
            // named after that same index.
            InProcess.Run("click " + Host.Tools[i]);
            Assert.Equal(i, Global.btnSelected);
            Assert.Equal("Cursor_" + i, UnityEngine.Cursor.current.name);
        }
        // The loop ends on the last tool, and this is the preview that tool leaves on
        // TerrainButton.
        Assert.Contains("sprite=Icon_WaterJet_Left_Off", InProcess.Run("show TerrainButton"));
    }

    [Fact]
    public void PlacingFollowsTheLevelsRules()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "click ToggleSettings;click TogglePlayer;tap 2.5 -3.5;tap 5.5 -3.5;click TogglePlayer;click TogglePlayer;show Player_0;"
            + "click ToggleBlock;drag 6.5 -8.5 9.5 -8.5;tap 2.5 -3.5;tap 60.5 -3.5;tap 2.5 5.5;click ToggleWarp_Enter;tap 12.5 -5.5;tap 13.5 -5.5;click TogglePlayer;show *;click Save");
        // Clicking TogglePlayer twice more while the player is placed flips it to face the other
        // way.
        Assert.Contains("scale (-0.8, 0.8, 1)", Run.After(output, "show Player_0"));
        Assert.DoesNotContain("Exception", output);
        string all = Run.After(output, "show *");
        // The second player tap at 5.5 is ignored, so the saved player stays in cell (6, 5).
        Assert.Single(all.Split("\n"), l => l.StartsWith("Player_0"));
        // The drag fills every cell from x 6 to 9. The taps on the player's cell, at x 60.5 and at
        // y 5.5 place nothing.
        Assert.Equal(new[] { 6, 7, 8, 9 }, all.Split('\n').Where(l => l.StartsWith("BLOCK_1")).Select(l => int.Parse(l.Split('(')[1].Split(',')[0])));
        // Only one warp entrance is kept, so the second tap at 13.5 is ignored.
        Assert.Single(all.Split("\n"), l => l.StartsWith("WARPENT_14"));
        string level = Level(run);
        Assert.Contains("object=0,6,5,0", level);
        // The warp at (12.5, -5.5) maps to cell (16, 7). It is saved as the sixth object (index
        // 5), with 14, the number in its name, as the last field.
        Assert.Contains("object=5,16,7,14", level);
        Assert.Equal(6, level.Split('\n').Count(l => l.StartsWith("object=")));
    }

    [Fact]
    public void ErasingRemovesTheObjectAndThePlayersFoxfire()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "click ToggleSettings;click TogglePlayer;tap 2.5 -3.5;click ToggleBlock;tap 4.5 -3.5;click ToggleEraser;tap 2.5 -3.5;tap 9.5 -3.5;show *;click Save");
        string all = Run.After(output, "show *");
        Assert.DoesNotContain("Player_0", all);
        Assert.DoesNotContain("FoxFire", all);
        Assert.Contains("BLOCK_1", all);
        // The player's save line and its foxfire are both gone. The tap on the empty cell at 9.5
        // changes nothing.
        Assert.DoesNotContain("object=0,", Level(run));
        // The block is renumbered to index 1 and sits in cell 8, since 4 + 4 = 8.
        Assert.Contains("object=1,8,5,1", Level(run));
    }

    [Fact]
    public void WarpLinksAreMadeShownRelinkedAndHidden()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "click ToggleSettings;click ToggleWarp_Enter;tap 2.5 -3.5;click ToggleWarp_Out;tap 6.5 -3.5;click ToggleWarp_Out;tap 10.5 -3.5;"
            + "click LinkObjects;tap 2.5 -3.5;tap 6.5 -3.5;click ToggleSelectMode;tap 2.5 -3.5;show LinkArrow(Clone);click SetWarpLink;tap 10.5 -3.5;show LinkArrow(Clone);"
            + "tap 20.5 -10.5;show *;tap 2.5 -3.5;click SetWarpLink;tap 2.5 -3.5;show *;click Save");
        // Selecting the linked entrance draws an arrow to the first exit. SetWarpLink then moves
        // the arrow to the second exit.
        Assert.Contains("line (2, -3, 0) -> (6, -3, 0)", Run.After(output, "show LinkArrow(Clone)"));
        Assert.Contains("line (2, -3, 0) -> (10, -3, 0)", Run.After(output, "show LinkArrow(Clone)", 1));
        // A tap on an empty cell clears the selection and hides the arrow.
        Assert.DoesNotContain("LinkArrow", Run.After(output, "show *"));
        Assert.Contains("Selected Self", output);
        Assert.DoesNotContain("LinkArrow", Run.After(output, "show *", 1));
        // Linking the entrance to itself is refused with "Selected Self" and removes the existing
        // link, so the save holds no link.
        Assert.DoesNotContain("link=", Level(run));
    }

    [Fact]
    public void CameraModePansWithinTheMapAndPlacesNothing()
    {
        string output = new Run().WithPlayer().Start(Editor + "click ToggleSettings;set WidthInput 135;click ToggleBlock;click ToggleCamera;drag 10 -5 -10 -5;show LevelCam;"
            + "drag 10 -5 -300 -5;show LevelCam;drag -10 -5 300 -5;show *;click ToggleCamera;tap 2.5 -3.5;show BLOCK_1");
        // With width 135 and size 12, panning is clamped: the camera x never goes past 108 to the
        // right or below 18 to the left.
        Assert.Contains("LevelCam size=12 at (28, -9, -10)", Run.After(output, "show LevelCam"));
        Assert.Contains("LevelCam size=12 at (108, -9, -10)", Run.After(output, "show LevelCam", 1));
        string all = Run.After(output, "show *");
        Assert.Contains("LevelCam size=12 at (18, -9, -10)", all);
        Assert.DoesNotContain("BLOCK_1", all);
        // Nothing is placed while camera mode is on. After leaving camera mode, the same block
        // tool places again.
        Assert.Contains("BLOCK_1 at (2, -3, 0)", Run.After(output, "show BLOCK_1"));
    }

    [Fact]
    public void SaveWritesTheLevelAndItsChanges()
    {
        Run run = new Run().WithPlayer();
        // The second save writes to the same file, adding the second block at index 1 and keeping
        // the first.
        run.Start(Editor + "click ToggleSettings;click ToggleBlock;tap 2.5 -3.5;click Save;click ToggleBlock;tap 3.5 -3.5;click Save");
        string level = Level(run);
        Assert.Contains("author=" + Environment.MachineName, level);
        Assert.Contains("gravity=1", level);
        Assert.Contains("object=0,6,5,1", level);
        Assert.Contains("object=1,7,5,1", level);
    }

    [Fact]
    public void LeavingTheEditorOpensTheGameTheMainScreenOrTheLevels()
    {
        string output = new Run().WithPlayer().Start(Editor + "click ToggleSettings;click TogglePlayer;tap 2.5 -3.5;click TogglePlay;wait 0.2;show *;"
            + "scene MapEditor;click NewMap;show Settings;show Player_0");
        string game = Run.After(output, "show *");
        // Play starts the game with the player and camera at the placed cell, (2, -3).
        Assert.Contains("Main Camera size=7 at (2, -3, -15)", game);
        Assert.Contains("Player(Clone) at (2, -3, 0)", game);
        Assert.Contains("label_mapsize \"45\"", Run.After(output, "show Settings"));
        // NewMap brings the map size back to 45 and removes the placed player.
        Assert.Contains("no active object named Player_0", Run.After(output, "show Player_0"));

        InProcess.Run("scene Main;scene MapEditor;click LoadLevels");
        Assert.Equal("MapEditorLevel", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(2, Global.nPreviousScene);
        // mainState is cleared first, so the next assertion shows that Exit is what sets it to 1.
        Global.mainState = 0;
        InProcess.Run("scene MapEditor;click Exit");
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, Global.mainState);
    }

    [Fact]
    public void PanelsSwitchTheGridTheTerrainListAndTheSelection()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start(Editor + "click ToggleSettings;click GridOnOff;show txt_GridStat;show Grid;click GridOnOff;show txt_GridStat;"
            + "click ToggleBlock;tap 2.5 -3.5;click ToggleEraser;click ToggleTerrains;show TerrainList;tap 2.5 -3.5;tap 4.5 -3.5;click PopupClose;show BLOCK_1;tap 2.5 -3.5;show *");
        Assert.Contains("\"OFF\"", Run.After(output, "show txt_GridStat"));
        Assert.Contains("no active object named Grid", Run.After(output, "show Grid"));
        Assert.Contains("\"ON\"", Run.After(output, "show txt_GridStat", 1));
        Assert.Contains("PopupClose", Run.After(output, "show TerrainList"));
        Assert.Contains("BLOCK_1 at (2, -3, 0)", Run.After(output, "show BLOCK_1"));
        // While the terrain list is open, eraser taps do nothing. After PopupClose, the same tap
        // erases the block.
        Assert.DoesNotContain("BLOCK_1", Run.After(output, "show *"));

        InProcess.Run("scene Main;scene MapEditor;click ToggleBlock;click ToggleSelectMode");
        Assert.Equal(-1, Global.btnSelected);
        // Select mode clears the tool choice and the custom cursor.
        Assert.Null(UnityEngine.Cursor.current);
    }
}
