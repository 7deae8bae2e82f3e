using UnityEngine;
using UnityEngine.Networking;

public class InventoryEquipmentNetSync : NetworkBehaviour
{
    [SerializeField]
    private GameObject activeSlot;
    [SerializeField]
    private GameObject activeBullet;

    public GameObject getActiveSlot()
    {
        return activeSlot;
    }

    public GameObject getActiveBullet_localPlayer()
    {
        return activeBullet;
    }
}
