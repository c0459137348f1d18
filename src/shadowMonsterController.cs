/*
 * Drives the shadow that candleMonster spawns: it chases the player on the NavMesh while
 * followPlayer is set. It hides either 30 s after runHide starts the countdown or 1 s after
 * catching the player. Hiding plays the exit animations, restores the player's regular speed and,
 * 5 s later, resets the shadow to its start position. The same reset refills the candle timer,
 * requests a relight and deactivates the object. Because runHide is set before deactivation, the
 * next time the object is active its Update starts a fresh 30 s countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class shadowMonsterController : MonoBehaviour
{
    public playerController playerController;
    public candleMonster candleMonster;
    public Transform player;
    Vector3 originalPos;
    public Transform monster;
    float defaultSpeed;
    public Animator shadowAnim, circleShadow,shadowSound;
    public GameObject circleShadowObj;
    public bool followPlayer, runHide;
    NavMeshAgent agent;

    public GameObject gameOverPanel;
    public GameObject retryFirstButton;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        defaultSpeed = agent.speed;
        originalPos = transform.position;
    }

    void Update()
    {
        // runHide is a one-shot request, and clearing it in the same frame keeps it to a single
        // hide coroutine.
        if (runHide)
        {
            StartCoroutine(hide());
            runHide = false;
        }

        if (followPlayer)
        {
            agent.SetDestination(player.position);
        }


        // This mirrors the sprite to face the direction of travel, at scale 0.18. Zero x velocity
        // keeps the last facing.
        if (agent.velocity.x > 0f)
        {
            monster.localScale = new Vector3(-0.18f, monster.localScale.y, monster.localScale.z);
        }
        else if (agent.velocity.x < 0f)
        {
            monster.localScale = new Vector3(0.18f, monster.localScale.y, monster.localScale.z);
        }
    }


    IEnumerator hide()
    {
        yield return new WaitForSeconds(30f);
        goHide();
    }

    IEnumerator restartMonster()
    {
        yield return new WaitForSeconds(5f);
        transform.position = originalPos;
        // At the timer's maximum all candles read as lit again.
        this.candleMonster.GetComponent<candleMonster>().timer = candleMonster.maxTimer;
        this.candleMonster.GetComponent<candleMonster>().restartCandle = true;
        agent.speed = defaultSpeed;
        circleShadowObj.SetActive(false);
        runHide = true;
        // Deactivation comes last because Unity stops an object's coroutines when it goes
        // inactive.
        this.gameObject.SetActive(false);
    }




    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            StartCoroutine(goHideCoroutine());
            this.gameObject.GetComponent<AudioSource>().Play();
            shadowAnim.SetTrigger("attack");
            // Zero speed freezes the shadow during the 1 s before goHide. Disabling the collider
            // stops this catch from firing again.
            agent.speed = 0;
            this.playerController.GetComponent<playerController>().isDead = true;
            gameOverPanel.SetActive(true);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(retryFirstButton);
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void goHide()
    {
        followPlayer = false;
        agent.speed = 0f;
        circleShadowObj.SetActive(true);
        circleShadow.Play("circleShadowOut");
        shadowSound.Play("shadowMonsterSoundOut");
        shadowAnim.SetTrigger("hide");
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
        // This undoes the speed cuts applied by slowDownPlayer.
        this.playerController.GetComponent<playerController>().speed = this.playerController.GetComponent<playerController>().regularSpeed;
        StartCoroutine(restartMonster());
    }

    IEnumerator goHideCoroutine()
    {
        yield return new WaitForSeconds(1f);
        goHide();
        Cursor.visible = true;
    }
}
