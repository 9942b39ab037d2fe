using UnityEngine;

public class RequestNetwork : MonoBehaviour
{
    /// <summary>Sets Global.bConnectNetwork from the device's reachability before it returns.</summary>
    public void CheckNetwork()
    {
        Global.bConnectNetwork = Application.internetReachability != NetworkReachability.NotReachable;
    }
}
