/*
 * Sets the notice image's sprite once in Start, using the Korean sprite when the global language
 * is Korean.
 */
using UnityEngine;

public class UpdateNotice : MonoBehaviour {
    public UI2DSprite img;
    public Sprite spr_Kr;
    public Sprite spr_En;

    // Use this for initialization
    void Start () {
        if(Global.Language == Language.Kr)
        {
            img.sprite2D = spr_Kr;
        }
        else
        {
            // Any language other than Korean falls back to the English sprite.
            img.sprite2D = spr_En;
        }
	}
}
