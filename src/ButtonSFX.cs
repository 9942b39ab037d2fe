/*
 * On click, plays the assigned clip through Global.SFX, but only while this UIButton is enabled
 * and sound effects are on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonSFX : MonoBehaviour
{
    public AudioClip buttonSFX;

    public void OnClick()
    {
        if (GetComponent<UIButton>().enabled == true)
        {
            if (Global.isSFX == true)
                Global.SFX.PlayOneShot(buttonSFX);
        }
    }
}
