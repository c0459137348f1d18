/*
 * Plays a leaf particle burst whenever the leafCD countdown reaches zero and keeps it running for
 * a random time between partsDurationMin and partsDurationMax. It then stops the burst and draws
 * the next countdown from minCD to maxCD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class leafParticles : MonoBehaviour
{
    public ParticleSystem particles; // Referencia al componente ParticleSystem
    public float leafCD;
    public float minCD, maxCD, partsDurationMin, partsDurationMax;

    private bool actived;

    private void Update()
    {
        leafCD -= Time.deltaTime;
        // actived blocks new bursts while one runs. leafCD keeps dropping below zero meanwhile,
        // but is reset when the burst ends.
        if(leafCD <= 0 && actived == false)
        {
            actived = true;
            particles.Play();
            StartCoroutine(stopParts());
        }
    }

    IEnumerator stopParts()
    {
        float partEnableDuration = Random.Range(partsDurationMin, partsDurationMax);
        yield return new WaitForSeconds(partEnableDuration);
        leafCD = Random.Range(minCD, maxCD);
        particles.Stop();
        actived = false;
    }
}
