/*
 * Starts the assigned sound and particle effect together whenever sawerSound is called.
 */
using UnityEngine;

public class sawSound : MonoBehaviour
{
    public AudioSource source;
    public ParticleSystem parts;

    public void sawerSound()
    {
        source.Play();
        parts.Play();
    }
}
