/*
 * Collects a stick while the player stands in the trigger holding Interact or the gamepad south
 * button. A pickup adds one to numStick, shows its icon and recycler entry, hides the world item
 * and unlocks it in the recycler.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class takeStick : MonoBehaviour
{
    public moneyCount moneyCount;

    public GameObject outlineStick;
    public GameObject stickItem, stickIcon, stickRecycler;
    public recycler recycler;

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && Input.GetButton("Interact") || (Gamepad.current != null && other.CompareTag("Player") && Gamepad.current.buttonSouth.isPressed))
        {
            
            // A held button would match on every stay call; turning off the collider ends those
            // calls, so one pickup counts once.
            GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<AudioSource>().Play();
            moneyCount.GetComponent<moneyCount>().numStick++;
            
            stickIcon.SetActive(true);
            stickRecycler.SetActive(true);
            stickItem.SetActive(false);
            recycler.stickUnlock = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            outlineStick.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            outlineStick.SetActive(false);
        }
    }
}
