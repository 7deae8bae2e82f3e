/*
 * Shares clock readings through the snapshot float buffer. The local player writes its time into
 * slot 3 and the server writes its time into slot 2. Other peers keep an estimate of server time
 * and publish it in slot 1.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ServerTimeNetSync : NetworkBehaviour
{
    private SnapShotNetSync netSync;


    [Header("Server Time")]
    [SerializeField] private float _syncL_serverTime_predicted=0.0f;
    [SerializeField] private float latency = 0.0f;

    private void Awake()
    {
        netSync = GetComponent<SnapShotNetSync>();
    }


    private float serverTime_snapShot_prev= 0.0f;
    // Update is called once per frame
    void Update()
    {
        if (isLocalPlayer)
        {
            netSync.sendBuf_snapShot_f[3] = Time.realtimeSinceStartup;
        }

        if (isServer)
        {
            netSync.sendBuf_snapShot_f[2] = Time.realtimeSinceStartup;
        }

        else
        {
            float _syncL_cur = netSync.receiveBuf_snapShot_f[2];
            // A changed value in slot 2 means a new snapshot has arrived, so the estimate resets
            // to it; an unchanged value keeps the running estimate.
            _syncL_serverTime_predicted = (_syncL_cur == serverTime_snapShot_prev) ? _syncL_serverTime_predicted : _syncL_cur;
            serverTime_snapShot_prev = _syncL_cur;

            _syncL_serverTime_predicted += Time.deltaTime;

            netSync.sendBuf_snapShot_f[1] = _syncL_serverTime_predicted;

            // This is the received slot 2 minus the received slot 1, converted from seconds to
            // milliseconds.
            latency = (netSync.receiveBuf_snapShot_f[2] - netSync.receiveBuf_snapShot_f[1]) * 1000.0f;
        }


    }
}
