/*
 * Bends a grass patch away from the player when a Player-tagged collider enters its trigger. It
 * enlarges the box collider on the animator's object to newSize and plays a random rustle, then
 * restores originalSize when the player leaves.
 */
using UnityEngine;

public class grassPush : MonoBehaviour
{
    public Animator animator;
    public Transform player;
    public Vector3 newSize, originalSize;
    public AudioClip[] sounds;
    AudioSource myAudioSource;

    private void Start()
    {
        myAudioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Player"))
        {
            // A player to the left pushes the grass right; equal x counts as the right side and
            // pushes it left.
            if (player.position.x < transform.position.x)
            {
                animator.SetTrigger("pushRight");
                animator.GetComponent<BoxCollider>().size = newSize;
                Sounds();
            } else
            {
                animator.SetTrigger("pushLeft");
                animator.GetComponent<BoxCollider>().size = newSize;
                Sounds();
            }
        }
        
    }

    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.CompareTag("Player"))
        {
            animator.GetComponent<BoxCollider>().size = originalSize;
        }
    }

    void Sounds()
    {
        // An integer Random.Range excludes the upper bound, so any index from 0 to Length−1 can be
        // picked. sounds must hold at least one clip, or the indexing throws.
        AudioClip clipToPlay = sounds[Random.Range(0, sounds.Length)];
        myAudioSource.pitch = Random.Range(0.7f, 1.3f);
        myAudioSource.PlayOneShot(clipToPlay);
    }
}
