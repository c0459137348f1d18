/*
 * One-shot scare that fires when the player enters the trigger at the matching time of day. Update
 * counts a cooldown down. An entry made once the cooldown is spent rolls against probability. A
 * hit moves the camera's follow target, plays the sound and activates the animator object;
 * screamDelay later restores the camera, and destroyGameObject removes this object. A miss
 * restarts the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class screamerPercentageAtEnter : MonoBehaviour
{
    public lightCycle lightCycle;
    public CinemachineVirtualCamera virtualCamera;
    public Transform newFollowObj;
    public float timer, timeToRecoverCam, timeToDestroyThis;
    public AudioSource source;
    public GameObject animator;

    public bool dayScreamer, nightScreamer;

    /// <summary>
    /// The floor of -1 keeps an idle countdown from sinking far below zero. Any timer above 600,
    /// including a reset to a larger defaultTimer, is cut to 600 on the next frame.
    /// </summary>
    private float minTimer = -1f;
    private float maxTimer = 600f;

    private float defaultTimer;
    private Transform defaultFollowObj;
    public int probAumentPerTry;
    [Range(0, 100)]
    public int probability;
    
    void Start()
    {
        defaultFollowObj = virtualCamera.m_Follow;
        defaultTimer = timer;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        timer = Mathf.Clamp(timer, minTimer, maxTimer);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (dayScreamer && lightCycle.isNight == false && timer <= 0) //probabilidad de si/no
            {
                // Random.Range on ints excludes the upper bound, so the roll runs from 0 to 100.
                // With probability 30, 31 of 101 rolls succeed, and even probability 0 succeeds on
                // a roll of 0.
                if (Random.Range(0, 101) <= probability)
                {
                    StartCoroutine(screamDelay());
                    StartCoroutine(destroyGameObject());

                    timer = defaultTimer;
                    virtualCamera.m_Follow = newFollowObj;
                    source.Play();
                    animator.SetActive(true);
                }
                
                else
                {
                    timer = defaultTimer;
                    // Only the day branch grows the chance after a miss. From 100 up, every roll
                    // succeeds.
                    probability += probAumentPerTry;
                    Debug.Log("no ha habido suerte");
                }
            }

            if (nightScreamer && lightCycle.isNight == true && timer <= 0)
            {
                if (Random.Range(0, 101) <= probability)
                {
                    StartCoroutine(screamDelay());
                    StartCoroutine(destroyGameObject());

                    timer = defaultTimer;
                    virtualCamera.m_Follow = newFollowObj;
                    source.Play();
                    animator.SetActive(true);
                }
                else
                {
                    timer = defaultTimer;
                    Debug.Log("no ha habido suerte");
                }
            }
        }
    }

    IEnumerator screamDelay()
    {
        yield return new WaitForSeconds(timeToRecoverCam);
        virtualCamera.m_Follow = defaultFollowObj;
    }
    /// <summary>
    /// Destroying the object stops its coroutines, so the camera is restored only if
    /// timeToRecoverCam elapses before timeToDestroyThis.
    /// </summary>
    IEnumerator destroyGameObject()
    {
        yield return new WaitForSeconds(timeToDestroyThis);
        Destroy(gameObject);

    }
}
