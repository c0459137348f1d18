/*
 * Plays a random day or night clip from the attached AudioSource at intervals, counting down only
 * while a Player-tagged collider is inside this trigger. The trigger callbacks set a flag that
 * Update reads, and Update calls PlayRandomClip, which picks the clip set, pitch and volume from
 * lightCycle.isNight.
 */
using UnityEngine;

public class randomSoundEveryTime : MonoBehaviour
{
    public lightCycle lightCycle;
    public AudioClip[] dayAudioClips;
    public AudioClip[] nightAudioClips;
    public float soundCD;
    public float dayPitch;
    public float nightPitch;
    public float dayVolume;
    public float nightVolume;
    private AudioSource audioSource;
    private bool isInsideCollider = false;
    public float timer = 0f;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (isInsideCollider)
        {
            timer -= Time.deltaTime;
            if (!lightCycle.isNight)
            {
                // By day the timer loses 0.7 more per second, so it runs 1.7 times faster: with
                // soundCD 3.4, a clip plays every 2 seconds by day and every 3.4 at night.
                timer -= Time.deltaTime*0.7f;
            }
        }
        // This check sits outside the flag, and timer starts at 0, so a clip plays on the first
        // frame.
        if (timer <= 0)
        {
            PlayRandomClip();
            timer = soundCD;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInsideCollider = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInsideCollider = false;
        }
    }

    private void PlayRandomClip()
    {
        if(!lightCycle.isNight && dayAudioClips.Length > 0){
            audioSource.pitch = dayPitch;
            audioSource.volume = dayVolume;
            // Integer Random.Range excludes its upper bound, so the index stays within the array.
            int index =  Random.Range(0,dayAudioClips.Length );
            audioSource.clip = dayAudioClips[index];
            audioSource.Play();   
        }
        if(lightCycle.isNight && nightAudioClips.Length > 0){
            audioSource.pitch = nightPitch;
            audioSource.volume = nightVolume;
            int index =  Random.Range(0,nightAudioClips.Length );
            audioSource.clip = nightAudioClips[index];
            audioSource.Play();  
        }
        
    }
}
