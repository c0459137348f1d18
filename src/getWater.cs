/*
 * Lets the player pump water into the water amount on the gameManager's moneyCount while standing
 * in the trigger and holding Interact or the gamepad south button. Each physics step adds
 * refillSpeed × deltaTime, drives the handle and bucket animators and the pump sound, and hides
 * the hold prompt. Releasing the button shows the prompt again, and being near full or leaving
 * switches everything off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class getWater : MonoBehaviour
{
    public GameObject gameManager;

    public GameObject sfx;

    public int refillSpeed;
    public Animator handle;
    public Animator bucket;

    public GameObject vialWaterEdge;
    public GameObject holdF;

    private void Start()
    {
        // This overrides any inspector value. At 8 per second, filling a gap of 40 units takes 5
        // seconds.
        refillSpeed = 8;
    }

    void OnTriggerStay(Collider other)
    {
        // Refilling runs only while water is at least 0.015 below maxWater. Because each step adds
        // a whole increment, water can end slightly above maxWater.
        if (gameManager.GetComponent<moneyCount>().water <= gameManager.GetComponent<moneyCount>().maxWater - 0.015)
        {
            if (other.CompareTag("Player") && Input.GetButton("Interact") || Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed)
            {
                gameManager.GetComponent<moneyCount>().water += refillSpeed * Time.deltaTime;
                handle.SetBool("spin", true);
                bucket.SetBool("down", true);
                sfx.SetActive(true);
                vialWaterEdge.SetActive(true);
                // A new edgeIn starts on each step the pump runs, so alreadyOut is set to false
                // one second after each of those steps.
                StartCoroutine(edgeIn());
                holdF.SetActive(false);
            } else
            {
                handle.SetBool("spin", false);
                bucket.SetBool("down", false);
                sfx.SetActive(false);
                holdF.SetActive(true);
            }
        }

        // Once full (within the same margin), the pump and prompt shut off even if the button is
        // still held.
        if (gameManager.GetComponent<moneyCount>().water > gameManager.GetComponent<moneyCount>().maxWater - 0.015)
        {
            handle.SetBool("spin", false);
            bucket.SetBool("down", false);
            sfx.SetActive(false);
            holdF.SetActive(false);
        }
        
    }
        

    void OnTriggerExit(Collider other)
    {
        // This runs for any collider that leaves the trigger, not only the Player.
        handle.SetBool("spin", false);
        bucket.SetBool("down", false);
        sfx.SetActive(false);
        holdF.SetActive(false);
    }

    IEnumerator edgeIn()
    {
        yield return new WaitForSeconds(1f);
        gameManager.GetComponent<moneyCount>().alreadyOut = false;
    }
}
