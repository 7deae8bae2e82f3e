/*
 * A held firearm that spawns BulletBase projectiles from a given position and z angle. Before
 * drawing the spread, it reseeds Unity's global random generator with the caller's seed, so every
 * peer given the same seed, position and angle gets the same pellet directions. Ammo, cool-down
 * and fire mode are exposed so callers can check them before attack1, which checks none of them
 * itself. The bullet prefab is supplied through the write-only bullet property.
 */
using UnityEngine;

public class FireArm : ItemObjBase
{

    [Header("Projectile attribute")]
    [SerializeField]
    private GameObject bulletPrefab;

    [SerializeField]
    [Header("Bones")]
    private Transform muzzlePoint;

    [Header("Gun attribute")]
    [SerializeField]
    private int ammo = 10;
    [SerializeField]
    private int maxAmmo = 10;
    [SerializeField]
    private float accuracy = 20.0f;
    [SerializeField]
    [Tooltip("How many bullets shot each time? eg. shotgun shoots 12 pellets instead of 1")]
    private int pellet = 1;
    [SerializeField]
    private float bulletDamage = 100.0f;
    [SerializeField]
    private float bulletSpeed = 100.0f;
    [SerializeField]
    private bool automatic = false;
    [SerializeField]
    private float fireInterval = 0.1f;

    private float timeLastShot = float.NegativeInfinity;




	// Use this for initialization
	void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}


    public override void attack1(Vector2 shootPosition, float shootDirection, int seed, LayerMask damageMask, GameObject user)
    {
        // Reseeding here makes the pellet spread repeat exactly for a given seed.
        Random.seed = seed;
        ammo--;
        timeLastShot = Time.realtimeSinceStartup;

        for (int i = 0; i < pellet; i++)
        {
            // generate spread
            float rand = Random.value;
            float spread = rand * accuracy;
            // This centres the spread on the aim: with accuracy 20, a rand of 0.25 gives 5 - 10 =
            // -5 degrees, and the full range is -10 to +10.
            float newSpread = spread - (accuracy / 2.0f);
            Quaternion randomRot = Quaternion.AngleAxis(newSpread, Vector3.forward);

            // shootDirection is a z angle in degrees, in the same form that getAngle returns.
            Quaternion gunRot = Quaternion.AngleAxis(shootDirection, Vector3.forward);

            GameObject bulletObj = Instantiate(bulletPrefab, shootPosition, gunRot * randomRot);
            BulletBase bull = bulletObj.GetComponent<BulletBase>();
            bull.initializeBullet(bulletDamage, bulletSpeed, damageMask, user);
        }
    }

    public GameObject bullet
    {
        set { bulletPrefab = value; }
    }

    public bool isAutomatic()
    {
        return automatic;
    }

    public bool hasBullet()
    {
        return ammo > 0;
    }

    public bool hasCoolDown()
    {
        // With fireInterval 0.1 and a shot at 5.00 s, the next shot is allowed from 5.10 s; the
        // starting value of negative infinity lets the first shot through.
        return Time.realtimeSinceStartup >= timeLastShot + fireInterval;
    }

    public float getAngle()
    {
        return transform.rotation.eulerAngles.z;
    }

    public void reload()
    {
        ammo = maxAmmo;
    }

    public Vector2 getMuzzlePosition()
    {
        return muzzlePoint.position;
    }
}
