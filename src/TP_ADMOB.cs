using System.Linq;
using UnityEngine;

/// <summary>Rewarded videos. The source names the popup that asked: 3 the daily reward, 4 the
/// chapter reward popup; after a finished video that popup's reward is doubled.</summary>
public class TP_ADMOB
{
    public void RewardVideoShow(int source)
    {
        Services.RewardedVideo.Show(finished =>
        {
            if (!finished)
                return;
            if (source == 3)
            {
                DailyReward popup = PopupManager.Stack().Select(g => g.GetComponent<DailyReward>()).Last(p => p != null);
                popup.ADBonus = 2;
                popup.AfterADView();
            }
            else if (source == 4)
            {
                ChapterRewardPopup popup = PopupManager.Stack().Select(g => g.GetComponent<ChapterRewardPopup>()).Last(p => p != null);
                popup.ADBonus = 2;
                popup.AfterADView();
            }
        });
    }
}
