using System;
using UnityEngine;

/// <summary>
/// Drivable car whose push force doubles while space is held after a boost. A boost can start only
/// while canboost is true, and starting one clears that flag.
/// </summary>
public class BoosterController : MonoBehaviour
{
    public bool boosted;
    public float speed = 5f;
	public bool incontrol;
	private Rigidbody2D rb;
	public GameObject soul;
    public GameObject carparticles;
	public bool isidle;
	public bool isrunning;
    GameObject maincam;
    GameObject soundmanager;
	Vector2 movement;
	/// <summary>
	/// FixedUpdate ticks to wait after entering before input, boosting, exiting or forces take
	/// effect. At Unity's default 0.02 s fixed step, 60 ticks is 1.2 s.
	/// </summary>
	public int cantleave = 60;
	public bool canboost = true;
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
		if (incontrol == true)
		{
			if(cantleave>0){
				cantleave--;
			}
			else{
				float moveHorizontal = Input.GetAxisRaw ("Horizontal");

			movement = new Vector2 (moveHorizontal, 0);

			// The pitch value is the squared speed, floored. For example, a velocity of (3, 4)
			// sends 25.
			soundmanager.SendMessage("ChangeLoopPitch", Mathf.Floor(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.sqrMagnitude)));



			if (GetComponent<Rigidbody2D> ().velocity.x < -.1f) {
				transform.localScale = new Vector3 (-1, 1, 0);
			}
			if (GetComponent<Rigidbody2D> ().velocity.x > .1f) {
				transform.localScale = new Vector3 (1, 1, 0);
			}

			// rotation.z is a quaternion component, not an angle. |z| <= 0.8 covers tilts up to
			// about 106 degrees either way, and anything beyond that counts as flipped.
			if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z >= -.8f && transform.rotation.z <= .8) {
				GetComponent<Animator> ().Play ("BoosterIdle");
			} else if (GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z < -.8f || GetComponent<Rigidbody2D> ().velocity.x < .1f && GetComponent<Rigidbody2D> ().velocity.x > -.1f && transform.rotation.z > .8) {
				GetComponent<Animator> ().Play ("BoosterFlipped");
			}

			// This runs after the idle/flipped check, so the move animation wins whenever |x
			// velocity| > 0.1.
			if(GetComponent<Rigidbody2D>().velocity.x>.1f || GetComponent<Rigidbody2D>().velocity.x<-.1f){
				GetComponent<Animator>().Play("BoosterMove2");
			}


			// The engine loop starts the first time the car nears a standstill. isidle then
			// latches until the car is left, so the loop is not requested again each tick.
			if(!isidle){
				if(GetComponent<Rigidbody2D>().velocity.x > -.1f){
					if(GetComponent<Rigidbody2D>().velocity.x < .1f){
						isidle = true;
						soundmanager.SendMessage("PlayCarLoop", 4);
					}
				}
			}


			PoopParticles();
			}

		}
		else
		{
			GetComponent<Animator>().Play("BoosterDead");
		}
	}
	// Update is called once per frame
	void Update ()
	{
		// Force comes from the movement set in FixedUpdate, and only while the car is driven and
		// not tipped past the upright range. It is scaled by the frame's share of a fixed step, so
		// the push per physics step does not depend on the frame rate.
		if(incontrol == true && cantleave<=0){
			if(transform.rotation.z >=-.8f && transform.rotation.z <= .8){
				if (boosted == true) 
				{
					GetComponent<Rigidbody2D> ().AddForce (movement * speed * 2 * (Time.deltaTime / Time.fixedDeltaTime));
				} else {
					GetComponent<Rigidbody2D> ().AddForce (movement * speed * (Time.deltaTime / Time.fixedDeltaTime));
				} 
			}
			// Horizontal speed is clamped to ±10. Vertical speed is left alone.
			if (GetComponent<Rigidbody2D>().velocity.x > 10)
			{
				rb.velocity = new Vector2(10, rb.velocity.y);
			}

			if (GetComponent<Rigidbody2D>().velocity.x < -10)
			{
				rb.velocity = new Vector2(-10, rb.velocity.y);
			}

			// Boosting

			if (Input.GetKeyDown("space") && canboost == true)
			{
                soundmanager.SendMessage("PlayCarEffect",10);
				boosted = true;
				canboost = false;
			}
			if (Input.GetKeyUp("space"))
			{
				boosted = false;
			}

			if (Input.GetKeyDown("e") && cantleave<=0)
			{
				ExitCar();
			}
		}
	}
	/// <summary>
	/// The soul must be named "Soul", because CameraController looks it up by that name. The
	/// incontrol guard means repeated calls spawn only one soul.
	/// </summary>
	public void ExitCar()
	{
		if (incontrol == true)
		{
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
		maincam.SendMessage("AttachToBooster");
        soundmanager.SendMessage("PlayCarEffect", 1);
		// Restarts the entry delay, so controls and exit stay locked for another 60 ticks.
		cantleave = 60;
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

	/// <summary>
	/// Clearing incontrol makes FixedUpdate play the dead animation from then on.
	/// </summary>
	public void LevelComplete()
	{
		soundmanager.SendMessage("StopLoop");
		incontrol = false;
	}
}
