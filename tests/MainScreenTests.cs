/*
 * Tests for the main screen: loading tables in the device language, the daily reward popup, the
 * challenge tutorial lock, and opening chapter five. Each test uses a fresh Run, with an optional
 * locale as the second argument to Start, and checks both the output and the files saved under
 * run.Data. Calling Start again on the same Run shows what happens after a restart.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class MainScreenTests
{
    [Fact]
    public void StartLoadsTablesInTheLanguageOnce()
    {
        string output = new Run().Start("show Title;scene Main;show Title", "ko_KR.UTF-8");
        // The second Title dump comes after Main has loaded in the Korean locale. The single BGM
        // play shows that the music does not restart when the scene changes.
        Assert.Contains("Title \"오늘의 선물\"", Run.After(output, "show Title", 1));
        Assert.Single(Regex.Matches(output, @"\[audio BGM\] plays Sound_0"));
        // With no locale given, a new Run shows the English title.
        Assert.Contains("Title \"Today's Gift\"", new Run().Start("show Title"));
    }

    [Fact]
    public void DailyRewardDoublesAfterTheAdAndIsSavedOnce()
    {
        Run run = new Run();
        string output = run.Start("click btn_ADView;show DailyReward(Clone);click btn_Confirm;show UI_Camera");
        Assert.Contains("[audio SFX] plays Sound_60", output);
        string shown = Run.After(output, "show DailyReward(Clone)");
        Assert.DoesNotContain("btn_ADView", shown);
        // The amount is read from the dump, because the daily prize can be any one of the listed
        // doubled values.
        int amount = int.Parse(Regex.Match(shown, "EA \"x (\\d+)\"").Groups[1].Value);
        Assert.Contains(amount, new[] { 2, 20, 30, 40 });
        Assert.Contains("DailyEventCheckPopup(Clone)", Run.After(output, "show UI_Camera"));
        Assert.Contains("ChallengeTutorial(Clone)", Run.After(output, "show UI_Camera"));
        // A gem prize is saved as cash and any other prize as items, so the expected save line
        // depends on what was shown.
        string saved = shown.Contains("GemEA") ? "cash=" + amount : "items=" + amount;
        Assert.Contains(saved, run.Player);

        // On restart the claimed reward does not open again, and the saved amount stays the same.
        Assert.DoesNotContain("DailyReward", run.Start("show UI_Camera"));
        Assert.Contains(saved, run.Player);
    }

    [Fact]
    public void DailyRewardAfterTheFifthClaimOnlyCloses()
    {
        Run run = new Run();
        Directory.CreateDirectory(run.Data);
        // The file is written before Start so the player begins with five claims already made.
        File.WriteAllText(Path.Combine(run.Data, "player.txt"), "rewardCount.0=5\n");
        string output = run.Start("click btn_Confirm;show UI_Camera");
        Assert.DoesNotContain("DailyEventCheckPopup", Run.After(output, "show UI_Camera"));
        // The claim still counts (5 becomes 6), but no daily check popup follows it.
        Assert.Contains("rewardCount.0=6", run.Player);
    }

    [Fact]
    public void ChallengeTutorialLocksTheScreenUntilSeen()
    {
        Run run = new Run().WithPlayer();
        string output = run.Start("show MainScene;click btn_Adventure;click btn_Challenge;show txt_Tuto_1;click btn_Next;show ChallengeTutorial(Clone);click btn_Next;show MainScene");
        string locked = Run.After(output, "show MainScene");
        Assert.Contains("btn_Adventure sprite=btn_Adventure [button, locked]", locked);
        Assert.Contains("btn_Challenge sprite=btn_Challenge [button]", locked);
        Assert.Contains("ChapterScroll [scroll, locked]", locked);
        Assert.Contains("ChallengePanel order=12", locked);
        // Adventure is locked, so clicking it produces no output at all, not even the button
        // sound.
        Assert.Equal("", Run.After(output, "click btn_Adventure").Trim());
        Assert.Contains("[audio SFX] plays Button", Run.After(output, "click btn_Challenge"));
        Assert.Contains("Challenge mode is open!", Run.After(output, "show txt_Tuto_1"));
        string second = Run.After(output, "show ChallengeTutorial(Clone)");
        Assert.Contains("Clear challenge levels", second);
        // btn_Next replaces the first tutorial page with the second one.
        Assert.DoesNotContain("Tuto_1", second);
        Assert.DoesNotContain("locked", Run.After(output, "show MainScene", 1));
        // The seen flag is saved to PlayerPrefs.txt, which is why the next Start shows no
        // tutorial.
        Assert.Contains("ChallengeTutorial=True", File.ReadAllText(Path.Combine(run.Data, "PlayerPrefs.txt")));

        Assert.DoesNotContain("ChallengeTutorial", run.Start("show UI_Camera"));
    }

    [Fact]
    public void ChapterFiveOpensOnlyAfterChapterFour()
    {
        // The chapter-four player data (index 3) has all eighteen levels at one star. In the
        // second case, seventeen levels at full stars is not enough, so opening depends on
        // clearing every level, not on the star count.
        Run done = new Run().WithPrefs("ChallengeTutorial=True").WithPlayer(Run.Stars(3, 18, 1));
        string output = done.Start("click Chapter_5;show Chapter_5;show UI_Camera");
        Assert.DoesNotContain("Lock", Run.After(output, "show Chapter_5"));
        Assert.DoesNotContain("UpdateSoonPopup", Run.After(output, "show UI_Camera"));

        Run notYet = new Run().WithPrefs("ChallengeTutorial=True").WithPlayer(Run.Stars(3, 17, 3));
        output = notYet.Start("click Chapter_4;click Challenge_5;show UI_Camera;click Chapter_5;show UI_Camera");
        // A click on a locked Chapter_5 or Challenge_5 opens no popup.
        Assert.DoesNotContain("Popup", Run.After(output, "show UI_Camera"));
        Assert.Contains("img sprite2D=UpdateNotice_En", Run.After(output, "show UI_Camera", 1));
        // The update notice image follows the locale.
        Assert.Contains("img sprite2D=UpdateNotice_Kr", notYet.Start("click Chapter_5;show UI_Camera", "ko_KR.UTF-8"));
    }
}
