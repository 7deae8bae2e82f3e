using UnityEngine;

public static class RemoteAction
{
    public static void hitDamage(float damage, GameObject target, GameObject attacker)
    {
        HealthNetworked health = target.GetComponent<HealthNetworked>();
        if (health != null)
        {
            health.takeDamage(damage);
        }
    }
}
