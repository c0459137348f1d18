using System.Collections;
using UnityEngine;

public class playerController : MonoBehaviour
{
    public float speed, regularSpeed, runSpeedMultiplier;
    public bool isRunning, isDead, timeIsRunning, beingSlowedDown;
    /// <summary>
    /// Set by the shop while it holds the Start input, so pauseGame ignores it.
    /// </summary>
    public bool pauseDelay;

    void Update()
    {
        if (isDead)
        {
            return;
        }

        // Set every frame while Run is held and not slowed down; reset once when running stops.
        if (Input.GetButton("Run") && !beingSlowedDown)
        {
            isRunning = true;
            speed = regularSpeed * runSpeedMultiplier;
        }
        else if (isRunning)
        {
            isRunning = false;
            speed = regularSpeed;
        }

        transform.position = transform.position + new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * speed * Time.deltaTime;
    }

    public void pauseCD()
    {
        StartCoroutine(releasePause());
    }

    IEnumerator releasePause()
    {
        // Long enough that the Start press that closed the shop does not also pause.
        yield return new WaitForSeconds(0.2f);
        pauseDelay = false;
    }
}
