/*
 * Popup for one chapter reward, chosen by Type 0, 1 or 2. Start localises the labels, shows the
 * chapter's star count and fill, and displays the reward: 10 gems, 1 of item 0, or 15 gems. The ad
 * button requests reward video 4, and AfterADView redraws the amounts using ADBonus. The confirm
 * button calls GetReward, which grants the base amount times ADBonus, records the claim in
 * playData, logs it, saves and closes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterRewardPopup : MonoBehaviour
{
    public UILabel Title;
    public UILabel Descript;
    public UILabel Star;
    public UILabel AD_ButtonText;
    public UISprite Progress;
    public GameObject ChapterReward_Gem;
    public GameObject ChapterReward_Solution;
    public UIButton Confirm;
    public UIButton ADButton;
    private string RewardData_1;
    private string RewardData_2;
    private string RewardData_3;
    /// <summary>
    /// Must be set before Start, which reads it to pick the displayed reward; GetReward reads it to
    /// pick which of the three playData keys is written.
    /// </summary>
    public int Type;
    /// <summary>
    /// Multiplier applied to every reward amount; nothing in this class changes it from 1. At 2,
    /// the 10-gem reward becomes 20.
    /// </summary>
    public int ADBonus = 1;

    private void Start()
    {
        // Uses the same key format as ChapterReward, LevelType_chapter_index, so both agree on
        // which rewards are claimed.
        RewardData_1 = Global.LevelType + "_" + Global.selectedChapter + "_" + 0;
        RewardData_2 = Global.LevelType + "_" + Global.selectedChapter + "_" + 1;
        RewardData_3 = Global.LevelType + "_" + Global.selectedChapter + "_" + 2;

        Title.bitmapFont = Global.Fonts[Global.Language - 1];
        Descript.bitmapFont = Global.Fonts[Global.Language - 1];
        AD_ButtonText.bitmapFont = Global.Fonts[Global.Language - 1];
        Star.bitmapFont = Global.Fonts[Global.Language - 1];

        Title.text = Global.Strings[0][79];
        Descript.text = Global.Strings[0][36];
        AD_ButtonText.text = Global.Strings[0][91];

        // Shows the saved rating against three times the chapter's first chapterLevelCount entry,
        // for example 20/36.
        Star.text = Data.pData.GetChapterRating(Global.selectedChapter - 1, Global.LevelType) + "/" + Global.chapterLevelCount[Global.selectedChapter - 1][0] * 3;

        // The float casts keep the fill fractional: 20 of 36 gives about 0.56 rather than an
        // integer 0.
        Progress.fillAmount = (float)Data.pData.GetChapterRating(Global.selectedChapter - 1, Global.LevelType) / (float)(Global.chapterLevelCount[Global.selectedChapter - 1][0] * 3);

        if (Global.isSFX == true)
            Global.SFX.PlayOneShot(SoundManager.audioResource[60]);

        switch (Type)
        {
            case 0:
                ChapterReward_Gem.SetActive(true);
                ChapterReward_Solution.SetActive(false);
                ChapterReward_Gem.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 10;
                break;
            case 1:
                ChapterReward_Gem.SetActive(false);
                ChapterReward_Solution.SetActive(true);
                ChapterReward_Solution.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 1;
                break;
            case 2:
                ChapterReward_Gem.SetActive(true);
                ChapterReward_Solution.SetActive(false);
                ChapterReward_Gem.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 15;
                break;
        }

        EventDelegate.Add(ADButton.onClick, delegate
        {
            Global.pTP_ADMOB.RewardVideoShow(4);
        });

        EventDelegate.Add(Confirm.onClick, delegate
        {
            GetReward();
        });
    }

    public void GetReward()
    {
        switch (Type)
        {
            case 0:
                // Both level types grant the same amounts and differ only in the analytics event
                // name.
                if (Global.LevelType == 0)
                {
                    int gemBonus = 10 * ADBonus;
                    Data.pData.AddCash(gemBonus);
                    // Recording the granted amount under the reward key hides this reward's button
                    // the next time ChapterReward is enabled.
                    Data.pData.playData.Add(RewardData_1, gemBonus);
                    Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "1");
                }
                else if (Global.LevelType == 1)
                {
                    int gemBonus = 10 * ADBonus;
                    Data.pData.AddCash(gemBonus);
                    Data.pData.playData.Add(RewardData_1, gemBonus);
                    Global.FirebaseLog("Chall_ChapterReward", Global.selectedChapter.ToString(), "1");
                }
                break;
            case 1:
                if (Global.LevelType == 0)
                {
                    int itemBonus = 1 * ADBonus;
                    // Type 1 grants item 0, matching the solution panel that Start shows for this
                    // type.
                    Data.pData.AddItem(0, itemBonus);
                    Data.pData.playData.Add(RewardData_2, itemBonus);
                    Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "2");
                }
                else if (Global.LevelType == 1)
                {
                    int itemBonus = 1 * ADBonus;
                    Data.pData.AddItem(0, itemBonus);
                    Data.pData.playData.Add(RewardData_2, itemBonus);
                    Global.FirebaseLog("Chall_ChapterReward", Global.selectedChapter.ToString(), "2");
                }
                break;
            case 2:
                if (Global.LevelType == 0)
                {
                    int gemBonus = 15 * ADBonus;
                    Data.pData.AddCash(gemBonus);
                    Data.pData.playData.Add(RewardData_3, gemBonus);
                    Global.FirebaseLog("ChapterReward", Global.selectedChapter.ToString(), "3");
                }
                else if (Global.LevelType == 1)
                {
                    int gemBonus = 15 * ADBonus;
                    Data.pData.AddCash(gemBonus);
                    Data.pData.playData.Add(RewardData_3, gemBonus);
                    Global.FirebaseLog("Chall_ChapterReward", Global.selectedChapter.ToString(), "3");
                }
                break;
        }
        // Saves after granting so the currency and the claim key persist together before the popup
        // closes.
        Assets.Scripts.Player_IO.Save();
        Close();
    }

    /// <summary>
    /// Hides the ad button, centres Confirm horizontally and refreshes the amount label with the
    /// current ADBonus; it grants nothing itself.
    /// </summary>
    public void AfterADView()
    {
        ADButton.gameObject.SetActive(false);
        Confirm.transform.localPosition = new Vector3(0, Confirm.transform.localPosition.y, Confirm.transform.localPosition.z);
        switch (Type)
        {
            case 0:
                ChapterReward_Gem.SetActive(true);
                ChapterReward_Solution.SetActive(false);
                ChapterReward_Gem.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 10*ADBonus;
                break;
            case 1:
                ChapterReward_Gem.SetActive(false);
                ChapterReward_Solution.SetActive(true);
                ChapterReward_Solution.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 1*ADBonus;
                break;
            case 2:
                ChapterReward_Gem.SetActive(true);
                ChapterReward_Solution.SetActive(false);
                ChapterReward_Gem.transform.FindChild("txt_EA").GetComponent<UILabel>().text = "x" + 15*ADBonus;
                break;
        }
    }

    public void Close()
    {
        // Pops the last entry of the scene's open-object list, GameEngine's in GameScene and
        // Global's elsewhere, expecting this popup to be on top.
        if (SceneManager.GetActiveScene().name == "GameScene")
            GameEngine.loadedObjects.RemoveAt(GameEngine.loadedObjects.Count - 1);
        else
            Global.loadedObjects.RemoveAt(Global.loadedObjects.Count - 1);
        Destroy(gameObject);
    }
}
