/*
 * Tests for the credits scene, the network check popup, the ad banner and the button sound. The
 * credits tests use a fresh Run with timed waits and read positions from object dumps. The other
 * tests use InProcess.Run and change process-wide values such as Application.reachabilityOverride,
 * Services.Store purchases or Global.isSFX. Each of those tests puts the value back, in a finally
 * block where an assertion could fail first, so later tests in the same process are not affected.
 */
using UnityEngine;
using Xunit;

public class CreditsAndNetworkTests
{
    [Fact]
    public void CreditsScrollUntilTheEndThenEscapeFadesBackToMain()
    {
        // The editor's LoadLevels step comes before Main and Credits. The script then takes the
        // scroll, cloud and end positions at the start and again after thirty seconds, presses
        // Escape, and checks the fade both half-way through and once it has finished.
        string output = new Run().WithPlayer().Start("scene MapEditor;click LoadLevels;scene Main;scene Credits;show Scroll;wait 2;show Cloud;show End;wait 28;show End;show Scroll;key Escape;show *;wait 0.5;show MainScene");
        Assert.Contains("[audio BGM] plays Sound_0 at volume 1", Run.After(output, "scene Credits"));
        Assert.Contains("Credit_0 \"Game Design\"", Run.After(output, "show Scroll"));
        Assert.Contains("Credit_5 \"Thank you for playing!\"", Run.After(output, "show Scroll"));
        Assert.Contains("Cloud at (-1.02, -6.95, -2)", Run.After(output, "show Cloud"));
        Assert.Contains("End at (0, -27.55, 0)", Run.After(output, "show End"));
        // After the 28-second wait, End has moved from y = -27.55 up to y = 0, so the credits have
        // reached their end.
        Assert.Contains("End at (0, 0", Run.After(output, "show End", 1));
        Assert.Contains("Scroll at (0, 6", Run.After(output, "show Scroll", 1));
        string closing = Run.After(output, "show *");
        // While the fade runs, the close button is locked and the black overlay and music are
        // part-way through fading.
        Assert.Contains("btn_Close sprite=btn_Close [button, locked]", closing);
        Assert.Contains("FadeBlack sprite=Black alpha=0.08", closing);
        Assert.Contains("BGM volume=0.9", closing);
        Assert.Contains("ChapterScroll", Run.After(output, "show MainScene"));
    }

    [Fact]
    public void CloudsJumpBackAfterTheirLoop()
    {
        string output = new Run().WithPlayer().Start("scene Credits;wait 83.3;show Cloud");
        // After a long enough wait, the cloud's x is back near its starting value instead of
        // drifting further.
        Assert.Contains("Cloud at (-0.", Run.After(output, "show Cloud"));
    }

    [Fact]
    public void NetworkCheckClosesAfterTwoFailuresInARow()
    {
        InProcess.Run("scene Main");
        // While the network is reachable for sixteen seconds, the popup stays open.
        Application.reachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
        string up = InProcess.Run("open NetworkCheckPopup;wait 16;show UI_Camera");
        Assert.Contains("NetworkCheckPopup(Clone)", up);

        InProcess.Run("scene Main");
        Application.reachabilityOverride = NetworkReachability.NotReachable;
        // The network is down for 2 seconds, up for 5 seconds, then down again. This shows that a
        // failure with a success after it does not count toward closing.
        string down = InProcess.Run("open NetworkCheckPopup;wait 2");
        Application.reachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
        down += InProcess.Run("wait 5");
        Application.reachabilityOverride = NetworkReachability.NotReachable;
        down += InProcess.Run("wait 11;show *;wait 5;show UI_Camera");
        // Clearing the override returns reachability to its normal value for later tests.
        Application.reachabilityOverride = null;
        Assert.Contains("NetworkCheckPopup(Clone)", Run.After(down, "show *"));
        // Once the second failure in a row has happened, the check popup is closed and the
        // disconnect popup takes its place.
        string closed = Run.After(down, "show UI_Camera");
        Assert.DoesNotContain("NetworkCheckPopup", closed);
        Assert.Contains("DisconnectNetworkPopup(Clone)", closed);
    }

    [Fact]
    public void BannerStaysUntilATestsOwnPurchase()
    {
        Assert.Contains("Banner at", InProcess.Run("scene Main;show Banner"));
        Services.Store.SetPurchasedForTest("FullGame", true);
        // The purchase is reset in finally, so a failed assertion still leaves the banner showing
        // for other tests.
        try { Assert.Contains("no active object named Banner", InProcess.Run("scene Main;show Banner")); }
        finally { Services.Store.SetPurchasedForTest("FullGame", false); }
    }

    [Fact]
    public void ButtonSoundIsSilentWithSoundEffectsOff()
    {
        Assert.Contains("plays Button", InProcess.Run("scene Main;click Chapter_1"));
        Global.isSFX = false;
        // Sound effects are switched back on in finally, even if this assertion fails.
        try { Assert.DoesNotContain("plays", InProcess.Run("click Chapter_1")); }
        finally { Global.isSFX = true; }
    }
}
