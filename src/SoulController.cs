/*
 * Moves a player-controlled soul from raw axis input, drains its health on every physics step and
 * shows it as a bar. The trigger callbacks keep target on the overlapped Booster, Jumper or
 * Bumper, and pressing space or E sends GetEntered to it and removes the soul. Health reaching
 * zero opens the LevelFailed scene additively and destroys the soul.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SoulController : MonoBehaviour
{
    public float speed = 3.0f;
    Vector2 movement;
    bool holdingdown;
    GameObject target;
    public GameObject healthdisplay;
    public float health = 1000.0f;
    public float maxhealth = 1000.0f;
    int particletimer = 0;
    public GameObject soulparticles;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float moveHorizontal = Input.GetAxisRaw("Horizontal");
        float moveVertical = Input.GetAxisRaw("Vertical");
        
        movement = new Vector2(moveHorizontal, moveVertical);

        // Bar width is the health fraction; for example, 500 of 1000 gives a width of 0.5.
        healthdisplay.transform.localScale = new Vector3((health / maxhealth), 0.2f, 1.0f);
        if (health <= 0.0f)
        {
            Debug.Log("Game over");
            SceneManager.LoadScene("LevelFailed", LoadSceneMode.Additive);
            Destroy(gameObject);
        }

        // Entering needs a current target; the soul destroys itself because the entered object
        // sent GetEntered takes over from here.
        if (Input.GetKeyDown("space") || Input.GetKeyDown("e"))
        {
            if (target != null)
            {
                target.SendMessage("GetEntered");
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("No target");
            }
        }
        PoopParticles();
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody2D>().velocity = movement * speed;
        // Health falls by one per physics step whether or not the soul moves, so the default 1000
        // lasts 1000 steps.
        health--;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Booster" || coll.gameObject.tag == "Jumper" || coll.gameObject.tag == "Bumper")
        {
            target = coll.gameObject;
        }
    }

    /// <summary>
    /// Stay sets the target again, so after leaving one of two overlapping objects, the other one
    /// is picked up on the next physics step.
    /// </summary>
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Booster" || coll.gameObject.tag == "Jumper" || coll.gameObject.tag == "Bumper")
        {
            target = coll.gameObject;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Booster" || coll.gameObject.tag == "Jumper" || coll.gameObject.tag == "Bumper")
        {
            target = null;
        }
    }

    void PoopParticles()
    {
        // The timer is set to 10 to 19 because integer Random.Range excludes its upper bound, so
        // particles spawn every 11 to 20 frames.
        if (particletimer <= 0)
        {
            particletimer = Random.Range(10, 20);
            Instantiate(soulparticles, transform.position, Quaternion.identity);
        }
        else
        {
            particletimer--;
        }
    }
}
