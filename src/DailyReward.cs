/*
 * Daily reward popup that picks one of four rewards at random: 10, 15 or 20 gems, or 1 of item 0.
 * After reward video 3, AfterADView hides the ad button and redraws the amount with ADBonus.
 * GetDailyReward advances the daily reward count, grants the amount times ADBonus and saves. It
 * then either swaps itself for the daily check popup or simply closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DailyReward : MonoBehaviour
{
    public UILabel GemEA;
    public UILabel SolutionEA;
    public GameObject Gem;
    public GameObject Solution;

    public UILabel Title;
    public UILabel Description;
    public UILabel AD_Description;
    public GameObject btn_Confirm;
    public GameObject btn_ADView;

    private int ran;
    /// <summary>
    /// Multiplier for every amount; nothing in this class changes it from 1.
    /// </summary>
    public int ADBonus = 1;

    private void Start()
    {
        Title.bitmapFont = Global.Fonts[Global.Language - 1];
        Description.bitmapFont = Global.Fonts[Global.Language - 1];
        AD_Description.bitmapFont = Global.Fonts[Global.Language - 1];

        Title.text = Global.Strings[0][89];
        Description.text = Global.Strings[0][90];
        AD_Description.text = Global.Strings[0][91];

        Reward();
    }

    public void Reward()
    {
        if (Global.isSFX == true)
            Global.SFX.PlayOneShot(SoundManager.audioResource[60]);

        // Integer Random.Range excludes the upper bound, so ran is 0 to 3 and each reward has a
        // one-in-four chance.
        ran = Random.Range(0, 4);

        switch (ran)
        {
            case 0:
                Gem.SetActive(true);
                // The shown amount is the base times ADBonus, matching what GetDailyReward grants;
                // at ADBonus 2 this reads x 20.
                GemEA.text = "x " + 10*ADBonus;
                break;
            case 1:
                Gem.SetActive(true);
                GemEA.text = "x " + 15*ADBonus;
                break;
            case 2:
                Gem.SetActive(true);
                GemEA.text = "x " + 20*ADBonus;
                break;
            case 3:
                Solution.SetActive(true);
                SolutionEA.text = "x " + 1*ADBonus;
                break;

        }
    }

    public void ShowAD()
    {
        Global.pTP_ADMOB.RewardVideoShow(3);
    }

    public void AfterADView()
    {
        btn_ADView.SetActive(false);
        btn_Confirm.transform.localPosition = new Vector3(0, btn_Confirm.transform.localPosition.y, btn_Confirm.transform.localPosition.z);
        switch (ran)
        {
            case 0:
                Gem.SetActive(true);
                GemEA.text = "x " + 10 * ADBonus;
                break;
            case 1:
                Gem.SetActive(true);
                GemEA.text = "x " + 15 * ADBonus;
                break;
            case 2:
                Gem.SetActive(true);
                GemEA.text = "x " + 20 * ADBonus;
                break;
            case 3:
                Solution.SetActive(true);
                SolutionEA.text = "x " + 1 * ADBonus;
                break;

        }
    }

    public void GetDailyReward()
    {
        // The count is raised before it is read below, so the check popup appears while the
        // updated count is at most 5.
        Data.pData.addRewardCount(Data.nDailyRewardNum);
        switch (ran)
        {
            case 0:
                Data.pData.AddCash(10*ADBonus);
                break;
            case 1:
                Data.pData.AddCash(15 * ADBonus);
                break;
            case 2:
                Data.pData.AddCash(20 * ADBonus);
                break;
            case 3:
                Data.pData.AddItem(0, 1*ADBonus);
                break;
        }
        if (Data.pData.getCurrentRewardCount(Data.nDailyRewardNum) <= 5)
        {
            // The check popup takes this popup's slot in the open-object list: the last entry is
            // removed and the new popup is added, so the list's top matches what is shown.
            GameObject checkPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Popups/DailyEventCheckPopup"));
            checkPopup.transform.SetParent(GameObject.Find("UI_Camera").transform);
            checkPopup.transform.localPosition = new Vector3(0, 0, 0);
            checkPopup.transform.localScale = new Vector3(1, 1, 1);
            if (SceneManager.GetActiveScene().name == "GameScene")
            {
                GameEngine.loadedObjects.RemoveAt(GameEngine.loadedObjects.Count - 1);
                GameEngine.loadedObjects.Add(checkPopup);
            }
            else
            {
                Global.loadedObjects.RemoveAt(Global.loadedObjects.Count - 1);
                Global.loadedObjects.Add(checkPopup);
            }
        }
        else if (SceneManager.GetActiveScene().name == "GameScene")
            GameEngine.loadedObjects.RemoveAt(GameEngine.loadedObjects.Count - 1);
        else
            Global.loadedObjects.RemoveAt(Global.loadedObjects.Count - 1);
        Assets.Scripts.Player_IO.Save();

        // In the main scene, claiming the reward hands over to the challenge tutorial via
        // MainScene.
        if (SceneManager.GetActiveScene().name == "Main")
            GameObject.Find("MainScene").GetComponent<MainScene>().StartChallengeTutorial();

        Destroy(gameObject);
    }
}
