/*
 * Destroys its own game object on start when Data.pData reports the game as purchased; otherwise
 * the banner stays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BannerAD : MonoBehaviour
{
    public static bool bCreated;

    private void Start()
    {
        BannerCheck();
    }

    public void BannerCheck()
    {
        if (Data.pData.PurchasedGame())
        {
            Destroy(transform.gameObject);
        }
    }
}
