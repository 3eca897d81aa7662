/*
 * Each frame, places the camera over whichever of the Booster, Jumper, Bumper or Soul objects it
 * is attached to, found by name, with the car flags taking priority in that order. The Attach
 * methods, sent by the car controllers, switch the flags.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}

    bool AttachedJumper;
    bool AttachedBooster;
    bool AttachedBumper;
    bool AttachedSpirit = true;
    // Update is called once per frame
    void Update ()
	{
		GetComponent<Camera>().orthographicSize = 4.75f; 
		
		if (AttachedBooster == true)
		{
			// Subtracting (0, -2.7, 10) puts the camera 10 units back on z, and the y offset is
			// then overwritten by the fixed height below.
			transform.position = GameObject.Find("Booster").transform.position - new Vector3(0, -2.7f, 10);
		}
		else if (AttachedJumper == true)
		{
			transform.position = GameObject.Find("Jumper").transform.position - new Vector3(0, -2.7f, 10);
		}
		else if (AttachedBumper == true)
		{
			transform.position = GameObject.Find("Bumper").transform.position - new Vector3(0, -2.7f, 10);
		}
		else if (AttachedSpirit == true)
		{
			transform.position = GameObject.Find("Soul").transform.position - new Vector3(0, -2.7f, 10);
		}
		
	    transform.position = new Vector3(transform.position.x,1.3f, transform.position.z);

	}

    public void AttachToJumper()
    {
            AttachedJumper = true;
            AttachedSpirit = false;
    }

    public void AttachToBooster()
    {
        
            AttachedBooster = true;
            AttachedSpirit = false;
    }

    public void AttachToBumper()
    {
            AttachedBumper = true;
            AttachedSpirit = false;
    }

    public void AttachToSpirit()
    {
        AttachedBumper = false;
        AttachedBooster = false;
        AttachedJumper = false;
        AttachedSpirit = true;
    }
}
