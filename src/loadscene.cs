/*
 * Button handlers for the menus, level select, settings and end-of-level screens; each plays a
 * menu click through the persistent sound object before changing scenes. End screens
 * (LevelComplete, LevelFailed, GameComplete) are loaded additively over a level. Their handlers
 * unload that overlay, then reload the active level, load the next build index or return to the
 * main menu. In the level select scene this script unlocks buttons from StarController counts.
 * While a level scene is active, it fades in up to three bolt images based on currentLevelStars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class loadscene : MonoBehaviour
{
    public static int currentLevel;
    bool shouldRunCoroutine;
    /// <summary>
    /// Static so its value outlives scene loads; DisplayStarAward reads it to decide how many bolts
    /// to light.
    /// </summary>
    public static int currentLevelStars;
    public GameObject soundController;
    public Button[] levelSelectionButtons;
    public Image[] bolts;

    // Start is called before the first frame update
    void Start()
    {
        // Every handler messages this object, so this scene must be reached while the persistent
        // SoundController exists; otherwise Find returns null.
        soundController = GameObject.Find("SoundController");
      // Build index 15 is treated as the level select scene; only there are buttons unlocked. It
      // opens additively over the menu, so its own scene is checked, not the active one.
      if(gameObject.scene.buildIndex == 15){
          RestrictLevels();
      } 
      // Build indices 4 to 11 are the scenes opened by LoadLevel1 to LoadLevel8; any instance of
      // this script starts the star display while one of them is active.
      if(SceneManager.GetActiveScene().buildIndex == 4 || SceneManager.GetActiveScene().buildIndex == 5 || SceneManager.GetActiveScene().buildIndex == 6 || SceneManager.GetActiveScene().buildIndex == 7 || SceneManager.GetActiveScene().buildIndex == 8 || SceneManager.GetActiveScene().buildIndex == 9 || SceneManager.GetActiveScene().buildIndex == 10 || SceneManager.GetActiveScene().buildIndex == 11){
          shouldRunCoroutine = true;
      }
    }

    // Update is called once per frame
    void Update()
    {
        
        // The flag defers the coroutine to the first Update and is then cleared, so the display
        // runs once per instance.
        if(shouldRunCoroutine){
            StartCoroutine(DisplayStarAward());
            shouldRunCoroutine = false;
        }
    }

    /// <summary>
    /// The click is played before DIE because SendMessage runs synchronously. The single-mode load
    /// of Main Menu then replaces every loaded scene, including the overlay being unloaded.
    /// </summary>
    public void GetMenu(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("LevelComplete");
        soundController.SendMessage("DIE");
        SceneManager.LoadScene("Main Menu");
        
    }

    public void FailedGetMenu(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("LevelFailed");
        soundController.SendMessage("DIE");
        SceneManager.LoadScene("Main Menu");
    }

    public void CompleteGetMenu(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("GameComplete");
        soundController.SendMessage("DIE");
        SceneManager.LoadScene("Main Menu");
    }

    public void GetSettings(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    public void GetLevelSelect(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene("LevelSelect", LoadSceneMode.Additive);
    }

    public void RetryLevel(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("LevelComplete");
        // The overlay is unloaded first, then the active scene (the level underneath) is reloaded
        // in single mode.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void FailedRetryLevel(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("LevelFailed");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void CompleteRetryLevel(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("GameComplete");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadNextLevel(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.UnloadSceneAsync("LevelComplete");
        // Assumes levels have consecutive build indices; for example, finishing index 5 loads 6.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }

    public void LoadLevel1(){
        soundController.SendMessage("PlayMenuEffect",1);
        // Level n is build index n + 3, so LoadLevel1 loads 4 and LoadLevel8 loads 11. Single mode
        // also drops the additive level-select overlay.
        SceneManager.LoadScene(4);
    }

    public void LoadLevel2(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(5);
    }

    public void LoadLevel3(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(6);
    }

    public void LoadLevel4(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(7);
    }

    public void LoadLevel5(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(8);
    }

    public void LoadLevel6(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(9);
    }

    public void LoadLevel7(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(10);
    }

    public void LoadLevel8(){
        soundController.SendMessage("PlayMenuEffect",1);
        SceneManager.LoadScene(11);
    }

    /// <summary>
    /// Button i becomes interactable once the matching level count, starting with levelOneStars for
    /// index 0, holds a star. Buttons are never disabled here, so their locked state must be set in
    /// the scene. The array needs at least seven entries.
    /// </summary>
    void RestrictLevels(){
        if(StarController.levelOneStars >= 1){
            levelSelectionButtons[0].interactable = true;
        }
        if(StarController.levelTwoStars >= 1){
            levelSelectionButtons[1].interactable = true;
        }
        if(StarController.levelThreeStars >= 1){
            levelSelectionButtons[2].interactable = true;
        }
        if(StarController.levelFourStars >= 1){
            levelSelectionButtons[3].interactable = true;
        }
        if(StarController.levelFiveStars >= 1){
            levelSelectionButtons[4].interactable = true;
        }
        if(StarController.levelSixStars >= 1){
            levelSelectionButtons[5].interactable = true;
        }
        if(StarController.levelSevenStars >= 1){
            levelSelectionButtons[6].interactable = true;
        }
    }

    /// <summary>
    /// Reveals bolts at 0.8 s intervals of scaled time by setting alpha to 1, so the bolt images
    /// should start transparent. The first bolt always lights. With currentLevelStars at 2, bolts
    /// appear at 0.8 s and 1.6 s and the third stays hidden.
    /// </summary>
    IEnumerator DisplayStarAward() { 
        yield return new WaitForSeconds(0.8f);

        Debug.Log("Co RUn");
        bolts[0].color = new Color(bolts[0].color.r, bolts[0].color.g, bolts[0].color.b, 1.0f);
        yield return new WaitForSeconds(0.8f);

        if(currentLevelStars > 1){
            bolts[1].color = new Color(bolts[1].color.r, bolts[1].color.g, bolts[1].color.b, 1.0f);
        }

        yield return new WaitForSeconds(0.8f);
        if(currentLevelStars > 2){
            bolts[2].color = new Color(bolts[2].color.r, bolts[2].color.g, bolts[2].color.b, 1.0f);
        }
    }

    public void QUIT()
    {
        Application.Quit();
    }
}
