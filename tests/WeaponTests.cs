using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static ExampleScene;
using UnityEngine.Networking;
using Xunit;

public class WeaponTests
{
    private static List<Transform> bullets()
    {
        return StandInHost.scene.Where(g => g.GetComponent<BulletBase>() != null || g.GetComponent<Bullet>() != null).Select(g => g.transform).ToList();
    }

    private static float health(GameObject player)
    {
        return player.GetComponent<HealthNetworked>().getHealth();
    }

    [Fact]
    public void attackKeyFiresTheActiveWeaponAndWritesTheShotIntoTheSnapShot()
    {
        build();
        FireArm gun = gunOf(host);
        set(gun, "bulletPrefab", null);
        SnapShotNetSync sync = host.GetComponent<SnapShotNetSync>();
        run(10);
        Input.setKey(KeyCode.Mouse0, true);
        run(1);

        Assert.Single(bullets());
        Assert.Equal(9, get(gun, "ammo"));
        Assert.True(sync.sendBuf_snapShot_b[7]);
        Assert.Equal(gun.getMuzzlePosition().x, sync.sendBuf_snapShot_f[10]);
        Assert.Equal(gun.getAngle(), sync.sendBuf_snapShot_f[12]);
        Assert.Equal(Time.realtimeSinceStartup, sync.sendBuf_snapShot_f[13]);
        Assert.Same(gun.gameObject, sync.sendBuf_snapShot_go[6]);
        run(30);
        Assert.Equal(75, health(client));
    }

    [Fact]
    public void noShotWithoutKeyAmmoCoolDownOrWeaponAndOnlyAnAutomaticFiresWhileHeld()
    {
        build();
        FireArm gun = gunOf(host);
        run(30);
        Assert.Empty(bullets());

        Input.setKey(KeyCode.Mouse0, true);
        run(30);
        Assert.Single(bullets());

        set(gun, "automatic", true);
        run(1);
        Assert.Equal(2, bullets().Count);
        run(1);
        Assert.Equal(2, bullets().Count);
        run(6);
        Assert.Equal(3, bullets().Count);

        set(gun, "ammo", 0);
        run(30);
        Assert.Equal(3, bullets().Count);

        gun.reload();
        set(host.GetComponent<InventoryEquipmentNetSync>(), "activeSlot", null);
        run(30);
        Assert.Equal(3, bullets().Count);
    }

    [Fact]
    public void shotFlagIsClearedOnceASnapShotAfterTheShotWasSent()
    {
        build();
        SnapShotNetSync sync = host.GetComponent<SnapShotNetSync>();
        run(10);
        Input.setKey(KeyCode.Mouse0, true);
        run(1);
        while (sync.getLastSendTime() <= sync.sendBuf_snapShot_f[13])
        {
            run(1);
            Assert.True(sync.sendBuf_snapShot_b[7]);
        }
        Assert.True(sync.receiveBuf_snapShot_b[7]);
        run(1);
        Assert.False(sync.sendBuf_snapShot_b[7]);
    }

    [Fact]
    public void shotFromAnotherPeerIsRelayedAndFiredFromTheSameSeedPositionAndAngle()
    {
        build();
        FireArm gun = gunOf(client);
        SnapShotNetSync sync = client.GetComponent<SnapShotNetSync>();
        run(10);
        sendClientCommand(true, 42);
        run(1);

        Assert.True(sync.sendBuf_snapShot_b[7]);
        Assert.Equal(42, sync.sendBuf_snapShot_i[4]);
        Assert.Equal(gun.getAngle(), sync.sendBuf_snapShot_f[12]);
        Assert.Same(gun.gameObject, sync.sendBuf_snapShot_go[6]);
        Transform replayed = bullets().Single();
        gun.attack1(gun.getMuzzlePosition(), gun.getAngle(), 42, 0, client);
        Transform own = bullets().Last();
        Assert.Equal(own.position.y, replayed.position.y);
        Assert.Equal(own.rotation.eulerAngles.z, replayed.rotation.eulerAngles.z);

        sendClientCommand(false, 42);
        run(30);
        Assert.True(health(host) < 100);
        Assert.False(sync.sendBuf_snapShot_b[7]);
    }

    [Fact]
    public void shotIsFiredOnceAndNotRelayedOnAPeerThatIsNotTheServer()
    {
        build();
        client.GetComponent<NetworkIdentity>().isServer = false;
        SnapShotNetSync sync = client.GetComponent<SnapShotNetSync>();
        sendClientCommand(true, 42);
        run(5);

        Assert.Single(bullets());
        Assert.False(sync.receiveBuf_snapShot_b[7]);
        Assert.False(sync.sendBuf_snapShot_b[7]);
    }

    [Fact]
    public void attack1SpawnsPelletsWithinTheSpreadTheSameForTheSameSeed()
    {
        build();
        FireArm gun = gunOf(host);
        set(gun, "pellet", 5);
        gun.attack1(new Vector2(1, 2), 90, 7, 0, host);
        gun.attack1(new Vector2(1, 2), 90, 7, 0, host);

        List<Transform> b = bullets();
        Assert.Equal(10, b.Count);
        Assert.NotEqual(b[0].rotation.eulerAngles.z, b[1].rotation.eulerAngles.z);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(2, b[i].position.y);
            Assert.InRange(b[i].rotation.eulerAngles.z, 80, 100);
            Assert.Equal(b[i].rotation.eulerAngles.z, b[i + 5].rotation.eulerAngles.z);
        }
    }

    [Fact]
    public void bulletDamagesWhatItHitsInItsMaskAndStopsAtTheHitPoint()
    {
        build();
        FireArm gun = gunOf(host);
        set(gun, "accuracy", 0.0f);
        gun.attack1(gun.getMuzzlePosition(), 0, 1, 1 << 9, host);
        run(60);
        Assert.Equal(75, health(client));
        Assert.Equal(3, bullets().Single().position.x, 3);
    }

    [Fact]
    public void bulletFliesThroughWhatIsOutsideItsMaskAndDoesNoDamageToAWall()
    {
        build();
        FireArm gun = gunOf(host);
        set(gun, "accuracy", 0.0f);
        GameObject wall = new GameObject { layer = 10 };
        wall.transform.position = new Vector3(10, 0, 0);
        wall.AddComponent<CircleCollider2D>();
        gun.attack1(gun.getMuzzlePosition(), 0, 1, 1 << 10, host);
        run(30);

        Assert.Equal(100, health(client));
        Assert.Equal(9.5f, bullets().Single().position.x, 3);
    }

    private static Gun gunOn(GameObject player)
    {
        GameObject prefab = StandInHost.prefab();
        prefab.AddComponent<Bullet>();
        GameObject g = new GameObject();
        Gun gun = g.AddComponent<Gun>();
        set(gun, "bulletPrefab", prefab);
        set(gun, "muzzlePoint", g.transform);
        set(gun, "RB", g.AddComponent<Rigidbody2D>());
        set(gun, "collider", g.AddComponent<CircleCollider2D>());
        set(gun, "movement", g.AddComponent<MovementNetworked>());
        gun.equip(player.GetComponent<PlayerGame>(), gunOf(player).transform.parent);
        return gun;
    }

    [Fact]
    public void gunShootsBulletsThatDamageWithTheUsersAuthority()
    {
        build();
        Gun gun = gunOn(host);
        run(1);
        Assert.Equal(ItemType.Gun, gun.getItemType());
        set(gun, "ammo", 1);
        gun.shoot(gun.getMuzzlePosition(), gun.transform.rotation, 3);
        gun.shoot(gun.getMuzzlePosition(), gun.transform.rotation, 3);
        run(30);
        Assert.Equal(0, health(client));
        Assert.Single(bullets());
        gun.reload();
        gun.shoot(gun.getMuzzlePosition(), gun.transform.rotation, 3);
        Assert.Equal(2, bullets().Count);
    }

    [Fact]
    public void bulletWithoutAuthorityStopsAtTheHitWithoutDamageAndTheSameSeedGivesTheSameSpread()
    {
        build();
        host.GetComponent<NetworkIdentity>().hasAuthority = false;
        Gun gun = gunOn(host);
        gun.shoot(gun.getMuzzlePosition(), gun.transform.rotation, 3);
        gun.shoot(gun.getMuzzlePosition(), gun.transform.rotation, 3);
        run(30);

        Assert.Equal(100, health(client));
        List<Transform> b = bullets();
        Assert.Equal(b[0].position.y, b[1].position.y);
        Vector2 fromTarget = b[0].position - client.transform.position;
        Assert.Equal(2, System.Math.Sqrt(fromTarget.x * fromTarget.x + fromTarget.y * fromTarget.y), 3);
    }

    [Fact]
    public void equipPutsTheItemOnTheBoneWithPhysicsAndSyncOffAndDequipTurnsThemBackOn()
    {
        build();
        Gun gun = gunOn(host);
        FireArm fireArm = gunOf(host);
        Transform bone = fireArm.transform.parent;
        Assert.Same(host.GetComponent<PlayerGame>(), gun.getUser());
        host.transform.position = new Vector3(0, 3, 0);
        foreach (Component item in new Component[] { gun, fireArm })
        {
            Assert.Same(bone, item.transform.parent);
            Assert.Equal(bone.position.y, item.transform.position.y);
            Assert.False(item.GetComponent<Rigidbody2D>().simulated);
            Assert.False(item.GetComponent<CircleCollider2D>().enabled);
            Assert.False(item.GetComponent<MovementNetworked>().enabled);
        }

        gun.dequip();
        fireArm.dequip();
        host.transform.position = new Vector3(0, 0, 0);
        Assert.False(gun.isOwned());
        foreach (Component item in new Component[] { gun, fireArm })
        {
            Assert.Null(item.transform.parent);
            Assert.Equal(3, item.transform.position.y);
            Assert.True(item.GetComponent<Rigidbody2D>().simulated);
            Assert.True(item.GetComponent<CircleCollider2D>().enabled);
            Assert.True(item.GetComponent<MovementNetworked>().enabled);
        }
    }
}
