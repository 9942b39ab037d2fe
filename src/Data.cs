using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The player's data: gems, items, star ratings of levels, claimed chapter rewards and daily
/// reward claims. Assets.Scripts.Player_IO saves and loads it.</summary>
public class Data
{
    public static Data pData = new Data();
    public static bool bViewChallengeTutorial;
    public static int nDailyRewardNum;

    public int cash;
    /// <summary>Item 0 is the solution item.</summary>
    public int[] items = new int[1];
    /// <summary>Claimed chapter rewards: "LevelType_chapter_index" -> amount.</summary>
    public Dictionary<string, int> playData = new Dictionary<string, int>();
    /// <summary>Stars of each level: "LevelType_chapterIndex_level" -> 0 to 3.</summary>
    public Dictionary<string, int> levelStars = new Dictionary<string, int>();
    public Dictionary<int, int> rewardCounts = new Dictionary<int, int>();
    /// <summary>The day of the last daily reward claim, yyyy-MM-dd.</summary>
    public string lastRewardDay = "";

    public void AddCash(int amount)
    {
        cash += amount;
    }

    public void AddItem(int id, int count)
    {
        if (id >= items.Length)
            Array.Resize(ref items, id + 1);
        items[id] += count;
    }

    /// <summary>Counts a claim of daily reward event n, made today.</summary>
    public void addRewardCount(int n)
    {
        rewardCounts[n] = getCurrentRewardCount(n) + 1;
        lastRewardDay = DateTime.Today.ToString("yyyy-MM-dd");
    }

    public int getCurrentRewardCount(int n)
    {
        return rewardCounts.TryGetValue(n, out int count) ? count : 0;
    }

    int LevelStars(int chapterIndex, int type, int level)
    {
        return levelStars.TryGetValue(type + "_" + chapterIndex + "_" + level, out int stars) ? stars : 0;
    }

    /// <summary>Stars of all the levels of a chapter (0-based).</summary>
    public int GetChapterRating(int chapterIndex, int type)
    {
        return Enumerable.Range(0, Global.chapterLevelCount[chapterIndex][0]).Sum(level => LevelStars(chapterIndex, type, level));
    }

    /// <summary>Every level of the chapter (1-based) has at least one star.</summary>
    public bool isChapterAllClear(int chapter, int type)
    {
        return Enumerable.Range(0, Global.chapterLevelCount[chapter - 1][0]).All(level => LevelStars(chapter - 1, type, level) > 0);
    }

    public bool PurchasedGame()
    {
        return Services.Store.IsPurchased("FullGame");
    }
}
