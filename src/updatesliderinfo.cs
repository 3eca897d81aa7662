/*
 * Slider callbacks for the settings scene: each reads its named slider's current value and sends
 * it by message to the persistent SoundController, which stores it and rescales the volumes.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class updatesliderinfo : MonoBehaviour
{
    public GameObject slider;

    public Slider slidervalue;
    public GameObject soundController;
    // Start is called before the first frame update

    void Start()
    {
        soundController = GameObject.Find("SoundController");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SubmitMasterSlider(){
        // Each call looks the slider up by name, overwriting the serialized field, so the name
        // must match the one updateSliders writes to.
        slider = GameObject.Find("MasterSlide");
        slidervalue = slider.GetComponent<Slider>();
        soundController.SendMessage("setMaster",slidervalue.value);
    }

    public void SubmitEffectSlider(){
        slider = GameObject.Find("SoundSlide");
        slidervalue = slider.GetComponent<Slider>();
        soundController.SendMessage("setEffects",slidervalue.value);
    }

    public void SubmitMusicSlider(){
        slider = GameObject.Find("MusicSlide");
        slidervalue = slider.GetComponent<Slider>();
        soundController.SendMessage("setMusic",slidervalue.value);
    }

    public void ChangeUI(){
        soundController.SendMessage("ChangeUI");
    }
}
