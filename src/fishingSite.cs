/*
 * Runs a fishing spot as a sequence of phases, each driven by the player standing in its trigger
 * and pressing Interact or the gamepad south button. The player buys the rod with 8 sticks and 6
 * fibers, casts it, waits 30 to 50 seconds for a bite, reels in, then collects the catch, and the
 * spot returns to the cast phase. Each action clears its own fase flag and disables the
 * BoxCollider, and a coroutine later sets the next flag and re-enables the collider. randomNumber
 * is rolled in CatchFish and read by both selectFish and TakeFish, so the fish that is shown and
 * the reward that is paid come from the same roll. Materials and coins are read from and written
 * to the shared moneyCount component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class fishingSite : MonoBehaviour
{
    /// <summary>
    /// The action methods and their coroutines clear one flag and set the next, so the phases run
    /// Compra, Waiting, Fishing, Catch, Take, then Waiting again. faseFishing has no input branch
    /// in OnTriggerStay, so pressing the button does nothing while the line is out.
    /// </summary>
    public bool faseCompra, faseWaiting, faseFishing, faseCatch, faseTake;

    /// <summary>
    /// onCD limits the not-enough-materials feedback to once per second. onRange tracks whether the
    /// player is inside the trigger, so interactCD knows whether to bring the outlines back.
    /// </summary>
    private bool onCD, onRange;

    private int randomNumber;

    //Script moneyCount
    public moneyCount moneyCount;

    //Componentes de actividades
    public Animator needs;
    public GameObject outline1, outline2, fishingRod, needsObj, rope, hook, fish1, fish2, fish3, wheelTire;

    //Componentes Cañas de pescar
    public Animator fishingRodAnim, fishSplash;
    public ParticleSystem splashPart, fishSplashPart, splashExit, getFish, getCoin;
    public AudioSource takeFishSfx, takeTrashSfx, fishingRodAudio;
    public AudioClip buildFish, throwFish, takeFish, noMaterials;
    public GameObject strugglingAudio;
    public Animator coinUI;

    //COMPONENTE TROFEOS
    public GameObject trophyBig, trophyMid, trophySmall, trophyTrash;
    /// <summary>
    /// Set when the matching fish size is collected; this class only ever sets them to true.
    /// </summary>
    public bool bigCatched, midCatched, smallCatched;

    void OnTriggerStay(Collider other)
    {
        if (faseCompra)
        {
            // && binds tighter than ||, so this reads as (Player and keyboard Interact) or
            // (gamepad present and Player and south button held). The same test guards every phase
            // below.
            if(other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
            {
                // Needs at least 8 sticks and 6 fibers. For example, 8 sticks and 5 fibers falls
                // to the else branch and plays the no-materials sound.
                if(moneyCount.GetComponent<moneyCount>().numStick >= 8 && moneyCount.GetComponent<moneyCount>().numFiber >= 6)
                {
                    Buy();
                } else if(onCD == false)
                {
                    // OnTriggerStay repeats every physics step while the button is held, so this
                    // latch makes the failure sound and the outline hiding happen once until
                    // interactCD clears it a second later.
                    onCD = true;
                    fishingRodAudio.PlayOneShot(noMaterials);
                    outline1.SetActive(false);
                    outline2.SetActive(false);
                    StartCoroutine(interactCD());
                }
            }
        }

        if (faseWaiting)
        {
            if(other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
            {
                ThrowFishingRod();
            }
        }

        if (faseCatch)
        {
            if (other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
            {
                CatchFish();
            }
        }

        if (faseTake)
        {
            if (other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
            {
                TakeFish();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The prompt only appears in a phase that accepts input, so entering while the line is out
        // shows nothing.
        if (faseCompra || faseWaiting || faseCatch || faseTake)
        {
            if (other.CompareTag("Player"))
            {
                onRange = true;
                needs.SetBool("popUp", true);
                outline1.SetActive(true);
                outline2.SetActive(true);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(faseCompra || faseWaiting || faseCatch || faseTake)
        {
            if (other.CompareTag("Player"))
            {
                onRange = false;
                needs.SetBool("popUp", false);
                outline1.SetActive(false);
                outline2.SetActive(false);
            }
        }
    }

    private void Buy()
    {
        faseCompra = false;
        // Disabling the collider stops OnTriggerStay, so a button still held from the purchase
        // cannot cast at once; UseCDBuy re-enables it after 1.8 s.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        needs.SetBool("popUp", false);
        // The check in OnTriggerStay ensures both counts are at least 8 and 6 before this
        // subtraction.
        moneyCount.GetComponent<moneyCount>().numStick -= 8;
        moneyCount.GetComponent<moneyCount>().numFiber -= 6;
        fishingRodAnim.Play("fishingRodBuild");
        fishingRodAudio.PlayOneShot(buildFish);
        // Rope and hook appear 0.5 s into the 1.8 s wait, before the cast phase opens.
        StartCoroutine(activeRopeAndHook());
        fishingRod.GetComponent<SpriteRenderer>().enabled = true;
        outline1.SetActive(false);
        outline2.SetActive(false);
        StartCoroutine(UseCDBuy());
    }

    private IEnumerator activeRopeAndHook()
    {
        yield return new WaitForSeconds(0.5f);
        rope.SetActive(true);
        hook.SetActive(true);
    }

    IEnumerator UseCDBuy()
    {
        yield return new WaitForSeconds(1.8f);
        faseWaiting = true;
        // needsObj is switched off here and is not reactivated anywhere in this class.
        needsObj.SetActive(false);
        GetComponent<BoxCollider>().enabled = true;
    }

    private void ThrowFishingRod()
    {
        faseWaiting = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        fishingRodAnim.SetTrigger("throw");
        fishingRodAudio.PlayOneShot(throwFish);
        outline1.SetActive(false);
        outline2.SetActive(false);
        splashPart.Play();
        faseFishing = true;
        StartCoroutine(lookForFish());
    }

    private IEnumerator lookForFish()
    {
        // A float Random.Range includes both ends, so the bite comes anywhere from 30 to 50
        // seconds after the cast, for example 42.7 s.
        float delay = Random.Range(30f, 50f);
        yield return new WaitForSeconds(delay);
        Debug.Log("Hokeed at " + delay + " seconds");
        fishingRodAnim.SetTrigger("hokeed");
        strugglingAudio.SetActive(true);
        fishSplash.Play("fishSplashParticle");
        fishSplashPart.Play();
        faseFishing = false;
        faseCatch = true;
        // Re-enabling the collider lets the next press reel the fish in.
        GetComponent<BoxCollider>().enabled = true;
    }

    private void CatchFish()
    {
        faseCatch = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        fishingRodAnim.SetTrigger("catch");
        fishingRodAudio.PlayOneShot(takeFish);
        strugglingAudio.SetActive(false);
        outline1.SetActive(false);
        outline2.SetActive(false);
        fishSplashPart.Stop();
        fishSplash.SetTrigger("catched");
        splashExit.Play();
        // An integer Random.Range excludes its upper bound, so this yields 0 to 9. A roll of 0 is
        // trash (10%), 1–3 a small fish (30%), 4–7 a medium fish (40%) and 8–9 the big fish (20%).
        randomNumber = Random.Range(0, 10);
        // This only shows the caught object; the reward waits for TakeFish, which reads the same
        // randomNumber.
        selectFish();
        StartCoroutine(goTake());
    }

    IEnumerator goTake()
    {
        // Two seconds after reeling in, the collider reopens so the catch can be collected.
        yield return new WaitForSeconds(2f);
        faseCatch = false;
        faseTake = true;
        GetComponent<BoxCollider>().enabled = true;
    }

    private void TakeFish()
    {
        faseTake = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        outline1.SetActive(false);
        outline2.SetActive(false);
        // The four ranges don't overlap, so exactly one branch runs for any roll from 0 to 9.
        // Trash pays nothing, a small fish 120, a medium fish 220 and the big fish 320 coins, and
        // each hides the object that selectFish showed.
        if (randomNumber <= 0)
        {
            Debug.Log("Basura!");
            wheelTire.SetActive(false);
            getFish.Play();
            takeTrashSfx.Play();
            trophyTrash.SetActive(true);
        }

        if (randomNumber >= 1 && randomNumber <= 3)
        {
            Debug.Log("Pez pequeño");
            fish1.SetActive(false);
            moneyCount.GetComponent<moneyCount>().count += 120;
            getFish.Play();
            getCoin.Play();            
            takeFishSfx.Play();
            coinUI.Play("moneyRiseAnim");
            trophySmall.SetActive(true);
            smallCatched = true;
        }

        if (randomNumber >= 4 && randomNumber <= 7)
        {
            Debug.Log("Pez mediano");
            fish2.SetActive(false);
            moneyCount.GetComponent<moneyCount>().count += 220;
            getFish.Play();
            getCoin.Play();
            takeFishSfx.Play();
            coinUI.Play("moneyRiseAnim");
            trophyMid.SetActive(true);
            midCatched = true;
        }

        if (randomNumber >= 8 && randomNumber <= 10)
        {
            Debug.Log("Trucha!");
            fish3.SetActive(false);
            moneyCount.GetComponent<moneyCount>().count += 320;
            getFish.Play();            
            getCoin.Play();
            takeFishSfx.Play();
            coinUI.Play("moneyRiseAnim");
            trophyBig.SetActive(true);
            bigCatched = true;
        }
        // Returning to faseWaiting reuses the built rod, so later casts need no materials.
        StartCoroutine(goWaiting());
    }

    IEnumerator goWaiting()
    {
        yield return new WaitForSeconds(0.5f);       
        faseWaiting = true;
        GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Uses the same bands as TakeFish, and each branch returns after activating its object.
    /// </summary>
    private void selectFish()
    {
        if (randomNumber <= 0)
        {
            Debug.Log("Basura!");
            wheelTire.SetActive(true);
            return;
        }
        if (randomNumber >= 1 && randomNumber <=3)
        {
            Debug.Log("Pez pequeño");
            fish1.SetActive(true);
            return;
        }

        if (randomNumber >= 4 && randomNumber <= 7)
        {
            Debug.Log("Pez mediano");
            fish2.SetActive(true);
            return;
        }

        if (randomNumber >= 8 && randomNumber <= 10)
        {
            Debug.Log("Trucha!");
            fish3.SetActive(true);
        }
    }

    IEnumerator interactCD()
    {
        yield return new WaitForSeconds(1f);
        // OnTriggerExit may have hidden the outlines during the cooldown, so they come back only
        // if the player is still inside.
        if (onRange)
        {
            outline1.SetActive(true);
            outline2.SetActive(true);
        }
        onCD = false;
    }
}
