/*
 * Drives the jumper car while it is occupied. Update reads horizontal input, jumps, exits and caps
 * horizontal speed at ±4, and FixedUpdate turns the stored movement into force, flips and animates
 * the sprite, and feeds the engine sound. GetEntered hands control in with a 60-tick lockout,
 * ExitCar spawns a soul and hands control away, and LevelComplete ends control. A jump lasts until
 * the car touches an object tagged Platform.
 */
using System;
using UnityEngine;

public class JumperController : MonoBehaviour
{
	public float speed = 3f;
	public float jumpPower = 5f;
	public bool incontrol;
	public GameObject soul;
    public GameObject carparticles;

	private Rigidbody2D rb;
	public bool jumping;
	public bool isidle;
	public bool isrunning;
    GameObject maincam;
    GameObject soundmanager;
	public int cantleave = 60;
	int particletimer;
	int startuptimer = 60;
	/// <summary>
	/// Written in Update and read in FixedUpdate, so the force uses the latest input.
	/// </summary>
	Vector2 movement;
	// Use this for initialization
	void Start ()
	{
		maincam = GameObject.Find("Main Camera");
		soundmanager = GameObject.Find("SoundController");
		rb = GetComponent<Rigidbody2D>();
	}

    void FixedUpdate()
	{
		if (incontrol == true)
		{
			// No input is applied for 60 physics ticks after entering, and Update also blocks
			// jumping and exiting during them.
			if(cantleave>0){
				cantleave--;
			}
			else{
			
				if(transform.rotation.z >=-.8f && transform.rotation.z <= .8){
					GetComponent<Rigidbody2D>().AddForce(movement * speed);
				}

			soundmanager.SendMessage("ChangeLoopPitch", Mathf.Floor(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.sqrMagnitude)));

			if (GetComponent<Rigidbody2D> ().velocity.x < -.1f) {
				transform.localScale = new Vector3 (-1, 1, 0);
			}
			if (GetComponent<Rigidbody2D> ().velocity.x > .1f) {
				transform.localScale = new Vector3 (1, 1, 0);
			}
			// While jumping, the idle, flipped and move clips are not played, so the jump clip is
			// not cut off mid-air.
			if (jumping == false) {
				if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z >= -.8f && transform.rotation.z <= .8) {
					GetComponent<Animator> ().Play ("JumperIdle");
				} else if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z < -.8f || GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z > .8) {
					GetComponent<Animator> ().Play ("JumperFlipped");
				}

				if(GetComponent<Rigidbody2D>().velocity.x>.1f || GetComponent<Rigidbody2D>().velocity.x<-.1f){
					GetComponent<Animator>().Play("JumperMove");
				}
			}

			// isidle latches until the car is left, so the engine loop is requested only on the
			// first near-standstill of each drive.
			if(!isidle){
				if(GetComponent<Rigidbody2D>().velocity.x > -.1f){
					if(GetComponent<Rigidbody2D>().velocity.x < .1f){
						isidle = true;
						soundmanager.SendMessage("PlayCarLoop", 3);
					}
				}
			}


			PoopParticles();

			}

		}
		else if(incontrol == false)
		{
			GetComponent<Animator>().Play("JumperDead");
		}

	}
	// Update is called once per frame
	void Update ()
	{
		if (incontrol == true && cantleave<=0)
		{
			float moveHorizontal = Input.GetAxisRaw ("Horizontal");

			movement = new Vector2 (moveHorizontal, 0);

			// Jumping
			if (Input.GetKeyDown("space"))
			{
				// Jumps are refused when the car is tipped beyond the upright range or is already
				// in the air.
				if(transform.rotation.z >=-.8f && transform.rotation.z <= .8){
					if (jumping == false)
					{
						jumping = true;
						// An impulse changes velocity at once by jumpPower divided by mass: 5 on a
						// body of mass 1 adds 5 upward.
						GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpPower), ForceMode2D.Impulse);
						GetComponent<Animator>().Play("JumperJump");
						soundmanager.SendMessage("PlayCarEffect",9);
					}	
				}
			}
			if (GetComponent<Rigidbody2D>().velocity.x > 4)
			{
				// The cap only touches x, which keeps vertical speed from jumps and falls.
				rb.velocity = new Vector2(4, rb.velocity.y);
			}

			if (GetComponent<Rigidbody2D>().velocity.x < -4)
			{
				rb.velocity = new Vector2(-4, rb.velocity.y);
			}

			if (Input.GetKeyDown("e") && cantleave<=0)
			{
				ExitCar();
			}
		}
	}
	public void ExitCar()
	{
		if (incontrol == true)
		{
			// Named Soul so the camera can find it by name after AttachToSpirit.
			GameObject soullocal = Instantiate(soul, transform.position, Quaternion.identity);
			soullocal.name = "Soul";
			maincam.SendMessage("AttachToSpirit");
			soundmanager.SendMessage("StopLoop");
			isidle = false;
			incontrol = false;
		}
	}

	public void GetEntered()
	{
		incontrol = true;
		maincam.SendMessage("AttachToJumper");
        soundmanager.SendMessage("PlayCarEffect", 1);
		cantleave = 60;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Landing on any other object leaves jumping set, so another jump waits for a Platform
		// contact.
		if (coll.gameObject.tag == "Platform")
		{
			jumping = false;
			GetComponent<Animator>().Play("JumperLand");

		} 
	}

	void PoopParticles()
	{
		if(particletimer<=0){
			// Int Range excludes its maximum, so the next particle comes 11 to 20 ticks later.
			particletimer = UnityEngine.Random.Range(10, 20);
			Instantiate(carparticles, transform.position, Quaternion.identity);
		}
		else{
			particletimer--;
		}
	}

	public void LevelComplete()
	{
		soundmanager.SendMessage("StopLoop");
		incontrol = false;
	}

}
