/*
 * A base for held items that do not store their user; the attacker is passed to attack1 on each
 * call instead. equip and dequip toggle parenting, physics, collision and MovementNetworked
 * syncing in the same way as ItemBase, and newUser is ignored.
 */
using UnityEngine;
using UnityEngine.Networking;


//Generic Items

public class ItemObjBase : MonoBehaviour
{
    [SerializeField]
    private MovementNetworked movement;
    [SerializeField]
    private Collider2D collider;
    [SerializeField]
    private Rigidbody2D RB;

    [SerializeField]
    private float weight = 10.0f;



	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}


    /// <summary>
    /// The default attack does nothing; FireArm overrides it.
    /// </summary>
    public virtual void attack1(Vector2 itemPosition, float itemRotation, int seed, LayerMask damageMask, GameObject user)
    {

    }


    public void equip(PlayerGame newUser, Transform weaponBone)
    {

        transform.SetParent(weaponBone);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        RB.simulated = false;
        collider.enabled = false;
        movement.stopSync();
    }

    public void dequip()
    {

        transform.SetParent(null);
        RB.simulated = true;
        collider.enabled = true;
        movement.startSync();

    }

    public float getWeight()
    {
        return weight;
    }



}
