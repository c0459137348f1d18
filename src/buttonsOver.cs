/*
 * Plays the hover clip at 0.7 volume through this object's AudioSource, which Start fetches first.
 */
using UnityEngine;

public class buttonsOver : MonoBehaviour
{
    AudioSource myAudioSource;
    public AudioClip mouseOverSFX;
    public AudioClip clickSFX;

    public void Start()
    {
        myAudioSource = GetComponent<AudioSource>();
    }

    public void SoundHover()
    {
        myAudioSource.PlayOneShot(mouseOverSFX, 0.7F);
    }
}
