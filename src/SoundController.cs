/*
 * Keeps one audio player alive across scene loads: music plays on musicSource and all effects
 * share effectSource. Each source's volume is mastervalue times its own channel value. Other
 * scripts find the SoundController object and send it messages such as PlayMenuEffect, setMaster
 * or updateSliders, so these public method names act as its interface. ChangeLoopPitch makes the
 * effect loop's pitch follow a speed value.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioClip[] mainCharacter;      
    public AudioClip[] music;  
    public AudioClip[] menuEffects;
    public AudioClip[] carEffects;
    public AudioSource musicSource;
    public AudioSource effectSource;
    public float musicvalue = 1f;
    public float effectvalue = 1f;
    public float mastervalue = 1f;
    public bool showUI = true;
    void Awake()
    {
        // Each new instance resets all three levels to 1, so volumes chosen earlier are lost once
        // DIE destroys this object.
        DontDestroyOnLoad(transform.gameObject);
        musicvalue = 1f;
        effectvalue = 1f;
        mastervalue = 1f;
        PlayMusic(0);
    }

    // Update is called once per frame
    void Update()
    {
        
        // Escape opens LevelFailed on top of whatever is loaded, in any scene where this object
        // exists.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("LevelFailed", LoadSceneMode.Additive);
        }
    }

	public void PlayCharacterEffect(int soundIndex)
	{  
        // Volume is recomputed before each one-shot; for example, master 0.5 and effects 0.8 give
        // 0.4. Because the source is shared, this also changes a car loop that is already playing.
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
		effectSource.PlayOneShot(mainCharacter[soundIndex]);
	}

    public void PlayMenuEffect(int soundIndex)
	{
        
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
		effectSource.PlayOneShot(menuEffects[soundIndex]);
	}

    public void PlayMusic(int soundIndex){
        // Stopping the source and swapping the clip keeps a single music track playing; index 0 is
        // the track that Awake starts.
        musicSource.Stop();
        musicSource.volume = 1f * mastervalue;
        musicSource.volume = musicSource.volume * musicvalue;
        musicSource.clip = music[soundIndex];
        musicSource.Play();
    }
    public void PlayCarEffect(int soundIndex)
	{
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
		effectSource.PlayOneShot(carEffects[soundIndex]);
	}

    public void PlayCarLoop(int soundIndex){
        // The loop plays on the same effectSource as the one-shots, so they share its volume and
        // the pitch set by ChangeLoopPitch.
        effectSource.Stop();
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
        effectSource.clip = carEffects[soundIndex];
        effectSource.Play();
    }

    public void StopLoop(){
        effectSource.Stop();
        effectSource.pitch = 1f;
    }

    /// <summary>
    /// Maps speed to pitch. For example, 50 gives 0.5 and is raised to 1.5, 150 stays at 1.5, and
    /// 400 is capped at 3. For non-negative speeds the result lies between 1 and 3, with a jump
    /// from 1.99 at 99 down to 1 at 100.
    /// </summary>
    public void ChangeLoopPitch(float velocity){
        float multiplier = 1f;
        multiplier = velocity/100f;
        if(multiplier < 1f){
            multiplier += 1f;
        }
        
        if(multiplier > 3.0f){
            multiplier = 3.0f;
        }
        
        if(multiplier != 0.0f){
            effectSource.pitch = multiplier;
        }
         
    }

    /// <summary>
    /// Rescales both sources at once, so a master change is heard on music and effects immediately.
    /// </summary>
    public void setMaster(float master){
        mastervalue = master;
        musicSource.volume = 1f * mastervalue;
        musicSource.volume = musicSource.volume * musicvalue;
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
    }

    public void setEffects(float effects){
        effectvalue = effects;
        effectSource.volume = 1f * mastervalue;
        effectSource.volume = effectSource.volume * effectvalue;
    }

    public void setMusic(float music){
        musicvalue = music;
        musicSource.volume = 1f * mastervalue;
        musicSource.volume = musicSource.volume * musicvalue;
    }

    /// <summary>
    /// Writes the stored levels back into the three sliders so a freshly opened settings scene
    /// shows the current values. Each slider must exist under exactly this name, or Find returns
    /// null.
    /// </summary>
    public void updateSliders(){
        GameObject slider = GameObject.Find("MasterSlide");
        Slider slidervalue = slider.GetComponent<Slider>();
        slidervalue.value = mastervalue;

        slider = GameObject.Find("SoundSlide");
        slidervalue = slider.GetComponent<Slider>();
        slidervalue.value = effectvalue;

        slider = GameObject.Find("MusicSlide");
        slidervalue = slider.GetComponent<Slider>();
        slidervalue.value = musicvalue;
    }

    public void ChangeUI(){
        showUI = !showUI;
    }

    public void DIE(){
        Destroy(this.gameObject);
    }
}
