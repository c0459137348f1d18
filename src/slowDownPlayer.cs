/*
 * While the shadow chases and the player stays in this trigger, the player's speed drops by 0.4
 * every 0.4 s. beingSlowedDown is cleared 2 s after the chase ends or the player leaves. Leaving
 * also restores regularSpeed unless the player is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class slowDownPlayer : MonoBehaviour
{
    public playerController playerController;
    public shadowMonsterController shadowMonsterController;
    public bool attacking, onRange;
    public float cd;

    private void Update()
    {
        if (shadowMonsterController.followPlayer)
        {
            attacking = true;
        }
        else
        {
            attacking = false;
            StartCoroutine(canRunAgain());
        }

        if (attacking)
        {
            cd -= Time.deltaTime;
        }

        // cd ticks down only while attacking. Example: two seconds in range remove about 2.0 from
        // speed, in five steps of 0.4.
        if (cd <= 0f && onRange == true)
        {
            cd = 0.4f;
            playerController.speed -= 0.4f;
            playerController.beingSlowedDown = true;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && attacking == true)
        {
            onRange = true;
            // This cancels any pending canRunAgain, so beingSlowedDown stays set while the player
            // remains in range.
            StopAllCoroutines();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            onRange = false;
            StartCoroutine(canRunAgain());
            CancelInvoke("ReduceSpeed");
            if (!playerController.isRunning)
            {
                playerController.speed = playerController.regularSpeed;
            }
        }
    }

    IEnumerator canRunAgain()
    {
        yield return new WaitForSeconds(2f);
        playerController.beingSlowedDown = false;
    }
}
