/*
 * A deer walks on the NavMesh toward waypoint2 or the player, switching between walking and
 * standing on two timers. When the player touches its sphere trigger it roars, becomes the wendigo
 * 0.4 s later and starts chasing 1 s after that. The chase runs at wendigoSpeed with canKill set
 * and the box collider in place of the sphere. Touching the player then kills them. Six seconds
 * into the chase it untransforms and turns back into the deer 0.4 s later. The sphere re-enables
 * only after another 5 s. At night the sphere shrinks, so the deer notices the player only from
 * closer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class wendigoController : MonoBehaviour
{
    public Transform player;
    NavMeshAgent agent;
    public Animator animDeer, animWendigo;
    public bool followPlayer;
    public GameObject waypoint2;
    public GameObject wendigoEntity, deerEntity;
    public Transform deer, wendigo;
    public float deerSpeed, wendigoSpeed;
    public bool canKill;
    public GameObject playerController;
    public GameObject gameOverPanel;
    public bool alreadyAttack;
    public GameObject runStepsSound, roarSound, chaseSound, eatSound;
    public AudioSource biteSound, deerWalkSound;
    public float timeToIdle, timeToWalk;
    float originalTimeToIdle, originalTimeToWalk;
    public lightCycle lightCycle;
    float defaultRadius;
    bool actived;
    bool transforming;
    public GameObject retryFirstButton;


    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        originalTimeToIdle = timeToIdle;
        originalTimeToWalk = timeToWalk;
        defaultRadius = GetComponent<SphereCollider>().radius;
    }

    void Update()
    {
        // Idle/walk cycle, paused while the deer transforms or canKill is set. timeToIdle counts
        // down, then the deer stands while timeToWalk counts down, then walking resumes and both
        // reset.
        timeToIdle -= Time.deltaTime;
        if (timeToIdle <= 0f && canKill == false && !transforming)
        {
            deerWalkSound.Pause();
            animDeer.SetBool("idle", true);
            agent.speed = 0f;
            timeToWalk -= Time.deltaTime;
        }

        // timeToWalk only counts down during the standing phase. With timeToIdle 5 and timeToWalk
        // 2, the deer walks 5 s, stands 2 s, then repeats.
        if (timeToWalk <= 0f && canKill == false && !transforming)
        {
            deerWalkSound.Play();
            agent.speed = deerSpeed;
            animDeer.SetBool("idle", false);

            timeToIdle = originalTimeToIdle;
            timeToWalk = originalTimeToWalk;
        }

        if (followPlayer)
        {
            agent.SetDestination(player.position);
        }
        else
        {
            // With a single waypoint, the deer heads to waypoint2 and keeps re-targeting it once
            // there.
            if (agent.remainingDistance < 0.1f)
            {
                agent.SetDestination(waypoint2.transform.position);
            }
        }

        // Both sprites are mirrored together so the facing carries over when the deer and wendigo
        // swap. The wendigo uses scale 0.226.
        if (agent.velocity.x > 0f)
        {
            deer.localScale = new Vector3(-0.2f, deer.localScale.y, deer.localScale.z);
            wendigo.localScale = new Vector3(-0.226f, wendigo.localScale.y, wendigo.localScale.z);
        }
        else if (agent.velocity.x < 0f)
        {
            deer.localScale = new Vector3(0.2f, deer.localScale.y, deer.localScale.z);
            wendigo.localScale = new Vector3(0.226f, wendigo.localScale.y, wendigo.localScale.z);
        }

        if (followPlayer && alreadyAttack == false)
        {
            // remainingDistance is to the player here, so the bite starts within 1.5 units and
            // plays again each time it ends, until alreadyAttack is set.
            if (agent.remainingDistance < 1.5f)
            {
                animWendigo.SetBool("attack", true);
                if (!biteSound.isPlaying)
                {
                    biteSound.Play();
                }
            }
        }

        if(lightCycle.GetComponent<lightCycle>().isNight)
        {
            // Example: a default radius of 3 becomes about 1.82 at night.
            gameObject.GetComponent<SphereCollider>().radius = defaultRadius / 1.65f;
        }
        else
        {
            gameObject.GetComponent<SphereCollider>().radius = defaultRadius;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Stay fires every physics step, so transforming keeps this branch to one start until
        // startMoving sets canKill.
        if (!canKill && !transforming)
        {
            if (other.CompareTag("Player"))
            {
                transforming = true;
                StartCoroutine(transformWendigo());
                agent.speed = 0f;
                animDeer.SetTrigger("transform");
                roarSound.SetActive(true);
            }
        }

        // canKill lasts from startMoving until backToDeer, six seconds, while the box collider is
        // enabled.
        if (canKill)
        {
            if (other.CompareTag("Player"))
            {
                alreadyAttack = true;
                animWendigo.SetBool("eat", true);
                this.playerController.GetComponent<playerController>().isDead = true;
                gameOverPanel.SetActive(true);
                // This cancels the pending backToDeer chain, so the wendigo stays transformed over
                // the caught player.
                StopAllCoroutines();
                Cursor.visible = true;
                runStepsSound.SetActive(false);
                chaseSound.SetActive(false);
                eatSound.SetActive(true);
                if (!followPlayer)
                {
                    agent.speed = 0;
                }
                // actived limits the selection reset to the first stay step, so retry is not
                // re-selected every physics step.
                if (!actived)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    EventSystem.current.SetSelectedGameObject(retryFirstButton);
                    actived = true;
                }
            }
        }
    }

    IEnumerator transformWendigo()
    {
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(startMoving());
        // The trigger moves from the sphere to the box collider for the wendigo phase. The sphere
        // returns only after cooldownToAttack.
        gameObject.GetComponent<SphereCollider>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = true;
        wendigoEntity.SetActive(true);
        deerEntity.SetActive(false);
    }

    IEnumerator startMoving()
    {
        yield return new WaitForSeconds(1f);
        agent.speed = wendigoSpeed;
        canKill = true;
        transforming = false;
        runStepsSound.SetActive(true);
        StartCoroutine(backToDeer());
        chaseSound.SetActive(true);
    }

    IEnumerator backToDeer()
    {
        yield return new WaitForSeconds(6f);
        StartCoroutine(deerAgain());
        // Speed 0.4 keeps the wendigo creeping during the untransform animation until deerAgain
        // restores deerSpeed.
        agent.speed = 0.4f;
        runStepsSound.SetActive(false);
        gameObject.GetComponent<BoxCollider>().enabled = false;
        canKill = false;
        animWendigo.SetTrigger("untransform");
        roarSound.SetActive(false);
    }

    IEnumerator deerAgain()
    {
        yield return new WaitForSeconds(0.4f);
        deerEntity.SetActive(true);
        wendigoEntity.SetActive(false);
        agent.speed = deerSpeed;
        StartCoroutine(cooldownToAttack());
    }

    /// <summary>
    /// Until the sphere re-enables, touching the deer cannot start another transformation.
    /// </summary>
    IEnumerator cooldownToAttack()
    {
        yield return new WaitForSeconds(5f);
        gameObject.GetComponent<SphereCollider>().enabled = true;
        chaseSound.SetActive(false);
    }
}
