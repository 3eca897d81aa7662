using UnityEngine.SceneManagement;
using UnityEngine;

public class MenuScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadSettings(){
        // Additive so the main menu stays loaded beneath and closescene can unload just this
        // scene.
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    public void LoadLevels(){
        SceneManager.LoadScene("LevelSelect", LoadSceneMode.Additive);
    }

    public void QuitApplication(){
        Application.Quit();
    }
}
