/*
 * Handles clicks on placed map objects and on ink strokes. In map-editor edit mode it erases,
 * links or inspects the clicked object through MapEditor. In other modes, while stroke erasing is
 * on, it spawns a colored erase effect, plays a sound and removes the stroke through GameEngine.
 * Both paths depend on the GameObject name having the form "Kind_Number", split on '_'. In the
 * editor the number is read as an object type; during play, the kind and number are passed to
 * RemoveStroke.
 */
using UnityEngine;
using System;

public class Destroy : MonoBehaviour {

    /// <summary>
    /// Prefab cloned at the click point on each ink erase. It must have a ParticleSystem and a
    /// child named Ring_Effect_2 with a SpriteRenderer, or the color assignments below throw.
    /// </summary>
    public GameObject eraseEffect;
    public AudioClip eraseSound;

    /// <summary>
    /// Holds only the most recently spawned erase effect; each erase overwrites it.
    /// </summary>
    GameObject effect;

    AudioSource audiosource;

    /// <summary>
    /// Takes the AudioSource from the object named GameEngine during gameplay and from the one
    /// named GameObject in every other mode. If that object is absent, Find returns null and
    /// GetComponent throws.
    /// </summary>
    void Start () {
        if(Global.nMode == Global.Mode.Gameplay)
        {
            audiosource = GameObject.Find("GameEngine").GetComponent<AudioSource>();
        }
        else
        {
            audiosource = GameObject.Find("GameObject").GetComponent<AudioSource>();
        }
    }

    void OnMouseDown()
    {
        // For a name like "BlackInk(Clone)_3", name[0] is "BlackInk(Clone)" and name[1] is "3". A
        // name without '_' makes name[1] throw IndexOutOfRangeException, and a non-numeric second
        // part makes int.Parse throw FormatException.
        string[] name = gameObject.name.Split('_');
        if(Global.nMode == Global.Mode.MapEditor_Edit)
        {
            // Erase mode takes precedence over whichever tool button is selected.
            if (MapEditor.bErase)
            {
                // MapEditor is told the position and type before Destroy, and Unity defers the
                // actual destruction to the end of the frame.
                MapEditor.ObjectDestroyed(gameObject.transform.position, int.Parse(name[1]));
                Destroy(gameObject);
            }
            else if (Global.btnSelected == (int)Global.MapObjectType.LINK_WARPS)
            {
                MapEditor.InitiateLink(gameObject.transform.position, int.Parse(name[1]));
            }
            else if (Global.btnSelected == -2)
            {
                // A selection of -2 finishes a warp link begun by the LINK_WARPS branch above,
                // passing this object's position and type.
                GameObject.Find("EditorEngine").GetComponent<MapEditor>().EndWarpLink(gameObject.transform.position, int.Parse(name[1]));
            }
            else if (Global.btnSelected == -1)
            {
                // With -1 selected, clicking a Warp or Warp_End shows that object's links and
                // activates linkWarp; clicking any other type hides both.
                int nType = int.Parse(name[1]);

                if (int.Parse(name[1]) == (int)Global.ESO.Warp || int.Parse(name[1]) == (int)Global.ESO.Warp_End)
                {
                    Debug.Log("object selected : " + nType);
                    GameObject.Find("EditorEngine").GetComponent<MapEditor>().linkWarp.gameObject.SetActive(true);
                    GameObject.Find("EditorEngine").GetComponent<MapEditor>().ShowWarpLinks_Type(gameObject.transform.position, nType);
                }
                else
                {
                    GameObject.Find("EditorEngine").GetComponent<MapEditor>().HideWarpLinks();
                    GameObject.Find("EditorEngine").GetComponent<MapEditor>().linkWarp.gameObject.SetActive(false);
                }

            }
            else
            {
                // Any other tool selection clears the warp-link display and deactivates linkWarp.
                GameObject.Find("EditorEngine").GetComponent<MapEditor>().HideWarpLinks();
                GameObject.Find("EditorEngine").GetComponent<MapEditor>().linkWarp.gameObject.SetActive(false);
            }
        }
        else
        {
            // Outside edit mode, clicks do nothing unless stroke erasing is on.
            if(GameEngine.bStrokeErase)
            {
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // Clicks at or below world y -20.5 are ignored entirely, so no effect, sound or
                // removal happens there.
                if(mousePos.y > -20.5f)
                {
                    // The cases differ only in particle and ring colors. A kind not listed here
                    // gets no effect or sound, but is still removed after the switch.
                    switch (name[0])
                    {
                        case "BlackInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                effect.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                // Only black ink can advance the tutorial, and only when the
                                // tutorial panel clone exists, the tutorial is active and its
                                // phase is EraseInk.
                                if (GameObject.Find("Tutorial_1-2(Clone)") != null)
                                {
                                    if (GameEngine.bTutorial == true && TutorialPanel.TutorialPhase == (int)EInGameTutorial.EraseInk)
                                    {
                                        GameObject.Find("Tutorial_1-2(Clone)").GetComponent<TutorialPanel>().NextTutorial();
                                    }
                                }
                                break;
                            }
                        case "BlueInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                effect.GetComponent<ParticleSystem>().startColor = new Color(0, 1, 1, 1);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(0, 0.5f, 1f);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                break;
                            }
                        case "RedInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                effect.GetComponent<ParticleSystem>().startColor = new Color(1, 0, 0);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(1, 0, 0);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                break;
                            }
                        case "YellowInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                effect.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 0);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(1, 1, 0);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                break;
                            }
                        case "GreenInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                effect.GetComponent<ParticleSystem>().startColor = new Color(0, 1, 0);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(0, 1, 0);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                break;
                            }
                        case "OrangeInk(Clone)":
                            {
                                effect = (GameObject)Instantiate(eraseEffect, new Vector3(mousePos.x, mousePos.y, -10), Quaternion.identity);
                                // Here, as in the blue case, the particle start color and the ring
                                // color differ.
                                effect.GetComponent<ParticleSystem>().startColor = new Color(1f, 0.68f, 0.22f);
                                effect.transform.FindChild("Ring_Effect_2").GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0f);
                                if (Global.isSFX)
                                {
                                    Global.SFX.PlayOneShot(SoundManager.audioResource[(int)SOUND.SFX_ERASE]);
                                }
                                break;
                            }
                    }

                    // Runs after the switch for every kind, passing the clone-suffixed kind and
                    // the parsed number.
                    GameEngine.RemoveStroke(name[0], int.Parse(name[1]));
                }
            }
        }
    }

}
