/*
 * Handles a click on a chapter entry: chapter 5 outside challenge mode opens the chapter popup
 * once chapter 4 is all clear, otherwise the soon popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterInformation : MonoBehaviour {

	public bool isChallenge;
	public bool isLock;

	public int ChapterNum;
	public int ChapterTreshold = 0;

    void OnClick()
    {
        // Any other chapter, or chapter 5 in challenge mode, does nothing on click.
        if ((ChapterNum == 5) && !isChallenge)
        {
            if (Data.pData.isChapterAllClear(4, 0))
            {
                Global.mainState = 1;
                GameObject.Find("PopupManager").GetComponent<PopupManager>().UpdateChapter();
            }
            else
            {
                GameObject.Find("PopupManager").GetComponent<PopupManager>().UpdateSoonPopup();
            }
        }
    }
}
