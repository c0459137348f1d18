/*
 * Spawns a random pickup (stick, fiber or iris coin), shown together with a crow object, and hands
 * it to the player on interaction. Update waits for playerController.timeIsRunning; then, after
 * timeToStart, the GenerateRandomNumber loop runs forever and rolls every timeToGenerateAgain
 * seconds while no item is waiting. A successful roll sets filled and shows the crow; the item
 * appears and this object's BoxCollider is enabled after 3 s, and the crow group is hidden after 6
 * s. OnTriggerStay then credits the matching count on moneyCount, unlocks that item in the
 * recycler and clears filled so rolling resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class itemGen : MonoBehaviour
{
    public moneyCount moneyCount;
    public playerController playerController;

    //JuntaEntidades de cuervos
    public GameObject crowGiveEntity;
    //Objetos a dar
    public GameObject stickItem, fiberItem, irisCoinItem;
    public GameObject stickCrow, fiberCrow, irisCrow;
    public GameObject outlineStick, outlineFiber, outlineIrisCoin, stickIcon, fiberIcon, irisCoinIcon;
    public GameObject stickRecycler, fiberRecycler, coinRecycler;

    /// <summary>
    /// True while an item is spawned and not yet collected; it blocks new selections.
    /// </summary>
    public bool filled;

    /// <summary>
    /// A value of 1–3 means an item was just chosen. Its branch flips it to −1, −2 or −3, which
    /// marks the pending item for pickup and keeps the later ifs in the same pass from matching.
    /// </summary>
    public int randomSelectItem;

    public float timeToStart, timeToGenerateAgain;

    /// <summary>
    /// Latch so the start coroutine is launched only once.
    /// </summary>
    private bool actived;

    public recycler recycler;

    void Update()
    {
        if(playerController.GetComponent<playerController>().timeIsRunning && actived == false)
        {
            actived = true;
            StartCoroutine(TimeToStartGenerating());
        }
    }

    IEnumerator TimeToStartGenerating()
    {
        yield return new WaitForSeconds(timeToStart);
        StartCoroutine(GenerateRandomNumber());
    }

    IEnumerator GenerateRandomNumber()
    {
        while(true)
        {
            // While an item waits, randomSelectItem stays negative, so none of the branches below
            // match and the pass only waits.
            if(filled == false)
            {
                // An integer range, so 1, 2 or 3 with equal odds.
                randomSelectItem = Random.Range(1, 4);
                outlineStick.SetActive(false);
                outlineFiber.SetActive(false);
                outlineIrisCoin.SetActive(false);
            }

            //Stick selected
            if (randomSelectItem == 1)
            {
                Debug.Log("Stick Selected");
                randomSelectItem = -1;

                // 0–100 gives 101 values, so success is 5/101, about 5%. Combined with the 1-in-3
                // selection, a stick appears on about 1.65% of rolls.
                if (Random.Range(0, 101) < 5)
                {
                    Debug.Log("Success Stick");
                    filled = true;
                    crowGiveEntity.SetActive(true);
                    stickCrow.SetActive(true);
                    StartCoroutine(stickGen());
                    StartCoroutine(disableMover());
                } else
                {
                    Debug.Log("Failed Stick");
                }
            }

            //Fiber selected
            if (randomSelectItem == 2)
            {
                Debug.Log("Fiber Selected");
                randomSelectItem = -2;

                // 47 of 1001 values succeed, about 4.7%.
                if (Random.Range(0, 1001) < 47)
                {
                    Debug.Log("Success Fiber");
                    filled = true;
                    crowGiveEntity.SetActive(true);
                    fiberCrow.SetActive(true);
                    StartCoroutine(fiberGen());
                    StartCoroutine(disableMover());
                } else
                {
                    Debug.Log("Failed Fiber");
                }
            }

            //Iris Coin selected
            if (randomSelectItem == 3)
            {
                Debug.Log("IrisCoin Selected");
                randomSelectItem = -3;

                // Only 0 out of 101 values succeeds, about 1%.
                if (Random.Range(0, 101) < 1)
                {
                    Debug.Log("Success IrisCoin");
                    filled = true;
                    crowGiveEntity.SetActive(true);
                    irisCrow.SetActive(true);
                    StartCoroutine(coinGen());
                    StartCoroutine(disableMover());
                } else
                {
                    Debug.Log("Failed IrisCoin");
                }
                
            }

            yield return new WaitForSeconds(timeToGenerateAgain);
        }
    }

    IEnumerator stickGen()
    {
        yield return new WaitForSeconds(3f);
        stickItem.SetActive(true);
        stickCrow.SetActive(false);
        // The collider is what allows pickup, and it opens only once the item is visible.
        GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator fiberGen()
    {
        yield return new WaitForSeconds(3f);
        fiberItem.SetActive(true);
        fiberCrow.SetActive(false);
        GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator coinGen()
    {
        yield return new WaitForSeconds(3f);
        irisCoinItem.SetActive(true);
        irisCrow.SetActive(false);
        GetComponent<BoxCollider>().enabled = true;
    }

    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
        {
            // Clearing filled lets the next loop pass roll again. Disabling the collider ends
            // OnTriggerStay, so a held button collects once.
            filled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<AudioSource>().Play();
            // The negative code decides which item is credited, hidden and unlocked.
            if (randomSelectItem == -1)
            {
                moneyCount.GetComponent<moneyCount>().numStick++;
                stickIcon.SetActive(true);
                stickRecycler.SetActive(true);
                stickItem.SetActive(false);
                recycler.stickUnlock = true;
            }
            if (randomSelectItem == -2)
            {
                moneyCount.GetComponent<moneyCount>().numFiber++;
                fiberIcon.SetActive(true);
                fiberRecycler.SetActive(true);
                fiberItem.SetActive(false);
                recycler.fiberUnlock = true;
            }
            if (randomSelectItem == -3)
            {
                moneyCount.GetComponent<moneyCount>().numIrisCoin++;
                irisCoinIcon.SetActive(true);
                coinRecycler.SetActive(true);
                irisCoinItem.SetActive(false);
                recycler.coinUnlock = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            outlineStick.SetActive(true);
            outlineFiber.SetActive(true);
            outlineIrisCoin.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            outlineStick.SetActive(false);
            outlineFiber.SetActive(false);
            outlineIrisCoin.SetActive(false);
        }
    }

    IEnumerator disableMover()
    {
        // Fires 6 s after a success, which is 3 s after the item appears.
        yield return new WaitForSeconds(6f);
        crowGiveEntity.SetActive(false);
    }
}
