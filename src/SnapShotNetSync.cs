/*
 * Keeps fixed sets of typed arrays in step across the network with UNet. The local player's
 * instance sends its send buffers to the server by command, at most sendRatePerSecond times a
 * second. The server copies each command into its receive buffers and sets a flag that makes its
 * next Update broadcast immediately. The server otherwise broadcasts its own send buffers by RPC
 * whenever the broadcast cool-down has run out, and clients copy each broadcast into their receive
 * buffers. Other components read and write the slots by index, so the sizes and slot meanings must
 * match on every peer.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

//Required by SnapShot

public abstract class SnapShotBase : NetworkBehaviour
{
    [Header("SnapShot")]
    [SerializeField] protected int sendRatePerSecond = 10;
    [SerializeField] protected int _numUpdateSent = 0;
    [SerializeField] private int broadcastRatePerSecond = 10;
    [SerializeField] protected int _numUpdateBroadcast= 0;
    protected bool snapShotDirty = false;


    private float timeLastSent = 0.0f;
    protected void markSendTime()
    {
        _numUpdateSent++;
        timeLastSent = Time.realtimeSinceStartup;
    }

    protected bool isSendCoolDownExpired
    {
        get
        {
            // At 10 per second the gap is 0.1 s. A rate of zero makes the float division infinite,
            // so the cool-down never runs out.
            return (Time.realtimeSinceStartup > timeLastSent + 1.0f / sendRatePerSecond);
        }
    }

    public float getLastSendTime()
    {
        return timeLastSent;
    }



    private float timeLastBroadcast = 0.0f;

    protected void markBroadcastTime()
    {
        _numUpdateBroadcast++;
        timeLastBroadcast = Time.realtimeSinceStartup;
    }

    protected bool isBroadcastCoolDownExpired
    {
        get
        {
            return (Time.realtimeSinceStartup > timeLastBroadcast + 1.0f/ broadcastRatePerSecond);
        }
    }


}


public class SnapShotNetSync : SnapShotBase 
{
    [HideInInspector]
    public bool quickRelayClientCommands = false;


    //Variables to be synced. 
    [Header("Send Buffer")]
    public  bool[] sendBuf_snapShot_b;
    public  int[] sendBuf_snapShot_i;
    public  float[] sendBuf_snapShot_f;
    public  GameObject[] sendBuf_snapShot_go;

    [Header("Receive Buffer")]
    public bool[] receiveBuf_snapShot_b;
    public int[] receiveBuf_snapShot_i;
    public float[] receiveBuf_snapShot_f;
    public GameObject[] receiveBuf_snapShot_go;

    [Header("Debug")]
    public bool debugCharacterTableOn = false;

    void Awake()
    {
        
        // These sizes set the slot count for each type; callers use float slots up to 13, bool
        // slot 7, int slot 4 and object slot 6.
        sendBuf_snapShot_b = new bool[12];
        sendBuf_snapShot_i = new int[10];
        sendBuf_snapShot_f = new float[14];
        sendBuf_snapShot_go = new GameObject[7];

        receiveBuf_snapShot_b = new bool[12];
        receiveBuf_snapShot_i = new int[10];
        receiveBuf_snapShot_f = new float[14];
        receiveBuf_snapShot_go = new GameObject[7];

        receiveBuf_snapShot_b[7] =false;


    }


	// Update is called once per frame
	void Update ()
    {

        if (isLocalPlayer && isSendCoolDownExpired)
        {
            // Only the local player's instance sends; the server runs the command body on its own
            // copy of this object.
            Cmd_SendSnapShot(sendBuf_snapShot_b, sendBuf_snapShot_i, sendBuf_snapShot_f, sendBuf_snapShot_go); //a rpc call that that server really call the SyncCharacter
            
            markSendTime();
        }

        if (isServer)
        {
            // Slot 1 marks a server running as WebGL and slot 2 a server in batch mode; both are
            // refreshed every frame before any broadcast.
            sendBuf_snapShot_b[1] = (Application.platform == RuntimePlatform.WebGLPlayer);
            sendBuf_snapShot_b[2] = Application.isBatchMode;
        }

        //The server do some checking, and then try to broadcast the new snapshot. 
        if (isServer && (isBroadcastCoolDownExpired || quickRelayClientCommands))
        {
            Rpc_BroadcastSnapShot(sendBuf_snapShot_b, sendBuf_snapShot_i, sendBuf_snapShot_f, sendBuf_snapShot_go);

            markBroadcastTime();
            // Clearing the flag after broadcasting means each command triggers at most one early
            // relay.
            quickRelayClientCommands = false;
        }
        

    }


    /// <summary>
    /// This uses the same test that Update uses to decide whether to send. Once Update has marked
    /// the send time, it returns false for the rest of the cool-down.
    /// </summary>
    public bool willSendLocalSnapShot()
    {
        return (isLocalPlayer && isSendCoolDownExpired);
    }
    

    //The operations here are exclusively done by the server. 
    [Command (channel=5)]
    public void Cmd_SendSnapShot(bool[] new_snapShot_b, int[] new_snapShot_i, float[] new_snapShot_f, GameObject[] new_snapShot_go)
    {   //relay to the receive buffer. 

        copySnapShot(new_snapShot_b, receiveBuf_snapShot_b);
        copySnapShot(new_snapShot_i, receiveBuf_snapShot_i);
        copySnapShot(new_snapShot_f, receiveBuf_snapShot_f);
        copySnapShot(new_snapShot_go, receiveBuf_snapShot_go);

        //flag a broadcast so the received command is relayed quickly
        quickRelayClientCommands = true;


    }

    [ClientRpc (channel=5)]
    public void Rpc_BroadcastSnapShot(bool[] new_snapShot_b, int[] new_snapShot_i, float[] new_snapShot_f, GameObject[] new_snapShot_go)
    {
        
        copySnapShot(new_snapShot_b, receiveBuf_snapShot_b);
        copySnapShot(new_snapShot_i, receiveBuf_snapShot_i);
        copySnapShot(new_snapShot_f, receiveBuf_snapShot_f);
        copySnapShot(new_snapShot_go, receiveBuf_snapShot_go);



    }

    private static void copySnapShot<T>(T[] source, T[] destination)
    {
        if (source == null || destination == null)
        {
            return;
        }
        // Only the overlapping prefix is copied, so a shorter incoming array leaves the tail of
        // the destination unchanged and a longer one is cut off; if either array is null, the copy
        // is skipped.
        Array.Copy(source, destination, Math.Min(source.Length, destination.Length));
    }

}
