/*
 * Moves a NavMesh enemy that either chases the player or loops through waypoints, and mirrors its
 * sprite to face its motion. It kills the player on first contact. With followPlayer set and
 * goHome clear it targets the player every frame; in any other case it advances to the next
 * waypoint once within 0.2 units. After a catch it waits 2.75 s and switches to goHome. Leaving
 * the -60..60 x band deactivates it and restarts loop1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class enemyController : MonoBehaviour
{
    public AudioSource attackSource;
    public Animator waypoint1, waypoint2;
    const float minX = -60f;
    const float maxX = 60f;
    public Transform player;
    public bool followPlayer, goHome;
    public GameObject[] waypoints;
    public loop1 loop1;
    public GameObject loop1Item;
    public Transform monster, ghoulEnemy;
    private NavMeshAgent agent;
    int currentWaypoint = 0;
    public Animator body;
    public GameObject playerController;
    public bool alreadyAttack;
    public GameObject gameOverPanel;
    public GameObject retryFirstButton;
    public clownController clownController;
    bool soundedAlready;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (followPlayer && !goHome)
        {
            agent.SetDestination(player.position);
        }
        else if (followPlayer && goHome)
        {
            if (waypoints.Length > 0 && agent.remainingDistance < 0.2f)
            {
                // The index is advanced before use, so from 0 with three waypoints the order is 1,
                // 2, 0, 1 and so on.
                currentWaypoint = (currentWaypoint + 1) % waypoints.Length;
                agent.SetDestination(waypoints[currentWaypoint].transform.position);
            }
        }
        else
        {
            if (waypoints.Length > 0 && agent.remainingDistance < 0.2f)
            {
                currentWaypoint = (currentWaypoint + 1) % waypoints.Length;
                agent.SetDestination(waypoints[currentWaypoint].transform.position);
            }
        }

        // Moving right sets x scale to -0.2 and moving left sets 0.2. Zero x velocity keeps the
        // last facing.
        if (agent.velocity.x > 0f)
        {
            monster.localScale = new Vector3(-0.2f, monster.localScale.y, monster.localScale.z);
        }
        else if (agent.velocity.x < 0f)
        {
            monster.localScale = new Vector3(0.2f, monster.localScale.y, monster.localScale.z);
        }

        // The lines after SetActive(false) still run in this call. Deactivating only stops later
        // Update calls.
        if (this.transform.position.x < minX || this.transform.position.x > maxX)
        {
            goHome = false;
            this.gameObject.SetActive(false);
            waypoint1.SetBool("leave", false);
            waypoint2.SetBool("leave", false);
            loop1Item.SetActive(true);
            this.loop1.StartLoop1();
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // soundedAlready is only ever set to true, so this component kills the player at most
        // once.
        if (other.gameObject.CompareTag("Player") && !soundedAlready)
        {
            soundedAlready = true;

            body.SetTrigger("attack");
            body.SetBool("Move", false);
            attackSource.Play();
            this.playerController.GetComponent<playerController>().isDead = true;
            StartCoroutine(moveNow());
            gameOverPanel.SetActive(true);
            // Clearing the selection and then setting it makes the retry button the focused
            // control for keyboard or gamepad input.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(retryFirstButton);
            // A coin flip chooses between the two clickerHead animation variants.
            if (Random.value < 0.5f)
            {
                body.SetBool("clickerHead", false);
            }
            else
            {
                body.SetBool("clickerHead", true);
            }
        }
    }

    /// <summary>
    /// With followPlayer false, Update takes the waypoint branch. The cursor is shown for the
    /// game-over panel.
    /// </summary>
    IEnumerator moveNow()
    {
        yield return new WaitForSeconds(2.75f);
        followPlayer = false;
        goHome = true;
        body.SetBool("Move", true);
        Cursor.visible = true;
    }
}
