/*
 * Plays a scripted scene one step per physics tick, with eventState selecting the step. The car
 * drives right, a sky overlay darkens while the reaper closes in, the reaper strikes and the car
 * is knocked away. Then the overlay clears, the soul grows and shrinks with a message, and the
 * screen fades before the main menu loads. The checks are separate ifs rather than an else chain,
 * so when a step advances, the next one runs in the same tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cinematic : MonoBehaviour
{
    // References
    public Camera mainCamera;
    public GameObject rimReaper;
    public GameObject playerCar;
    public GameObject playerSoul;
    public GameObject skyOverlay;
    Animator reaperAnim;
    Animator transmissionAnim;
    Animator yellowAnim;
    Rigidbody2D carRb;
    SpriteRenderer sr;

    public Text storyText;

    // Timing
    int eventDelay;
    /// <summary>
    /// Starts at 0. PlayCinematic itself does not advance states 3 and 9; AddToEventState and
    /// DelayForMessage each add one.
    /// </summary>
    int eventState;

    // Use this for initialization
    void Start () {
        sr = skyOverlay.GetComponent<SpriteRenderer>();
        reaperAnim = rimReaper.GetComponent<Animator>();
        transmissionAnim = playerSoul.GetComponent<Animator>();
        yellowAnim = playerCar.GetComponent<Animator>();
        carRb = playerCar.GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        PlayCinematic();
    }

    // Plays a cinematic scene
    void PlayCinematic()
    {
        // Drive and Cutscene Trigger
        if (eventState == 0)
        {
            // The car moves 0.08 units per tick with the camera following its x, until x passes
            // 18.
            if (playerCar.transform.position.x <=18)
            {
                mainCamera.transform.position = new Vector3(playerCar.transform.position.x, mainCamera.transform.position.y, mainCamera.transform.position.z);
                yellowAnim.Play("Yellow-Move");
                playerCar.transform.position = new Vector3(playerCar.transform.position.x + .08f, playerCar.transform.position.y, playerCar.transform.position.z);
            }

            else
            {
                yellowAnim.Play("Yellow-Idle");
                eventState++;
            }
        }

        // Reaper catches up
        if(eventState == 1)
        {
            storyText.color = new Color(1, 1, 1);
            storyText.text = "What's going on?";
            // Alpha rises 0.005 per tick, so from 0 it takes about 100 ticks to pass 0.5.
            if (sr.color.a <= .5f)
            {
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + .005f);
                if (rimReaper.transform.position.x < playerCar.transform.position.x - 2)
                {
                    rimReaper.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);

                }
            }
            else
            {
                eventState++;
            }
        }

        // Reaper speaks
        if(eventState == 2)
        {
            storyText.color = new Color(1, .2f, .2f);
            storyText.text = "\"Fear the Rim Reaper!\"";
            if (rimReaper.transform.position.x < playerCar.transform.position.x - 2)
            {
                rimReaper.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
            }
            else
            {
                eventState++;
            }
        }
        if (eventState == 3)
        {
            reaperAnim.Play("Reaper-Attack");
        }

        if (eventState == 4)
        {
            reaperAnim.Play("Reaper-Move");
            playerSoul.transform.position = playerCar.transform.position;
            // A single impulse of (12, 8) throws the car up and to the right, and the car object
            // is removed three seconds later.
            carRb.AddForce(new Vector3(12f, 8f, 0), ForceMode2D.Impulse);
            Destroy(playerCar, 3f);
            eventState++;
        }

        if(eventState == 5)
        {
            storyText.color = new Color(1, .2f, .2f);
            storyText.text = "\"Muah hah hah hah hah!\"";
            if (rimReaper.transform.position.x <= 35)
            {
                rimReaper.transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
            }
            else
            {
                eventState++;
            }
        }
        
        if(eventState == 6)
        {
            // The overlay fades back at the same 0.005 step until alpha drops below 0.05.
            if(sr.color.a >= .05f)
            {
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - .005f);
            }
            else
            {
                transmissionAnim.Play("Grow");
                eventState++;
            }
        }

        if(eventState == 7)
        {
            storyText.color = new Color(1, 1, 1);
            storyText.text = "A Transmission's soul dies without its car. Help find its host!";
            eventState++;
        }

        if(eventState == 8)
        {
            // Incrementing right after starting the coroutine keeps it from being started again
            // next tick, and state 9 then waits for it.
            StartCoroutine(DelayForMessage());
            eventState++;
        }

        if(eventState == 9)
        {

        }

        if(eventState == 10)
        {
            // Rising 0.01 per tick, the overlay becomes nearly opaque before the main menu is
            // loaded.
            if (sr.color.a <= .99f)
            {
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + .01f);
            }
            else
            {
                SceneManager.LoadScene("Main Menu");
            }
        }
    }
    

    IEnumerator DelayForMessage()
    {
        // After three seconds the soul shrinks and the scene moves on to the final fade.
        yield return new WaitForSeconds(3);
        transmissionAnim.Play("Shrink");
        eventState++;
    }

    void AddToEventState()
    {
        eventState += 1;
    }
}
