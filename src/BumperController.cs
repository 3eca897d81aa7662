/*
 * Drives the bumper car while it is occupied. FixedUpdate applies horizontal input as force, flips
 * and animates the sprite, and feeds the engine sound, while Update handles the bump, exiting and
 * the ±4 speed cap. GetEntered hands control in and starts a 60-tick lockout, ExitCar hands it
 * back to a spawned soul, and LevelComplete ends control. The static bumping flag is set by the
 * space key and cleared only by DoneBumping, and it pauses driving for every BumperController at
 * once.
 */
using System;
using UnityEngine;

public class BumperController : MonoBehaviour
{
	public float speed = 5f;
	public bool incontrol;
	public GameObject soul;
	public GameObject bumber;
	private Rigidbody2D rb;
	public bool isidle;
	public bool isrunning;
    GameObject maincam;
    GameObject soundmanager;
	/// <summary>
	/// Static, so one bump freezes input on all bumper cars until DoneBumping is called.
	/// </summary>
	public static bool bumping = false;
	Vector2 movement;
	public int cantleave = 60;
	public GameObject carparticles;
	int particletimer;

	// Use this for initialization
	void Start ()
	{
		maincam = GameObject.Find("Main Camera");
		soundmanager = GameObject.Find("SoundController");
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		if (incontrol == true && bumping != true)
		{
			// cantleave counts down one per physics tick after GetEntered, and until it reaches 0
			// no input, sound or animation is handled.
			if(cantleave>0){
				cantleave--;
			}
			else{
			float moveHorizontal = Input.GetAxisRaw ("Horizontal");

			movement = new Vector2 (moveHorizontal, 0);

			// rotation.z is the quaternion component, so ±0.8 allows a tilt of about 106 degrees
			// either way before force is withheld.
			if(transform.rotation.z >=-.8f && transform.rotation.z <= .8){
				GetComponent<Rigidbody2D>().AddForce(movement * speed);
			}

			// Pitch follows the squared speed, floored: a velocity of (3, 4) gives 25.
			soundmanager.SendMessage("ChangeLoopPitch", Mathf.Floor(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.sqrMagnitude)));


			if (GetComponent<Rigidbody2D> ().velocity.x < -.1f) {
				transform.localScale = new Vector3 (-1, 1, 0);
			}
			if (GetComponent<Rigidbody2D> ().velocity.x > .1f) {
				transform.localScale = new Vector3 (1, 1, 0);
			}

			if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z >= -.8f && transform.rotation.z <= .8) {
				GetComponent<Animator> ().Play ("BumperIdle");
			} else if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z < -.8f || GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z > .8) {
				GetComponent<Animator> ().Play ("BumperFlipped");
			}

			if(GetComponent<Rigidbody2D>().velocity.x>.1f || GetComponent<Rigidbody2D>().velocity.x<-.1f){
				GetComponent<Animator>().Play("BumperMove");
			}

			// isidle latches until the car is left, so the engine loop is requested once a drive, on
			// the first near-standstill.
			if(!isidle){
				if(GetComponent<Rigidbody2D>().velocity.x > -.1f){
					if(GetComponent<Rigidbody2D>().velocity.x < .1f){
						isidle = true;
						soundmanager.SendMessage("PlayCarLoop", 2);
					}
				}
			}

				PoopParticles();

			}

		}
		else if(incontrol == false)
		{
			GetComponent<Animator>().Play("BumperDead");
		}

		// During a bump the drive branch is skipped, so only the pitch is kept in step with the
		// car's speed.
		if(bumping == true && incontrol == true){
			soundmanager.SendMessage("ChangeLoopPitch", Mathf.Floor(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.sqrMagnitude)));
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (incontrol == true && bumping != true && cantleave<=0)
		{

			// Bumping

			if (Input.GetKeyDown("space"))
			{
				GetComponent<Animator>().Play("BumperBump");
				bumping = true;
                soundmanager.SendMessage("PlayCarEffect",8);
				
			}	
			if (Input.GetKeyDown("e") && cantleave <= 0)
			{
				ExitCar();
			}

			if (GetComponent<Rigidbody2D>().velocity.x > 4)
			{
				rb.velocity = new Vector2(4, rb.velocity.y);
			}

			if (GetComponent<Rigidbody2D>().velocity.x < -4)
			{
				rb.velocity = new Vector2(-4, rb.velocity.y);
			}
		}
	}
	public void ExitCar()
	{
		if (incontrol == true)
		{
			GameObject soullocal = Instantiate(soul, transform.position, Quaternion.identity);
			// The name lets the camera find the soul with GameObject.Find("Soul").
			soullocal.name = "Soul";
			maincam.SendMessage("AttachToSpirit");
			soundmanager.SendMessage("StopLoop");
			// Clearing isidle lets the engine loop start again on the next drive.
			isidle = false;
			incontrol = false;
		}
	}
	public void GetEntered()
	{
		incontrol = true;
		maincam.SendMessage("AttachToBumper");
        soundmanager.SendMessage("PlayCarEffect", 1);
		cantleave = 60;
	}
	public void DoneBumping()
	{
		bumping = false;
	}
	void PoopParticles()
	{
		if(particletimer<=0){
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
