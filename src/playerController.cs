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

        // Speed is only changed when running starts or stops, so a slow-down keeps its effect.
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
