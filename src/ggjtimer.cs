/*
 * Runs a 300-tick intro that fades a transition image out, fades it back in over the last 51
 * ticks, then loads the Cinematic scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ggjtimer : MonoBehaviour {

    public int timer;
    private bool hasFadedIn;
    public Image transition;
	// Use this for initialization
	void Start () {
		timer=300;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		timer--; 

        if (!hasFadedIn) 
        {
            transition.color = new Color(transition.color.r, transition.color.g, transition.color.b, transition.color.a - .05f);
        }

        // Lowering of alpha stops once timer reaches 270, after 30 ticks of 0.05 each.
        if (timer <= 270)
        {
            hasFadedIn = true;
        }

        if (timer <= 50)
        {
            transition.color = new Color(transition.color.r, transition.color.g, transition.color.b, transition.color.a + .05f);
        }

		if(timer==0){
			SceneManager.LoadScene("Cinematic", LoadSceneMode.Single);	

    }
	}
}
