/*
 * Holds a bridge piece fixed as a kinematic body until a collider tagged Jumper, Booster or Bumper
 * enters its trigger, then lets physics drop it.
 */
using UnityEngine;

public class BridgeFall : MonoBehaviour
{
	public bool fall;
	Vector3 movement;
	public Rigidbody2D rb;
	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
		rb.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Debug.Log(fall);
		if(fall == true){
			// fall is never reset, so once dropped the piece stays dynamic.
			rb.isKinematic = false;
		}
	}

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Jumper") || collision.gameObject.CompareTag("Booster") || collision.gameObject.CompareTag("Bumper"))
        {
            fall = true;
        }

    }
}
