using UnityEngine;

public static class LocalNetSync
{
    public static void hitDamage(float damage, GameObject target, GameObject owner)
    {
        RemoteAction.hitDamage(damage, target, owner);
    }
}
