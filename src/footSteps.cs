/*
 * Plays a footstep sound and a tinted smoke puff for the surface flag that is set when stepSound
 * is called, with random volume and pitch on each step.
 */
using UnityEngine;

public class footSteps : MonoBehaviour
{
    /// <summary>
    /// The flags are checked independently, so if more than one is true, several blocks run in the
    /// same call.
    /// </summary>
    public bool onWood, onCropDirt, onStone;
    public AudioSource source;
    public AudioClip dirtStep, woodStep;
    public ParticleSystem stepSmoke;

    public Color grass, wood, cropDirt;

    public void stepSound()
    {
        if (onWood)
        {
            source.clip = woodStep;
            GetComponent<AudioSource>().volume = Random.Range(0.34f, 0.58f);
            GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);
            GetComponent<AudioSource>().Play();
            stepSmoke.GetComponent<ParticleSystem>().startColor = wood;
            stepSmoke.Play();
        }

        if (onCropDirt)
        {
            source.clip = dirtStep;
            GetComponent<AudioSource>().volume = Random.Range(0.34f, 0.58f);
            GetComponent<AudioSource>().pitch = Random.Range(1.12f, 1.6f);
            GetComponent<AudioSource>().Play();
            stepSmoke.GetComponent<ParticleSystem>().startColor = cropDirt;
            stepSmoke.Play();
        }

        if (onStone)
        {
            // Stone reuses the wood clip but plays it quieter and higher-pitched, with the wood
            // dust colour.
            source.clip = woodStep;
            GetComponent<AudioSource>().volume = Random.Range(0.1f, 0.24f);
            GetComponent<AudioSource>().pitch = Random.Range(1.58f, 1.8f);
            GetComponent<AudioSource>().Play();
            stepSmoke.GetComponent<ParticleSystem>().startColor = wood;
            stepSmoke.Play();
        }


        // Grass is the fallback when no surface flag is set, for example on a plain field with all
        // three flags false.
        if (!onWood && !onCropDirt && !onStone)
        {
            source.clip = dirtStep;
            GetComponent<AudioSource>().volume = Random.Range(0.28f, 0.50f);
            GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.1f);
            GetComponent<AudioSource>().Play();
            stepSmoke.GetComponent<ParticleSystem>().startColor = grass;
            stepSmoke.Play();
        }
    }
}
