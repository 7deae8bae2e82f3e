using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

// The start: plays Unity's part. It builds a host-mode scene from the game's scripts, sets their serialized
// fields as a scene file would, and runs frames.
public static class ExampleScene
{
    /// <summary>
    /// With 60 steps per second, run(60) advances one second of simulated time.
    /// </summary>
    public const float frameTime = 1.0f / 60.0f;

    public static GameObject host;
    public static GameObject client;
    public static GameObject bulletPrefab;

    // The host player (server and local player) faces the second player, a player on the server that is not local.
    public static void build()
    {
        StandInHost.reset();
        bulletPrefab = StandInHost.prefab();
        bulletPrefab.AddComponent<BulletBase>();
        // Each player's mask holds only the other's layer: the host is on layer 8 and damages 1 <<
        // 9 (512), and the client is on layer 9 and damages 1 << 8 (256). So shots from either
        // player can hit only the opponent.
        host = player(new Vector2(-5, 0), 0, 8, 1 << 9, true);
        client = player(new Vector2(5, 0), 180, 9, 1 << 8, false);
    }

    public static GameObject player(Vector2 position, float angle, int layer, int damageMask, bool isLocalPlayer)
    {
        GameObject gun = new GameObject();
        FireArm fireArm = gun.AddComponent<FireArm>();
        set(fireArm, "RB", gun.AddComponent<Rigidbody2D>());
        set(fireArm, "collider", gun.AddComponent<CircleCollider2D>());
        set(fireArm, "movement", gun.AddComponent<MovementNetworked>());
        set(fireArm, "bulletPrefab", bulletPrefab);
        set(fireArm, "bulletDamage", 25.0f);
        GameObject muzzle = new GameObject();
        muzzle.transform.SetParent(gun.transform);
        // The muzzle sits one unit ahead of the gun along its local x axis.
        muzzle.transform.localPosition = new Vector3(1, 0, 0);
        set(fireArm, "muzzlePoint", muzzle.transform);

        GameObject p = new GameObject { layer = layer };
        NetworkIdentity identity = p.AddComponent<NetworkIdentity>();
        // Both players exist on the server, but only the host is the local player and has
        // authority.
        identity.isServer = true;
        identity.isLocalPlayer = isLocalPlayer;
        identity.hasAuthority = isLocalPlayer;
        PlayerGame playerGame = p.AddComponent<PlayerGame>();
        set(playerGame, "damageMask", (LayerMask)damageMask);
        p.AddComponent<HealthNetworked>();
        p.AddComponent<CircleCollider2D>().radius = 2;
        InventoryEquipmentNetSync inventory = p.AddComponent<InventoryEquipmentNetSync>();
        set(inventory, "activeSlot", gun);
        set(inventory, "activeBullet", bulletPrefab);
        // before SnapShotNetSync, so that a shot that arrived is read before the broadcast overwrites it
        WeaponHandlingNetSync weapons = p.AddComponent<WeaponHandlingNetSync>();
        set(weapons, "damageMask", (LayerMask)damageMask);
        set(weapons, "keyAttack1", KeyCode.Mouse0);
        p.AddComponent<SnapShotNetSync>();
        p.AddComponent<ServerTimeNetSync>();

        GameObject weaponBone = new GameObject();
        weaponBone.transform.SetParent(p.transform);
        weaponBone.transform.localPosition = new Vector3(1.5f, 0, 0);
        fireArm.equip(playerGame, weaponBone.transform);
        p.transform.position = position;
        p.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        return p;
    }

    public static FireArm gunOf(GameObject player)
    {
        return player.GetComponent<InventoryEquipmentNetSync>().getActiveSlot().GetComponent<FireArm>();
    }

    // A command from the second player's client, as the network would deliver it: a shot from its gun, or none.
    public static void sendClientCommand(bool shoot, int seed)
    {
        FireArm gun = gunOf(client);
        // Only slots 7, 4, 10–12 and 6 are filled; every other slot keeps its default of false, 0
        // or null.
        bool[] b = new bool[12];
        int[] i = new int[10];
        float[] f = new float[14];
        GameObject[] go = new GameObject[7];
        b[7] = shoot;
        i[4] = seed;
        // Position and angle are read from the gun as it is now, so the shot starts wherever run()
        // has left it.
        f[10] = gun.getMuzzlePosition().x;
        f[11] = gun.getMuzzlePosition().y;
        f[12] = gun.getAngle();
        go[6] = gun.gameObject;
        client.GetComponent<SnapShotNetSync>().Cmd_SendSnapShot(b, i, f, go);
    }

    public static void run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            StandInHost.frame(frameTime);
        }
    }

    public static void set(object target, string field, object value)
    {
        find(target, field).SetValue(target, value);
    }

    public static object get(object target, string field)
    {
        return find(target, field).GetValue(target);
    }

    private static FieldInfo find(object target, string field)
    {
        // GetField does not return private fields declared on base types, so the loop walks up the
        // hierarchy. An unknown name runs past object, and then calling GetField on the null type
        // throws.
        for (Type t = target.GetType(); ; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                return f;
            }
        }
    }
}
