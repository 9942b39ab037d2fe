/*
 * Tests for the chapter reward panel and popup, which read star totals and claimed rewards from
 * seeded player data and save claims back to it. Most tests start a fresh Run with the challenge
 * tutorial already seen, so no tutorial gets in the way, then drive one command script and cut its
 * output into sections with Run.After. One test instead builds the game state directly and uses
 * InProcess.Run, so it can check the count-up after a level and the popup that count-up opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterRewardTests
{
    [Fact]
    public void PanelOnMainMarksReachedGoalsAndHidesClaimedOnes()
    {
        // 40/54 matches thirteen levels at three stars plus one level at one star (39 + 1). The
        // reward.0_1_0 entry marks the first goal as already claimed.
        Run run = new Run().WithPrefs("ChallengeTutorial=True").WithPlayer(Run.Stars(0, 13, 3).Append("stars.0_0_13=1").Append("reward.0_1_0=10").ToArray());
        string output = run.Start("open ChapterReward;show ChapterReward(Clone);click Reward_3;show UI_Camera;click btn_Close;click Reward_2;show UI_Camera");
        string panel = Run.After(output, "show ChapterReward(Clone)");
        Assert.Contains("TotalStar \"40/54\"", panel);
        // 40 / 54 = 0.7407, shown rounded to three places.
        Assert.Contains("fill=0.741", panel);
        // A claimed goal is removed from the panel instead of being shown as spent.
        Assert.DoesNotContain("Reward_1", panel);
        Assert.Contains("Reward_2 sprite=Btn_ChapReward_Getable", panel);
        // A goal that has not been reached keeps its plain sprite but stays clickable; clicking it
        // opens the lack-of-stars popup checked below.
        Assert.Contains("Reward_3 sprite=Btn_ChapReward [button]", panel);
        Assert.Contains("LackStarsPopup(Clone)", Run.After(output, "show UI_Camera"));
        // Index 1 takes the second UI_Camera dump, which is taken after closing the popup and
        // clicking the reachable Reward_2.
        string opened = Run.After(output, "show UI_Camera", 1);
        Assert.DoesNotContain("LackStarsPopup", opened);
        // Claiming Reward_2 hides its button at once, so no reopen is needed to see the claim.
        Assert.DoesNotContain("Reward_2", opened);
        Assert.Contains("txt_EA \"x1\"", opened);
    }

    [Fact]
    public void PanelBelowTheFirstGoalOnlyShowsLackOfStars()
    {
        Run run = new Run().WithPrefs("ChallengeTutorial=True").WithPlayer(Run.Stars(0, 5, 3));
        string output = run.Start("open ChapterReward;click Reward_1;show UI_Camera");
        // Five levels at three stars give 15, which is below every goal, so no button becomes
        // claimable.
        Assert.Contains("TotalStar \"15/54\"", output);
        Assert.DoesNotContain("Getable", output);
        Assert.Contains("LackStarsPopup(Clone)", Run.After(output, "show UI_Camera"));
    }

    [Fact]
    public void RewardPopupGrantsTheDoubledRewardOnceAndItLasts()
    {
        Run run = new Run().WithPrefs("ChallengeTutorial=True").WithPlayer(Run.Stars(0, 18, 3));
        string output = run.Start("open ChapterReward;click Reward_3;show ChapterRewardPopup(Clone);click ADButton;show ChapterReward_Gem;click Confirm;show UI_Camera");
        string popup = Run.After(output, "show ChapterRewardPopup(Clone)");
        Assert.Contains("Title \"Chapter Reward\"", popup);
        // Eighteen levels at three stars give the full 54 of 54.
        Assert.Contains("Star \"54/54\"", popup);
        Assert.Contains("txt_EA \"x15\"", popup);
        Assert.Contains("[audio SFX] plays Sound_60", output);
        // The ad button doubles the popup's x15 to x30.
        Assert.Contains("txt_EA \"x30\"", Run.After(output, "show ChapterReward_Gem"));
        Assert.Contains("[analytics stand-in] ChapterReward 1=3", Run.After(output, "click Confirm"));
        Assert.DoesNotContain("ChapterRewardPopup", Run.After(output, "show UI_Camera"));
        // The doubled amount is what gets saved as cash, and it is stored under the key for the
        // third goal (index 2).
        Assert.Contains("cash=30", run.Player);
        Assert.Contains("reward.0_1_2=30", run.Player);

        // A second Start on the same Run reloads the saved data. The claimed goal is gone, and
        // cash stays at 30, so reopening grants nothing more.
        string again = run.Start("open ChapterReward;show ChapterReward(Clone)");
        Assert.DoesNotContain("Reward_3", Run.After(again, "show ChapterReward(Clone)"));
        Assert.Contains("cash=30", run.Player);
    }

    [Fact]
    public void PanelAfterALevelCountsUpAndOpensTheGoalCrossed()
    {
        // These values are set directly on static state before the panel opens, and the three Star
        // objects stand for the stars just earned in the level.
        InProcess.Run("scene GameScene");
        Global.selectedChapter = 1;
        Global.LevelType = 0;
        Data.pData = new Data();
        for (int level = 0; level < 12; level++)
            Data.pData.levelStars["0_0_" + level] = 3;
        GameEngine.nStars.AddRange(Enumerable.Range(0, 3).Select(i => new GameObject("Star")));

        string output = InProcess.Run("open ChapterReward;show UI_Camera;wait 2.35;show TotalStar;show Progress;wait 1.05;show ChapterReward(Clone)");
        string start = Run.After(output, "show UI_Camera");
        // The panel starts from 36 minus the three new stars (33) and counts up to 36 during the
        // waits.
        Assert.Contains("TotalStar \"33/54\"", start);
        Assert.Contains("ChapterRewardPopup(Clone)", start);
        // Exactly one loaded object carries a ChapterRewardPopup, and its Type is the goal crossed
        // during the count-up.
        Assert.Equal(1, GameEngine.loadedObjects.Select(g => g.GetComponent<ChapterRewardPopup>()).Single(p => p != null).Type);
        Assert.Contains("TotalStar \"36/54\"", Run.After(output, "show TotalStar"));
        // 33 / 54 = 0.611 is the starting fill, and 36 / 54 = 0.667 is the fill after the
        // count-up.
        Assert.Contains("fill=0.611", output);
        Assert.Contains("Progress sprite=Progress fill=0.667", Run.After(output, "show ChapterReward(Clone)"));
        InProcess.Run("click Confirm");
        // Confirming the popup leaves only the panel loaded.
        Assert.Equal("ChapterReward(Clone)", Assert.Single(GameEngine.loadedObjects).name);
    }
}
