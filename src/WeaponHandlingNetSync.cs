/*
 * Drives shooting for one player through the snapshot buffers. On the local player, it fires the
 * active FireArm when the attack key allows and publishes the shot: bool slot 7 as the fire flag,
 * int slot 4 as the seed, float slots 10 to 12 as muzzle x, y and angle, float slot 13 as the shot
 * time, and object slot 6 as the weapon. On other instances it reads the same slots from the
 * receive buffer and replays the shot with the same seed. The server also copies those slots into
 * its own send buffer, so its next broadcast passes them on to other clients.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;


public class WeaponHandlingNetSync : MonoBehaviour
{
    private float prevServerBroadcastTime = 0.0f;
    private float prevLocalPlayerTime = 0.0f;

    [SerializeField]
    [Header("Attack")]
    private LayerMask damageMask;
    [SerializeField]
    private KeyCode keyAttack1;
    [SerializeField]
    private KeyCode keyAttack2;

    private bool prevKeyAttack1On = false;

    private int prevRandomSeed = 0;

    private SnapShotNetSync netSync;
    private InventoryEquipmentNetSync inventory;


    // Use this for initialization

    private GameObject prevActiveWeapon= null;
	void Start ()
    {
        inventory = GetComponent<InventoryEquipmentNetSync>();
        Assert.IsNotNull<InventoryEquipmentNetSync>(inventory);


        netSync = GetComponent<SnapShotNetSync>();

	}


    public LayerMask getDamageMask()
    {
        return damageMask;
    }

        // Update is called once per frame
        void Update ()
    {
        GameObject activeWeapon = inventory.getActiveSlot();

        bool weaponTimeAdvanced = (prevServerBroadcastTime < netSync.receiveBuf_snapShot_f[2]); //deal with the snapShot broadcast time
        prevServerBroadcastTime = netSync.receiveBuf_snapShot_f[2];

        bool localPlayerTimeAdvanced = (prevLocalPlayerTime < netSync.receiveBuf_snapShot_f[3]); //deal with the time
        prevLocalPlayerTime = netSync.receiveBuf_snapShot_f[3];



        if (netSync.isLocalPlayer)
        {
            
            if (activeWeapon != null && prevActiveWeapon != activeWeapon) //change weapon?
            {
                // This gives a newly active weapon the local player's bullet prefab; the check
                // runs only on the local player.
                activeWeapon.GetComponent<FireArm>().bullet = inventory.getActiveBullet_localPlayer();
                prevActiveWeapon = activeWeapon;
            }


        }


        if (netSync.isLocalPlayer)
        {

            //deal with the network delay and shoot
            if (netSync.getLastSendTime() > netSync.sendBuf_snapShot_f[13])
            {
                netSync.sendBuf_snapShot_b[7] = false;
            }


            if (activeWeapon != null)
            {
                FireArm gun = activeWeapon.GetComponent<FireArm>();
                //Shoot Bullet
                if (Input.GetKeyDown(keyAttack1) || (Input.GetKey(keyAttack1) && gun.isAutomatic()))
                {
                    if (gun.hasBullet() && gun.hasCoolDown())
                    {
                        // The seed goes into the snapshot so remote peers can reproduce the same
                        // spread.
                        int seed = UnityEngine.Random.Range(0, 1000);
                        netSync.sendBuf_snapShot_b[7] = true;
                        netSync.sendBuf_snapShot_i[4] = seed;
                        netSync.sendBuf_snapShot_f[12] = gun.getAngle();
                        netSync.sendBuf_snapShot_f[10] = gun.getMuzzlePosition().x;
                        netSync.sendBuf_snapShot_f[11] = gun.getMuzzlePosition().y;
                        netSync.sendBuf_snapShot_f[13] = Time.realtimeSinceStartup;
                        netSync.sendBuf_snapShot_go[6] = activeWeapon;
                        UnityEngine.Random.seed = seed;
                        gun.attack1(gun.getMuzzlePosition(), gun.getAngle(), seed, damageMask, gameObject);
                    }
                }
            }

        }
        else
        {   //function for non-local entity. 


            //spawn bullet. 
            bool _shoot = netSync.receiveBuf_snapShot_b[7];
            int _seed = netSync.receiveBuf_snapShot_i[4];
            float _rot = netSync.receiveBuf_snapShot_f[12];
            float _x = netSync.receiveBuf_snapShot_f[10];
            float _y= netSync.receiveBuf_snapShot_f[11];

            GameObject _activeWeapon = netSync.receiveBuf_snapShot_go[6];

            // The server relays the client's shot fields into its send buffer so the next
            // broadcast carries them to the other clients.
            if (netSync.isServer)
            {
                netSync.sendBuf_snapShot_b[7] = _shoot; 
                netSync.sendBuf_snapShot_i[4] = _seed; 
                netSync.sendBuf_snapShot_f[12] = _rot; 
                netSync.sendBuf_snapShot_f[10] = _x; 
                netSync.sendBuf_snapShot_f[11] = _y; 
                netSync.sendBuf_snapShot_go[6] = _activeWeapon;
            }

            //fire if triggered. 
            if (_shoot)
            {
 
                UnityEngine.Random.seed = _seed;
                // Replaying with the sender's position, angle and seed spawns the same pellets as
                // on the shooting peer, with damage credited to this player's object.
                _activeWeapon.GetComponent<FireArm>().attack1(new Vector2(_x, _y), _rot, _seed, damageMask, this.gameObject);

                // Clearing the received flag stops the shot from replaying every frame until a new
                // snapshot sets it again.
                netSync.receiveBuf_snapShot_b[7] = false;

            }

        }



    }

}
