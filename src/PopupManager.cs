using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Opens popups from Prefabs/Popups/ under "UI_Camera" and keeps them on the popup stack of
/// the scene: GameEngine.loadedObjects in GameScene, Global.loadedObjects elsewhere.</summary>
public class PopupManager : MonoBehaviour
{
    public static List<GameObject> Stack()
    {
        return SceneManager.GetActiveScene().name == "GameScene" ? GameEngine.loadedObjects : Global.loadedObjects;
    }

    public GameObject Open(string prefab)
    {
        int below = Stack().Count;
        GameObject popup = (GameObject)Instantiate(Resources.Load("Prefabs/Popups/" + prefab));
        popup.transform.SetParent(GameObject.Find("UI_Camera").transform);
        popup.transform.localPosition = new Vector3(0, 0, 0);
        popup.transform.localScale = new Vector3(1, 1, 1);
        Stack().Insert(below, popup);
        return popup;
    }

    /// <summary>Shows the new chapter 5 on the main screen: it is selected and its item unlocked.</summary>
    public void UpdateChapter()
    {
        Global.selectedChapter = 5;
        foreach (Transform item in GameObject.Find("MainScene").GetComponent<MainScene>().chapterScroll.transform)
        {
            ChapterInformation chapter = item.GetComponent<ChapterInformation>();
            if (chapter != null && chapter.ChapterNum == Global.selectedChapter && !chapter.isChallenge)
            {
                chapter.isLock = false;
                chapter.transform.FindChild("Lock").gameObject.SetActive(false);
            }
        }
    }

    public void UpdateSoonPopup()
    {
        Open("UpdateSoonPopup");
    }

    public void ChapterRewardPopup(int type)
    {
        Open("ChapterRewardPopup").GetComponent<ChapterRewardPopup>().Type = type;
    }

    public void LackStars()
    {
        Open("LackStarsPopup");
    }

    public void DisconnectNetwork()
    {
        Open("DisconnectNetworkPopup");
    }

    /// <summary>Closes the popup that holds the button.</summary>
    public void ExitButton(Transform button)
    {
        Transform popup = button;
        while (popup.parent != null && popup.parent.name != "UI_Camera")
            popup = popup.parent;
        Stack().Remove(popup.gameObject);
        Destroy(popup.gameObject);
    }
}
