/*
 * Syncs the global audio volume with a slider, saved in PlayerPrefs and defaulting to 1 on first
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class volumeManager : MonoBehaviour
{
    public Slider slider;
    public float sliderValue;
    

    // Start is called before the first frame update
    void Start()
    {
        slider.value = PlayerPrefs.GetFloat("volumeAudio", 1);
        AudioListener.volume = slider.value;
    }

    public void ChangeSlider(float valor)
    {
        sliderValue = valor;
        PlayerPrefs.SetFloat("volumeAudio", sliderValue);
        // Uses the slider's own value, not valor.
        AudioListener.volume = slider.value;
    }
}
