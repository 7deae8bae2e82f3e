/*
 * Moves a projectile along its facing each frame by raycasting over the distance it will travel
 * this frame, so it cannot pass through a collider between frames. On a hit it snaps to the
 * contact point and stops. Damage goes out through RemoteAction only if the bullet was initialized
 * with the authority flag and the target has a HealthNetworked component.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Bullet : MonoBehaviour
{
    private float bulletDamage = 100.0f;
    private float bulletSpeed = 100.0f;

    private LayerMask damageMask;
    private bool hasAuthority = false;
    private PlayerGame shooter = null;


    private bool isDead = false;

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!isDead)
        {
            Vector2 p1 = transform.position;
            Vector2 dir = (transform.rotation * Vector3.right).normalized;
            // The step length scales with frame time: at speed 100 and 0.02 s per frame, the ray
            // covers 2 units.
            float distance = Time.deltaTime * bulletSpeed;


            RaycastHit2D hit = Physics2D.Raycast(p1, dir, distance, damageMask);

            if (hit.collider != null)
            {


                if (hit.collider.GetComponent<HealthNetworked>() != null)
                {
                    // only do damage if server
                    if (hasAuthority)
                    {
                        // This reads shooter.gameObject, so initializeBullet must have supplied a
                        // shooter.
                        RemoteAction.hitDamage(bulletDamage, hit.collider.gameObject, shooter.gameObject);
                    }

                }
                else
                {

                }

                transform.position = hit.point;

                // Once dead, the bullet no longer moves or raycasts, and nothing here destroys it.
                isDead = true;
            }
            else
            {
                transform.position = dir * distance + (Vector2)transform.position;
            }
        }

	}


    public void initializeBullet(float damage, float speed, bool isAuthoritative, LayerMask theDamageMask, PlayerGame theShooter)
    {
        bulletDamage = damage;
        bulletSpeed = speed;
        hasAuthority = isAuthoritative;
        shooter = theShooter;
        damageMask = theDamageMask;
    }



}
