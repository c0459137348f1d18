using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class startGameEvent : MonoBehaviour
{
    public GameObject tutorialEvent;
    public GameObject startTrigger;
    public AudioSource tensionSound;
    public AudioSource monsterLeave;

    public GameObject monster;
    public Animator waypoint1;
    public Animator waypoint2;

    public playerController playerController;
    public lightCycle lightCycle;

    public GameObject wendigo;
    public GameObject candleEvent;
    public GameObject randomSound1;

    /// <summary>
    /// The start trigger's collider is switched off so another player entry does not restart the
    /// timers and spawns.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) //Solo entra si es el player
        {
            //Desactivar trigger del inicio
            startTrigger.GetComponent<BoxCollider>().enabled = false;
            Debug.Log("GameEvent started");

            //Iniciar timer
            playerController.timeIsRunning = true;

            //Cambiar iluminacion
            lightCycle.goNight();

            //Llamar a corrutina de inicio de evento
            StartCoroutine(startEvent());

            //Llamar Corrutina para spawnear wendigo
            StartCoroutine(wendigoSpawn());

            //Llamar a tutorial y activar tutorial
            tutorialEvent.GetComponent<tutorialEvent>().enabled = true;

            //Activar pasillo de inicio
            candleEvent.GetComponent<candleMonster>().enabled = true;
            randomSound1.SetActive(true);
        }
    }

    /// <summary>
    /// Timeline from the trigger: tension sound at 150 s, monster at 159 s, leave order 18 to 26 s
    /// later, leave sound 4 to 6 s after that.
    /// </summary>
    IEnumerator startEvent()
    {
        //Empieza cuenta para el main event
        yield return new WaitForSeconds(150f);
        Debug.Log("Monster is coming...");
        tensionSound.Play();
        StartCoroutine(startEvent2());
    }

    IEnumerator startEvent2()
    {
        //Espera por si el player no encontro a la esposa
        yield return new WaitForSeconds(9f); 
        Debug.Log("Monster spawned!");
        monster.SetActive(true);
        StartCoroutine(monsterToLeaveTimer());
    }

    IEnumerator monsterToLeaveTimer()
    {
        //Timer del monstruo
        float delay = Random.Range(18f, 26f); 
        yield return new WaitForSeconds(delay);
        Debug.Log("Monster leaved at " + delay + " seconds");
        monster.GetComponent<enemyController>().goHome = true;
        waypoint1.SetBool("leave", true);
        waypoint2.SetBool("leave", true);
        StartCoroutine(monsterLeaveSound());
    }

    IEnumerator monsterLeaveSound()
    {
        //Random timer solo para el sonido
        // Integer Random.Range excludes the max, so this waits a whole 4, 5 or 6 seconds.
        yield return new WaitForSeconds(Random.Range(4, 7));
        monsterLeave.Play();
    }

    IEnumerator wendigoSpawn()
    {
        // Runs alongside the monster chain, so the wendigo appears 714 s after the trigger
        // whatever the monster did.
        yield return new WaitForSeconds(714f);
        wendigo.SetActive(true);
    }
}
