using UnityEngine;
using UnityEngine.Networking;

public class MovementNetworked : NetworkBehaviour
{
    public void stopSync()
    {
        enabled = false;
    }

    public void startSync()
    {
        enabled = true;
    }
}
