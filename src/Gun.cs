/*
 * A gun built on ItemBase. shoot does nothing when ammo is empty; otherwise it uses one round and
 * spawns pellet Bullet objects whose spread comes from the reseeded global random generator. The
 * authority flag, damage mask and shooter all come from the PlayerGame stored as the item's user.
 */
using UnityEngine;

public class Gun : ItemBase
{

    [Header("Projectile attribute")]
    [SerializeField]
    private GameObject bulletPrefab;

    [SerializeField]
    [Header("Bones")]
    private Transform muzzlePoint;

    [SerializeField]
    [Header("Gun attribute")]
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




	// Use this for initialization
	void Start ()
    {
         // This tags the item so callers of getItemType can tell it is a gun.
         itemType = ItemType.Gun;
	}

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void reload()
    {
        ammo = maxAmmo;
    }

    public void shoot(Vector2 posMuzzle, Quaternion rotGun, int seed)
    {
        if (ammo <= 0)
        {
            return;
        }
        ammo--;
        // The seed is applied only after the ammo check, so an empty gun leaves the generator
        // untouched.
        Random.seed = seed;

        for (int i = 0; i < pellet; i++)
        {
            // generate spread
            float rand = Random.value;
            float spread = rand * accuracy;
            // The spread is centred, ranging from -accuracy/2 to +accuracy/2 degrees.
            float newSpread = spread - (accuracy / 2.0f);
            Quaternion randomRot = Quaternion.AngleAxis(newSpread, Vector3.forward);

            // Both rotations are about the z axis, so the bullet's angle is the gun's angle plus
            // the spread.
            GameObject bulletObj = Instantiate(bulletPrefab, posMuzzle, rotGun * randomRot);
            Bullet bull = bulletObj.GetComponent<Bullet>();
            bull.initializeBullet(bulletDamage, bulletSpeed, user.hasAuthority, user.getDamageMask(), user);
        }
    }

    public Vector2 getMuzzlePosition()
    {
        return muzzlePoint.position;
    }
}
