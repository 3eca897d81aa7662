using UnityEngine;

public class getsoundvalues : MonoBehaviour
{
    public GameObject soundController;
    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        soundController = GameObject.Find("SoundController");
        // Pushes the stored volumes into the sliders so they show current settings when Settings
        // opens.
        soundController.SendMessage("updateSliders");
    }

    void Update()
    {
        
    }
}
