/*
 * Rechecks the network every five seconds through RequestNetwork and counts consecutive failed
 * checks. At the start of a pass with two or more failures, it closes its own popup and shows the
 * disconnect popup. A successful check resets the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckNetwork : MonoBehaviour
{
    private PopupManager popupManager;
    private RequestNetwork checkNetwork;

    private int count = 0;

    private void Start()
    {
        popupManager = GameObject.Find("PopupManager").GetComponent<PopupManager>();
        checkNetwork = GameObject.Find("GameObject").GetComponent<RequestNetwork>();
        StartCoroutine("NetworkChecking");
    }

    private IEnumerator NetworkChecking()
    {
        // After two failed checks, this triggers on the next pass, five seconds later.
        if (count >= 2)
        {
            popupManager.ExitButton(transform.FindChild("btn_Close"));
            popupManager.DisconnectNetwork();
        }

        checkNetwork.CheckNetwork();

        if (!Global.bConnectNetwork)
            count++;
        else
            count = 0;

        yield return new WaitForSeconds(5f);
        yield return NetworkChecking();
    }
}
