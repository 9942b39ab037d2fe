/*
 * Runs a two-step tutorial over the main scene's challenge button. Start localises both labels,
 * disables every main-scene button and both scroll views, then shows step 0. Next moves to step 1,
 * and a second Next calls Close. Close restores the controls, records that the tutorial was seen
 * and removes the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeTutorial : MonoBehaviour
{
    private MainScene main;
    public int step;
    public GameObject Tuto_1;
    public UILabel txt_Tuto_1;
    public GameObject Tuto_2;
    public UILabel txt_Tuto_2;

    private void Start()
    {
        main = GameObject.Find("MainScene").GetComponent<MainScene>();

        // Fonts is indexed by Language minus one, so languages count from 1 here.
        txt_Tuto_1.bitmapFont = Global.Fonts[Global.Language - 1];
        txt_Tuto_2.bitmapFont = Global.Fonts[Global.Language - 1];
        txt_Tuto_1.text = Global.Strings[16][25];
        txt_Tuto_2.text = Global.Strings[16][26];

        for (int i = 0; i < main.Allbuttons.Length; i++)
        {
            main.Allbuttons[i].enabled = false;
        }
        main.challengerScroll.GetComponent<UIScrollView>().enabled = false;
        main.chapterScroll.GetComponent<UIScrollView>().enabled = false;

        Tutorial();
    }

    public void Tutorial()
    {
        switch (step)
        {
            case 0:
                Tuto_1.SetActive(true);
                main.btn_Challenge.enabled = true;
                main.btn_Challenge.defaultColor = new Color(1f, 1f, 1f, 1f);
                main.btn_Adventure.defaultColor = new Color(1f, 1f, 1f, 0.5f);
                main.btn_Mapeditor.defaultColor = new Color(1f, 1f, 1f, 0.5f);
                main.txt_Adventure.color = new Color(1f, 1f, 1f, 0.5f);
                main.txt_Challenge.color = new Color(0f, 0f, 0f, 1f);
                main.txt_Mapeditor.color = new Color(1f, 1f, 1f, 0.5f);

                // Sorting order 12 lifts the challenge button's panel above panels with a lower
                // order; step 1 resets it to 0.
                main.btn_Challenge.transform.parent.GetComponent<UIPanel>().sortingOrder = 12;
                break;
            case 1:
                Tuto_1.SetActive(false);
                Tuto_2.SetActive(true);
                main.btn_Challenge.transform.parent.GetComponent<UIPanel>().sortingOrder = 0;
                break;
        }
    }

    public void Next()
    {
        if (step == 0)
        {
            step += 1;
            Tutorial();
        }
        else
            Close();
    }

    public void Close()
    {
        Data.bViewChallengeTutorial = true;
        // Stored as the bool's string form, so the saved value is "True".
        PlayerPrefs.SetString("ChallengeTutorial", Data.bViewChallengeTutorial.ToString());
        for (int i = 0; i < main.Allbuttons.Length; i++)
        {
            main.Allbuttons[i].enabled = true;
        }
        main.challengerScroll.GetComponent<UIScrollView>().enabled = true;
        main.chapterScroll.GetComponent<UIScrollView>().enabled = true;

        // Expects this tutorial to be the last entry in Global.loadedObjects, and pops that entry
        // before destroying itself.
        Global.loadedObjects.RemoveAt(Global.loadedObjects.Count - 1);
        Destroy(gameObject);
    }
}
