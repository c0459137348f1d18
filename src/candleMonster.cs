/*
 * Counts a candle timer down toward summoning the shadow monster. The timer falls at 1.56 per
 * second while the player is inside this trigger and rises at 0.6 per second outside, in both
 * cases only while timeWorking is set. It is clamped to -60..100. Dropping to 66 and then 33
 * snuffs the third and second candles with smoke and one sound each. Landing in the 0 to -0.9
 * window snuffs the first candle, spawns the shadow and starts its chase. All candles come back
 * once another component sets restartCandle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class candleMonster : MonoBehaviour
{
    AudioSource audioSource;
    public GameObject candleLight1, candleLight2, candleLight3;
    public GameObject smokePart1, smokePart2, smokePart3, shadowMonster, shadowBed;
    public Animator shadowMonsterAnim, shadowBedAnim, shadowSound;
    public bool insideHouse, timeWorking, restartCandle;
    public float timer;
    public const float minTimer = -60f;
    public const float maxTimer = 100f;
    bool played1 = false;
    bool played2 = false;
    bool played3 = false;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (insideHouse)
        {
            if (timeWorking)
            {
                // Example: ten seconds inside take 15.6 off the timer, and regaining that outside
                // takes 26 seconds.
                timer -= 1.56f * Time.deltaTime;
            }
        }
        else
        {
            if (timeWorking)
            {
                timer += 0.6f * Time.deltaTime;
            }
        }
        // The clamp keeps the timer in -60..100. At the summon, a timer at -0.5 drops to -55.5,
        // which stays inside that range.
        timer = Mathf.Clamp(timer, minTimer, maxTimer);

        if (timer <= 66f)
        {
            candleLight3.SetActive(false);
            smokePart3.SetActive(true);
            // played1 limits the sound to one play per crossing below 66. It clears when the timer
            // rises above 66, so a later dip plays it again.
            if (!played1)
            {
                audioSource.Play();
                played1 = true;
            }
        }
        else
        {
            candleLight3.SetActive(true);
            smokePart3.SetActive(false);
            played1 = false;
        }

        if (timer <= 33f)
        {
            candleLight2.SetActive(false);
            smokePart2.SetActive(true);
            if (!played2)
            {
                audioSource.Play();
                played2 = true;
            }
        }
        else
        {
            candleLight2.SetActive(true);
            smokePart2.SetActive(false);
            played2 = false;
        }

        // The window is much wider than one frame's drop (about 0.026 at 60 fps), so a falling
        // timer lands in it rather than skipping past.
        if (!played3 && timer <= 0f && timer >= -0.9f)
        {
            // Subtracting 55 moves the timer out of the 0..-0.9 window, and played3 holds until the
            // shadow relights the candles, so the timer rising back through it summons nothing.
            timer -= 55f;
            candleLight1.SetActive(false);
            smokePart1.SetActive(true);
            shadowBed.SetActive(true);
            shadowBedAnim.Play("shadowMonsterOut");
            shadowMonster.SetActive(true);
            shadowMonsterAnim.Play("shadowSpawn");
            shadowSound.Play("shadowMonsterSoundIn");
            StartCoroutine(startMoving());


            if (!played3)
            {
                audioSource.Play();
                played3 = true;
            }
        }

        // restartCandle is a one-shot request that relights only the first candle and clears all
        // three sound flags. Candles two and three relight themselves on later frames once the
        // timer is back above 33 and 66.
        if (restartCandle)
        {
            candleLight1.SetActive(true);
            smokePart1.SetActive(false);
            restartCandle = false;
            played1 = false;
            played2 = false;
            played3 = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            insideHouse = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            insideHouse = false;
        }
    }

    /// <summary>
    /// Holds the shadow still for 3.7 seconds after its spawn animation starts. Only then may it
    /// chase, and only then is its collider able to catch the player.
    /// </summary>
    IEnumerator startMoving()
    {
        yield return new WaitForSeconds(3.7f);
        shadowMonster.GetComponent<shadowMonsterController>().followPlayer = true;
        shadowMonster.GetComponent<BoxCollider>().enabled = true;
    }
}
