using System;
using UnityEngine;
using static ExampleScene;

public static class Program
{
    public static void Main()
    {
        build();
        run(30);

        Console.WriteLine("The host presses its attack key.");
        Input.setKey(KeyCode.Mouse0, true);
        run(1);
        Input.setKey(KeyCode.Mouse0, false);
        run(30);
        print();

        Console.WriteLine("The second player's client sends a shot, then its next command.");
        sendClientCommand(true, 42);
        run(6);
        sendClientCommand(false, 42);
        run(30);
        print();
    }

    private static void print()
    {
        foreach (GameObject player in new[] { host, client })
        {
            SnapShotNetSync sync = player.GetComponent<SnapShotNetSync>();
            Console.WriteLine("  {0}: health {1}, ammo {2}, snapshots sent {3}, broadcast {4}",
                player == host ? "host  " : "second", player.GetComponent<HealthNetworked>().getHealth(),
                get(gunOf(player), "ammo"), get(sync, "_numUpdateSent"),
                get(sync, "_numUpdateBroadcast"));
        }
        Console.WriteLine("  server time {0:0.000} s", host.GetComponent<SnapShotNetSync>().sendBuf_snapShot_f[2]);
    }
}
