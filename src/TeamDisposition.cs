using UnityEngine;
using UnityEngine.Networking;



/// <summary>
/// Both Unity callbacks are empty, so attaching this component has no effect.
/// </summary>
public class TeamDisposition : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
