/*
 * Shows a chapter's star progress and its three reward buttons at star thresholds 18, 36 and 54.
 * In GameScene, the bar starts below the saved rating by the stars of the level just played, and a
 * reward popup opens if that level crossed a threshold. GetStar then counts the stars up, and
 * Update animates the bar to the new total. In other scenes it hides claimed rewards, gives
 * reached ones the claimable look, and wires each button to either PopupManager.ChapterRewardPopup
 * or the lack-of-stars popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterReward : MonoBehaviour
{
    private PopupManager popup;
    public UILabel TotalStar;
    public UILabel Goal_1;
    public UILabel Goal_2;
    public UILabel Goal_3;
    public UIButton Reward_1;
    public UIButton Reward_2;
    public UIButton Reward_3;
    public UISprite Progress;
    /// <summary>
    /// Reused for every "current/total" label, so each update clears it first.
    /// </summary>
    private StringBuilder sb = new StringBuilder();

    private int totalStar;
    private int currentStar;
    /// <summary>
    /// Stars of the last played level already added to the shown total; GetStar raises it up to
    /// GameEngine.nStars.Count.
    /// </summary>
    public int getStar;
    private float starGuage;
    private float startStar;
    private string RewardData_1;
    private string RewardData_2;
    private string RewardData_3;
    private int type;
    /// <summary>
    /// Elapsed seconds of the bar animation, used directly as the Lerp factor, so the fill reaches
    /// its target after one second.
    /// </summary>
    public float CalculateTime;
    private bool bCalculate;
    public int ADBonus = 1;

    private void OnEnable()
    {
        // Keys mark claimed rewards in playData, built as LevelType_chapter_index; for level type
        // 1 and chapter 3, the first key is "1_3_0".
        RewardData_1 = Global.LevelType + "_" + Global.selectedChapter + "_" + 0;
        RewardData_2 = Global.LevelType + "_" + Global.selectedChapter + "_" + 1;
        RewardData_3 = Global.LevelType + "_" + Global.selectedChapter + "_" + 2;

        TotalStar.bitmapFont = Global.Fonts[Global.Language - 1];
        Goal_1.bitmapFont = Global.Fonts[Global.Language - 1];
        Goal_2.bitmapFont = Global.Fonts[Global.Language - 1];
        Goal_3.bitmapFont = Global.Fonts[Global.Language - 1];

        // The maximum is three times the chapter's first chapterLevelCount entry; an entry of 12
        // gives 36.
        totalStar = Global.chapterLevelCount[Global.selectedChapter - 1][0] * 3;
        currentStar = Data.pData.GetChapterRating((Global.selectedChapter - 1), Global.LevelType);

        popup = GameObject.Find("PopupManager").GetComponent<PopupManager>();
        if (SceneManager.GetActiveScene().name == "GameScene")
        {
            Reward_1.gameObject.SetActive(false);
            Reward_2.gameObject.SetActive(false);
            Reward_3.gameObject.SetActive(false);
            // Rolls back the stars not yet counted: a saved rating of 20, with 3 stars earned and
            // getStar 0, starts the display at 17.
            currentStar -= GameEngine.nStars.Count - getStar;
            startStar = currentStar;
            sb.Remove(0, sb.Length);
            TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();
            Progress.fillAmount = (float)currentStar / (float)totalStar;
            // Compares the saved rating with the rolled-back start to find a threshold this level
            // crossed. The highest one wins, so going from 34 to 37 opens type 1. Type 2 needs a
            // saved rating of exactly 54.
            if (Data.pData.GetChapterRating((Global.selectedChapter - 1), Global.LevelType) == 54 && currentStar < 54)
            {
                // Removing the fade-in delay makes the panel appear without waiting while the
                // reward popup opens.
                GetComponent<TweenAlpha>().delay = 0;
                type = 2;
                popup.ChapterRewardPopup(type);
            }
            else if (Data.pData.GetChapterRating((Global.selectedChapter - 1), Global.LevelType) >= 36 && currentStar < 36)
            {
                GetComponent<TweenAlpha>().delay = 0;
                type = 1;
                popup.ChapterRewardPopup(type);
            }

            else if (Data.pData.GetChapterRating((Global.selectedChapter - 1), Global.LevelType) >= 18 && currentStar < 18)
            {
                GetComponent<TweenAlpha>().delay = 0;
                type = 0;
                popup.ChapterRewardPopup(type);
            }
            // Counting runs first and the bar animation follows it. The tweens below restart so
            // the panel replays its entrance each time it is enabled.
            StartCoroutine(GetStar());
            transform.FindChild("Pos").GetComponent<TweenPosition>().ResetToBeginning();
            transform.FindChild("Pos").GetComponent<TweenPosition>().enabled = true;
            GetComponent<TweenAlpha>().ResetToBeginning();
            GetComponent<TweenAlpha>().enabled = true;
        }
        else
        {
            sb.Remove(0, sb.Length);
            TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();
            Progress.fillAmount = (float)currentStar / (float)totalStar;
            // A key already in playData means the reward was claimed, so its button is hidden.
            if (Data.pData.playData.ContainsKey(RewardData_1))
                Reward_1.gameObject.SetActive(false);
            else
                Reward_1.gameObject.SetActive(true);

            if (Data.pData.playData.ContainsKey(RewardData_2))
                Reward_2.gameObject.SetActive(false);
            else
                Reward_2.gameObject.SetActive(true);

            if (Data.pData.playData.ContainsKey(RewardData_3))
                Reward_3.gameObject.SetActive(false);
            else
                Reward_3.gameObject.SetActive(true);

            // Reached thresholds get the claimable look, and their buttons open the matching
            // reward popup and hide themselves; unreached ones report lacking stars. With 40
            // stars, rewards 1 and 2 are claimable and reward 3 is not.
            if (currentStar == 54)
            {
                ActivateReward(Reward_1);
                ActivateReward(Reward_2);
                ActivateReward(Reward_3);
                EventDelegate.Add(Reward_1.onClick, delegate
                {
                    popup.ChapterRewardPopup(0);
                    Reward_1.gameObject.SetActive(false);
                });
                EventDelegate.Add(Reward_2.onClick, delegate
                {
                    popup.ChapterRewardPopup(1);
                    Reward_2.gameObject.SetActive(false);
                });
                EventDelegate.Add(Reward_3.onClick, delegate
                {
                    popup.ChapterRewardPopup(2);
                    Reward_3.gameObject.SetActive(false);
                });
            }

            else if (currentStar >= 36)
            {
                ActivateReward(Reward_1);
                ActivateReward(Reward_2);
                EventDelegate.Add(Reward_1.onClick, delegate
                {
                    popup.ChapterRewardPopup(0);
                    Reward_1.gameObject.SetActive(false);
                });
                EventDelegate.Add(Reward_2.onClick, delegate
                {
                    popup.ChapterRewardPopup(1);
                    Reward_2.gameObject.SetActive(false);
                });
                EventDelegate.Add(Reward_3.onClick, delegate
                {
                    LackStars();
                });
            }
            else if (currentStar >= 18)
            {
                ActivateReward(Reward_1);
                EventDelegate.Add(Reward_1.onClick, delegate
                {
                    popup.ChapterRewardPopup(0);
                    Reward_1.gameObject.SetActive(false);
                });
                EventDelegate.Add(Reward_2.onClick, delegate
                {
                    LackStars();
                });
                EventDelegate.Add(Reward_3.onClick, delegate
                {
                    LackStars();
                });
            }
            else if (currentStar < 18)
            {
                EventDelegate.Add(Reward_1.onClick, delegate
                {
                    LackStars();
                });
                EventDelegate.Add(Reward_2.onClick, delegate
                {
                    LackStars();
                });
                EventDelegate.Add(Reward_3.onClick, delegate
                {
                    LackStars();
                });
            }
        }
    }

    private void Update()
    {
        if (bCalculate == true)
        {
            CalculateTime += Time.deltaTime / 1f; //We want to interpolate this for 1f amount of time.
            starGuage = Mathf.Lerp(startStar, currentStar, CalculateTime); //We pass in our current time variable.
            Progress.fillAmount = starGuage / totalStar;
            // Mathf.Lerp clamps its factor at one, so the gauge ends exactly at currentStar and
            // the animation stops.
            if (starGuage == currentStar)
                bCalculate = false;
        }
    }

    public IEnumerator GetStar()
    {
        // Waits two seconds, then adds one star every 0.1 seconds until getStar matches the
        // level's star count, updating the label each step; going from 0 to 3 takes 0.3 seconds
        // more.
        yield return new WaitForSeconds(2f);
        while (getStar < GameEngine.nStars.Count)
        {
            yield return new WaitForSeconds(0.1f);
            getStar++;
            currentStar++;
            sb.Remove(0, sb.Length);
            TotalStar.text = sb.AppendFormat("{0}/{1}", currentStar, totalStar).ToString();
        }
        // The bar animation begins only after the label has finished counting.
        bCalculate = true;
    }

    /// <summary>
    /// Sets every button state to the claimable sprite so hover or press doesn't revert it, then
    /// starts the scale tween.
    /// </summary>
    private void ActivateReward(UIButton reward)
    {
        reward.GetComponent<UISprite>().spriteName = "Btn_ChapReward_Getable";
        reward.normalSprite = "Btn_ChapReward_Getable";
        reward.hoverSprite = "Btn_ChapReward_Getable";
        reward.disabledSprite = "Btn_ChapReward_Getable";
        reward.pressedSprite = "Btn_ChapReward_Getable";
        reward.GetComponent<TweenScale>().enabled = true;
    }

    public void LackStars()
    {
        GameObject.Find("PopupManager").GetComponent<PopupManager>().LackStars();
    }
}
