/*
 * Runs the credits scene. When music is on, it restarts the first audio resource as background
 * music, then fills the credit labels. The cloud layer drifts left in a loop while the credits
 * scroll up until their end marker reaches y 0. Escape or the close button fades out the screen
 * and the music, then loads Global.nPreviousScene after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditManager : MonoBehaviour
{
    public GameObject closeButton;
    public Transform Cloud;
    public GameObject scroll;
    public Transform end;
    public UILabel[] Credits;
    public bool bBackPressed;

    private void Start()
    {
        if (Global.isBGM == true)
        {
            PrologueSound.BGM.clip = SoundManager.audioResource[0];
            PrologueSound.BGM.enabled = false;
            PrologueSound.BGM.volume = 1;
            PrologueSound.BGM.enabled = true;
            PrologueSound.BGM.Play();
        }

        for (int i = 0; i < Credits.Length; i++)
        {
            Credits[i].bitmapFont = Global.Fonts[Global.Language - 1];
            // Credit labels take table 9 entries from index 1 on, so label 0 shows entry 1.
            Credits[i].text = Global.Strings[9][i + 1];
        }
    }

    private void Update()
    {
        Backbutton();

        Cloud.transform.Translate(-0.5f * Time.deltaTime, 0, 0);
        // Wraps the cloud back to x 0 once it has moved 41.6 units left; at 0.5 units a second,
        // that takes about 83 seconds.
        if (Cloud.transform.localPosition.x <= -41.6f)
            Cloud.transform.localPosition = new Vector3(0, -6.95f, -2);

        Scrolling();
    }

    public void Exit(GameObject pressed)
    {
        pressed.GetComponent<UIButton>().enabled = false;
        TweenAlpha.Begin(GameObject.Find("FadeBlack"), 0.5f, 1f);
        TweenVolume.Begin(PrologueSound.BGM.gameObject, 0.4f, 0f);
        StartCoroutine(CreditClose());
    }

    IEnumerator CreditClose()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(Global.nPreviousScene);
    }

    public void Backbutton()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // bBackPressed makes a held key trigger Exit only once; releasing the key clears the
            // flag.
            if (bBackPressed == false)
            {
                bBackPressed = true;
                Exit(closeButton);
            }
        }
        else
        {
            bBackPressed = false;
        }
    }

    private void Scrolling()
    {
        if (end.transform.localPosition.y >= 0)
        {
            scroll.transform.Translate(0, 0, 0);
            end.transform.Translate(0, 0, 0);
        }
        else
        {
            scroll.transform.Translate(0, Time.deltaTime * 1.2f, 0);
            end.transform.Translate(0, Time.deltaTime * 1.2f, 0); ;
        }
    }
}
