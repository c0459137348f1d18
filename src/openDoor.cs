using UnityEngine;

public class openDoor : MonoBehaviour
{
    public bool haveKey;

    private void OnTriggerEnter(Collider other)
    {
        // Without the key bought in the shop the door stays shut.
        if (other.CompareTag("Player") && haveKey)
        {
            GetComponent<Animator>().SetBool("open", true);
        }
    }
}
