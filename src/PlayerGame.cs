using UnityEngine;
using UnityEngine.Networking;

public class PlayerGame : NetworkBehaviour
{
    [SerializeField]
    private LayerMask damageMask;

    public LayerMask getDamageMask()
    {
        return damageMask;
    }
}
