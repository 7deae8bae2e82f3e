/*
 * Works like the networked bullet, stepping a ray forward each frame along its facing. Any
 * collider the mask lets through is reported to LocalNetSync.hitDamage together with the owner
 * object, with no authority or health-component check. The bullet then stays frozen at the hit
 * point.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
    private float _bulletDamage = 100.0f;
    private float _bulletSpeed = 100.0f;

    private LayerMask _damageMask;
    private GameObject _owner = null;


    private bool _isDead = false;

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!_isDead)
        {
            Vector2 p1 = transform.position;
            // The local +X axis, rotated into world space, is the flight direction; for example, a
            // z rotation of 90 degrees gives (0, 1).
            Vector2 dir = (transform.rotation * Vector3.right).normalized;
            float distance = Time.deltaTime * _bulletSpeed;


            RaycastHit2D hit = Physics2D.Raycast(p1, dir, distance, _damageMask);

            if (hit.collider != null)
            {

                // Damage is reported before the position snaps to hit.point.
                LocalNetSync.hitDamage(_bulletDamage, hit.collider.gameObject, _owner);

                transform.position = hit.point;

                // Setting this stops all further raycasts and movement for this object.
                _isDead = true;
            }
            else
            {
                transform.position = dir * distance + (Vector2)transform.position;
            }
        }

	}


    public void initializeBullet(float damage, float speed, LayerMask theDamageMask, GameObject owner)
    {
        _bulletDamage = damage;
        _bulletSpeed = speed;
        _owner = owner;
        _damageMask = theDamageMask;
    }



}
