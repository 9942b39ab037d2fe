using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts;

/// <summary>The main screen. At the first start it loads what every screen reads; then it opens the
/// daily reward when today's has not been claimed, or else the challenge tutorial until it is seen.</summary>
public class MainScene : MonoBehaviour
{
    public UIButton[] Allbuttons;
    public GameObject challengerScroll;
    public GameObject chapterScroll;
    public UIButton btn_Challenge;
    public UIButton btn_Adventure;
    public UIButton btn_Mapeditor;
    public UILabel txt_Adventure;
    public UILabel txt_Challenge;
    public UILabel txt_Mapeditor;

    private static bool bLoaded;

    void Start()
    {
        if (!bLoaded)
        {
            Load();
            bLoaded = true;
        }
        Global.loadedObjects.Clear();

        if (Data.pData.lastRewardDay != DateTime.Today.ToString("yyyy-MM-dd"))
            GameObject.Find("PopupManager").GetComponent<PopupManager>().Open("DailyReward");
        else
            StartChallengeTutorial();
    }

    /// <summary>String tables from Resources/Strings.txt (table, index, Korean, English a line, tab
    /// separated), fonts, sounds, the language, the player data and PlayerPrefs values.</summary>
    static void Load()
    {
        Global.Language = PlayerPrefs.GetInt("Language", Application.systemLanguage == SystemLanguage.Korean ? Language.Kr : Language.En);
        string[][] rows = Resources.Load<TextAsset>("Strings").text.Split('\n').Select(l => l.TrimEnd('\r').Split('\t')).Where(r => r.Length == 4).ToArray();
        Global.Strings = new string[rows.Max(r => int.Parse(r[0])) + 1][];
        foreach (var table in rows.GroupBy(r => int.Parse(r[0])))
        {
            Global.Strings[table.Key] = new string[table.Max(r => int.Parse(r[1])) + 1];
            foreach (string[] r in table)
                Global.Strings[table.Key][int.Parse(r[1])] = r[1 + Global.Language];
        }
        Global.Fonts = new UIFont[] { Resources.Load<UIFont>("Fonts/Korean"), Resources.Load<UIFont>("Fonts/English") };
        SoundManager.audioResource = Enumerable.Range(0, 61).Select(i => Resources.Load<AudioClip>("Sounds/Sound_" + i)).ToArray();

        GameObject sfx = new GameObject("SFX");
        DontDestroyOnLoad(sfx);
        Global.SFX = sfx.AddComponent<AudioSource>();
        GameObject bgm = new GameObject("BGM");
        DontDestroyOnLoad(bgm);
        PrologueSound.BGM = bgm.AddComponent<AudioSource>();
        PrologueSound.BGM.clip = SoundManager.audioResource[0];
        if (Global.isBGM)
            PrologueSound.BGM.Play();

        Data.pData = Player_IO.Load();
        Data.bViewChallengeTutorial = PlayerPrefs.GetString("ChallengeTutorial", "False") == "True";
        Global.sUserID = PlayerPrefs.GetString("UserID", "");
        Global.pTP_ADMOB = new TP_ADMOB();
    }

    public void StartChallengeTutorial()
    {
        if (!Data.bViewChallengeTutorial)
            GameObject.Find("PopupManager").GetComponent<PopupManager>().Open("ChallengeTutorial");
    }
}
