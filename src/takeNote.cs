/*
 * A pickup note that takes two presses. While the player is in the trigger, the outline shows.
 * Interact or the gamepad south button hides the world note and opens its UI. fToExit shows the
 * prompt 2.6 s later, and a second press plays the exit animation and destroys this object after 3
 * s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class takeNote : MonoBehaviour
{
    public GameObject note, outline, noteUI, fButton;

    public Animator noteAnim;
    public AudioSource source;
    public AudioClip take, hide;

    private bool insideTrigger;
    private bool waitingToPress;
    private bool taken;

    void Update()
    {
        if (insideTrigger && Input.GetButtonDown("Interact") || (Gamepad.current != null && insideTrigger && Gamepad.current.buttonSouth.wasPressedThisFrame))
        {
            GetComponent<BoxCollider>().enabled = false;
            // This is cleared here rather than left to an exit event, so the pickup cannot repeat
            // and the outline goes off at the end of this same Update.
            insideTrigger = false;
            source.PlayOneShot(take);
            note.SetActive(false);
            noteUI.SetActive(true);
            StartCoroutine(fToExit());
        }
        if (waitingToPress && Input.GetButtonDown("Interact") && taken == false || (Gamepad.current != null && waitingToPress && Gamepad.current.buttonSouth.wasPressedThisFrame && taken == false))
        {
            // waitingToPress stays true until destruction, so taken is what limits the dismiss to
            // one press.
            taken = true;
            source.PlayOneShot(hide);
            fButton.SetActive(false);
            noteAnim.Play("noteUIExit");
            Destroy(gameObject, 3f);
        }

        if (insideTrigger == true) outline.SetActive(true);
        else outline.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            insideTrigger = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            insideTrigger = false;
        }
    }

    IEnumerator fToExit()
    {
        yield return new WaitForSeconds(2.6f);
        fButton.SetActive(true);
        waitingToPress = true;
    }
    
}
