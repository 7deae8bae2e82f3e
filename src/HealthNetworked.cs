using UnityEngine;
using UnityEngine.Networking;

public class HealthNetworked : NetworkBehaviour
{
    [SerializeField]
    private float health = 100.0f;

    public void takeDamage(float damage)
    {
        health -= damage;
    }

    public float getHealth()
    {
        return health;
    }
}
