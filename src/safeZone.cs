/*
 * Trigger volume that treats the player as sheltered inside a cabin. Entering stops two chasers
 * from following. It puts the cabin front, roof and door into their "inside" animator state with
 * fade materials, and clears the note animator's "outside" flag. Leaving reverses each of these
 * and restarts the chase. The swap back to opaque materials waits 0.3 s in leaveHouse, and the
 * fireplace flag is raised by OnTriggerStay while the player stays in the volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class safeZone : MonoBehaviour
{
    public Animator fireplaceAnim;
    public GameObject enemy, wendigo;
    public GameObject cabinFront;
    public Animator cabinFrontAnim;
    public Material cabinFrontOpaque, cabinFrontFade;
    public GameObject cabinRoof;
    public Animator cabinRoofAnim;
    public Material cabinRoofOpaque, cabinRoofFade;
    public GameObject cabinDoor;
    public Animator cabinDoorAnim;
    public Material cabinDoorOpaque, cabinDoorFade;
    public Animator clownNoteAnim;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // A leaveHouse still pending from a quick exit would put the opaque materials back.
            StopAllCoroutines();
            enemy.GetComponent<enemyController>().followPlayer = false;
            wendigo.GetComponent<wendigoController>().followPlayer = false;

            cabinFrontAnim.SetBool("inside", true);
            cabinFront.GetComponent<MeshRenderer>().material = cabinFrontFade;
            cabinRoofAnim.SetBool("inside", true);
            cabinRoof.GetComponent<MeshRenderer>().material = cabinRoofFade;
            cabinDoorAnim.SetBool("inside", true);
            cabinDoor.GetComponent<MeshRenderer>().material = cabinDoorFade;

            clownNoteAnim.SetBool("outside", false);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The fireplace parameter is "Inside" with a capital I, unlike the cabin animators'
            // "inside". Exit clears it here, and OnTriggerStay raises it again on the next physics
            // step if the player is inside once more.
            fireplaceAnim.SetBool("Inside", false);
            enemy.GetComponent<enemyController>().followPlayer = true;
            wendigo.GetComponent<wendigoController>().followPlayer = true;

            cabinFrontAnim.SetBool("inside", false);
            cabinRoofAnim.SetBool("inside", false);
            cabinDoorAnim.SetBool("inside", false);
            // The fade materials stay on during the 0.3 s wait, while the animators leave the
            // inside state.
            StartCoroutine(leaveHouse());
            clownNoteAnim.SetBool("outside", true);
        }
    }

    IEnumerator leaveHouse()
    {
        yield return new WaitForSeconds(0.3f);
        cabinFront.GetComponent<MeshRenderer>().material = cabinFrontOpaque;
        cabinRoof.GetComponent<MeshRenderer>().material = cabinRoofOpaque;
        cabinDoor.GetComponent<MeshRenderer>().material = cabinDoorOpaque;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            fireplaceAnim.SetBool("Inside", true);
        }
    }
}
