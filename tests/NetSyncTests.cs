using System.Linq;
using UnityEngine;
using static ExampleScene;
using UnityEngine.Networking;
using Xunit;

// The stand-in's scene and clock are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NetSyncTests
{
    private static int count(object netSync, string field)
    {
        return (int)get(netSync, field);
    }

    [Fact]
    public void snapShotsAreSentAndBroadcastAtTheirRatesAndRelayedAtOnceAfterACommand()
    {
        build();
        SnapShotNetSync hostSync = host.GetComponent<SnapShotNetSync>();
        SnapShotNetSync clientSync = client.GetComponent<SnapShotNetSync>();
        hostSync.sendBuf_snapShot_i[0] = 7;
        clientSync.sendBuf_snapShot_i[0] = 5;

        run(60);
        while (hostSync.getLastSendTime() != Time.realtimeSinceStartup)
        {
            run(1);
        }
        Assert.False(hostSync.willSendLocalSnapShot());
        Assert.InRange(count(hostSync, "_numUpdateSent"), 8, 10);
        Assert.Equal(0, count(clientSync, "_numUpdateSent"));
        Assert.InRange(count(clientSync, "_numUpdateBroadcast"), 8, 10);
        Assert.Equal(7, hostSync.receiveBuf_snapShot_i[0]);
        Assert.Equal(5, clientSync.receiveBuf_snapShot_i[0]);
        Assert.True(clientSync.sendBuf_snapShot_b[2]);
        Assert.False(clientSync.sendBuf_snapShot_b[1]);

        int broadcast = count(clientSync, "_numUpdateBroadcast");
        while (count(clientSync, "_numUpdateBroadcast") == broadcast)
        {
            run(1);
        }
        run(1);
        Assert.Equal(broadcast + 1, count(clientSync, "_numUpdateBroadcast"));

        clientSync.Cmd_SendSnapShot(new bool[12], new[] { 3 }, new float[14], new GameObject[7]);
        Assert.Equal(3, clientSync.receiveBuf_snapShot_i[0]);
        run(1);
        Assert.Equal(broadcast + 2, count(clientSync, "_numUpdateBroadcast"));
        Assert.Equal(5, clientSync.receiveBuf_snapShot_i[0]);
    }

    [Fact]
    public void serverStampsTimeAndOthersPredictItFromTheLastStamp()
    {
        build();
        run(1);
        Assert.Equal(Time.realtimeSinceStartup, host.GetComponent<SnapShotNetSync>().sendBuf_snapShot_f[2]);
        Assert.Equal(Time.realtimeSinceStartup, host.GetComponent<SnapShotNetSync>().sendBuf_snapShot_f[3]);

        client.GetComponent<NetworkIdentity>().isServer = false;
        SnapShotNetSync clientSync = client.GetComponent<SnapShotNetSync>();
        clientSync.receiveBuf_snapShot_f[2] = 5.0f;
        clientSync.receiveBuf_snapShot_f[1] = 4.9f;
        run(2);
        Assert.Equal(5.0f + 2 * frameTime, clientSync.sendBuf_snapShot_f[1], 4);
        Assert.Equal(100.0f, (float)get(client.GetComponent<ServerTimeNetSync>(), "latency"), 2);

        clientSync.receiveBuf_snapShot_f[2] = 7.0f;
        run(1);
        Assert.Equal(7.0f + frameTime, clientSync.sendBuf_snapShot_f[1], 4);
    }
}
