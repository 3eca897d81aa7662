using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Closes the additively loaded Settings or LevelSelect scene opened over the menu, so the menu
/// underneath stays loaded.
/// </summary>
public class closescene : MonoBehaviour
{
    Scene scene;
    public GameObject soundController;
    // Start is called before the first frame update
    void Start()
    {
        // Found by name at start; calls below fail if no object named SoundController exists.
        soundController = GameObject.Find("SoundController");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void closesettings()
    {
        soundController.SendMessage("PlayMenuEffect", 1);
        SceneManager.UnloadSceneAsync("Settings");
    }

    public void closeselect()
    {
        soundController.SendMessage("PlayMenuEffect", 1);
        SceneManager.UnloadSceneAsync("LevelSelect");
    }
}
