/*
 * A base for pickup items that remember the PlayerGame holding them. equip parents the item to a
 * weapon bone, zeroes its local pose, and turns off physics, collision and MovementNetworked
 * syncing. dequip clears the user, detaches the item and turns those three back on.
 */
using UnityEngine;
using UnityEngine.Networking;


//Generic Items

public class ItemBase : MonoBehaviour
{
    [SerializeField]
    protected PlayerGame user;
    [SerializeField]
    private MovementNetworked movement;
    [SerializeField]
    private Collider2D collider;
    [SerializeField]
    private Rigidbody2D RB;

    [SerializeField]
    private float weight = 10.0f;

    /// <summary>
    /// This stays None unless a subclass sets it, as Gun does in Start.
    /// </summary>
    protected ItemType itemType = ItemType.None;



    public ItemType getItemType()
    {
        return itemType;
    }
    
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public bool isOwned()
    {
        return (user != null);
    }

    public void setUser(PlayerGame newUser)
    {
        user = newUser;
    }

    public PlayerGame getUser()
    {
        return user;
    }


    public void equip(PlayerGame newUser, Transform weaponBone)
    {
        user = newUser;

        transform.SetParent(weaponBone);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // Physics is disabled so the rigidbody does not pull the item away from the bone it is
        // parented to.
        RB.simulated = false;
        collider.enabled = false;
        movement.stopSync();
    }

    public void dequip()
    {
        user = null;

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
