/*
 * Tests for GameScene: erasing ink strokes, the tutorial step tied to erasing, the camera's zoom
 * and follow, and the foxfire particles. Some tests use a fresh Run. Others use InGame, which
 * clears static state left by earlier in-process tests before loading the scene, and then set
 * fields such as GameEngine.bStrokeErase or Time.timeScale by hand.
 */
using UnityEngine;
using Xunit;

public class GameSceneTests
{
    const string Game = "scene GameScene;";

    /// <summary>GameScene in play, in this process, with no editor level left from another test.</summary>
    static string InGame(string commands)
    {
        // A level left over from an editor test would replace the scene's own level, and a
        // leftover mode would change how input is handled.
        Global.activeLevel = null;
        Global.nMode = Global.Mode.Gameplay;
        return InProcess.Run(Game + commands);
    }

    [Fact]
    public void ErasingRemovesTheTappedStrokeWithItsInksEffect()
    {
        // The first tap at -6 -5 happens before erase mode is on, so it must remove nothing. The
        // last tap at 0 -22 hits no stroke, and BlackInk_6 must survive it.
        string output = new Run().WithPlayer().Start(Game + "tap -6 -5;show *;click btn_StrokeErase;tap -3.5 -5;tap 6.5 -5;tap 0 -22;show *");
        Assert.Contains("RedInk(Clone)_1", Run.After(output, "show *"));
        Assert.DoesNotContain("EraseEffect", Run.After(output, "show *"));
        Assert.Contains("[audio SFX] plays Sound_12", Run.After(output, "tap -3.5 -5"));
        string after = Run.After(output, "show *", 1);
        Assert.DoesNotContain("RedInk(Clone)_1", after);
        Assert.DoesNotContain("OrangeInk(Clone)_5", after);
        Assert.Contains("BlackInk(Clone)_6", after);
        // Each erase effect takes the colour of the ink it removed and is placed at the tap point.
        Assert.Contains("EraseEffect(Clone) emission=on color=RGBA(1, 0, 0, 1) t=0 at (-3.5, -5, -10)", after);
        Assert.Contains("EraseEffect(Clone) emission=on color=RGBA(1, 0.68, 0.22, 1) t=0 at (6.5, -5, -10)", after);
        Assert.Contains("Ring_Effect_2 color=RGBA(1, 0.5, 0, 1)", after);
    }

    [Fact]
    public void ErasingBlackInkAdvancesOnlyTheEraseStepOfTheTutorial()
    {
        string output = new Run().WithPlayer().Start(Game + "click btn_StrokeErase;open Tutorial_1-2;tap -3.5 -5;tap -6 -5");
        // Erasing red ink leaves the tutorial phase unchanged. Only erasing the black stroke moves
        // it on to phase 2.
        Assert.DoesNotContain("Tutorial phase", Run.After(output, "tap -3.5 -5"));
        Assert.Contains("Tutorial phase 2", Run.After(output, "tap -6 -5"));

        InGame("click btn_StrokeErase;open Tutorial_1-2");
        GameEngine.bStrokeErase = true;
        // With the phase set back to 0, erasing black ink is not the expected step, so the
        // tutorial does not advance.
        TutorialPanel.TutorialPhase = 0;
        Assert.DoesNotContain("Tutorial phase", InProcess.Run("tap -6 -5"));
    }

    [Fact]
    public void CameraZoomsInAndFollowsThePlayerOnlyAtFullTimeScale()
    {
        string output = new Run().WithPlayer().Start(Game + "show Main Camera;wait 0.2;show Main Camera");
        Assert.Contains("size=11.25 at (0, -3, -15)", Run.After(output, "show Main Camera"));
        // Over 0.2 seconds the camera zooms from size 11.25 to size 7.
        Assert.Contains("size=7 at (0, -3, -15)", Run.After(output, "show Main Camera", 1));

        InGame("timescale 0");
        GameObject.Find("Player(Clone)").transform.position = new Vector3(5, 1, 0);
        // At time scale 0, the camera neither zooms nor moves to the player placed at (5, 1). At
        // full time scale it starts doing both.
        string paused = InProcess.Run("wait 0.2;show Main Camera;timescale 1;wait 0.04;show Main Camera");
        Assert.Contains("size=11.25 at (0, -3, -15)", Run.After(paused, "show Main Camera"));
        Assert.Contains("size=9.25 at (5, 1, -15)", Run.After(paused, "show Main Camera", 1));
    }

    [Fact]
    public void FoxfireRunsOnUnscaledTimeAndSwitchesItsEmission()
    {
        InGame("timescale 0;wait 1");
        ParticleSystem particles = GameObject.Find("FoxFire(Clone)").GetComponent<ParticleSystem>();
        // particles.time advances about one second while the time scale is 0, which shows that it
        // runs on unscaled time.
        Assert.InRange(particles.time, 1f, 1.1f);
        GameObject.Find("FoxFire(Clone)").GetComponent<FoxfireParticle>().ToggleParticle(false);
        Assert.False(particles.enableEmission);
        // The time scale is put back to 1 for the next in-process test.
        InProcess.Run("timescale 1");
    }
}
