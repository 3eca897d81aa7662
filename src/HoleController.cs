using UnityEngine;

public class HoleController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bumper" || other.tag == "Jumper" || other.tag == "Booster")
        {
            // ExitCar runs first, so the soul spawns and the camera reattaches before the car is
            // removed.
            other.SendMessage("ExitCar");
            Destroy(other.gameObject);
        }

    }
}
