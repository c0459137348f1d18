/*
 * Toggles the player's lantern and fades its light, and reacts to the oil running out and to the
 * player's death. Releasing the Lantern button or the gamepad north button flips
 * lanternUnequipped, updates the player's lanternEquipped animator bool, plays a sound and starts
 * a fade. Each frame it polls the oilBar's empty flag and playerController.isDead, latching
 * emptyOil and deadNow so each reacts only once. refillOil clears the oil latch and relights the
 * lantern if it is equipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class lantern : MonoBehaviour
{
    //Variable para registrar si está desequipada o no la lampara
    public bool lanternUnequipped;

    //Objeto light de la lámpara
    public Light lanternLight;

    //GameObject de Light
    public GameObject lanternLightObj;

    //Intensidad de la luz apagada y encendida
    public float intensityOff, intensityOn;

    //Animator del jugador
    public Animator player;

    //Script de OilBar
    public GameObject oilManager;

    public GameObject lanternImg;
    public GameObject lanternLightImg;
    public Sprite lanternOn;
    public Sprite lanternOff;
    /// <summary>
    /// While this is set, LightOn does nothing, so equipping keeps the light dark until refillOil
    /// is called.
    /// </summary>
    public bool emptyOil;

    //Efectos de sonido
    public AudioClip lanternEquipSFX;
    public AudioClip lanternUnequipSFX;
    public AudioClip lanternLightOnSFX;

    //AudioSources
    public AudioSource lanternSFX;
    public AudioSource lanternLightOn;
    public AudioSource lanternEmptyOil;

    public playerController playerController;
    /// <summary>
    /// Once set, the toggle input is ignored; this class never clears it.
    /// </summary>
    bool deadNow;

    /// <summary>
    /// Fade duration in seconds for both LightOn and LightOff.
    /// </summary>
    public float switchTime = 0.5f;

    void Start()
    {
        
    }

    void Update()
    {
        //Lógica para desequipar y equipar la lampara
        if ((Input.GetButtonUp("Lantern") && deadNow == false) || Gamepad.current != null && Gamepad.current.buttonNorth.wasReleasedThisFrame && deadNow == false)
        {
            lanternUnequipped = !lanternUnequipped;

            if (lanternUnequipped)
            {
                unequipLantern();
                StartCoroutine(LightOff());
            } else
            {
                equipLantern();
                StartCoroutine(LightOn());
            }
        }

        // The latch makes the fade-out and the empty sound run once per emptying; refillOil resets
        // it.
        if (oilManager.GetComponent<oilBar>().empty && emptyOil == false)
        {
            emptyOil = true;
            StartCoroutine(LightOff());
            lanternImg.GetComponent<SpriteRenderer>().sprite = lanternOff;
            lanternLightImg.SetActive(false);
            lanternEmptyOil.Play();
        }

        if (playerController.GetComponent<playerController>().isDead && deadNow == false)
        {
            player.SetBool("lanternEquipped", false);
            deadNow = true;
        }
    }

    public void refillOil()
    {
        emptyOil = false;
        if (!lanternUnequipped)
        {
            StartCoroutine(LightOn());
        }
        lanternImg.GetComponent<SpriteRenderer>().sprite = lanternOn;
        lanternLightImg.SetActive(true);
        emptyOil = false;
    }


    void equipLantern()
    {
        player.SetBool("lanternEquipped", true);
        lanternSFX.clip = lanternEquipSFX;
        lanternSFX.PlayOneShot(lanternEquipSFX);
    }

    void unequipLantern()
    {
        player.SetBool("lanternEquipped", false);
        lanternSFX.clip = lanternUnequipSFX;
        lanternSFX.PlayOneShot(lanternUnequipSFX);

    }

    IEnumerator LightOn()
    {
        if(emptyOil == false)
        {
            lanternLightOn.PlayOneShot(lanternLightOnSFX);
            float startIntensity = lanternLight.intensity;

            float t = 0;
            // Mathf.Lerp clamps its fraction, so the last pass reaches intensityOn. For example,
            // with switchTime 0.5, at t = 0.25 the light is halfway from its start. Two quick
            // toggles can leave LightOn and LightOff running together, each writing intensity
            // every frame until the later one ends.
            while (t < switchTime)
            {
                t += Time.deltaTime;
                lanternLight.intensity = Mathf.Lerp(startIntensity, intensityOn, t / switchTime);
                yield return null;
            }

            // This covers a switchTime of zero or less, where the loop never runs.
            lanternLight.intensity = intensityOn;
        }
    }

    IEnumerator LightOff()
    {
        // The fade starts from the current intensity, so a half-finished fade-in dims from where
        // it was.
        float startIntensity = lanternLight.intensity;

        float t = 0;
        while (t < switchTime)
        {
            t += Time.deltaTime;
            lanternLight.intensity = Mathf.Lerp(startIntensity, intensityOff, t / switchTime);
            yield return null;
        }

        lanternLight.intensity = intensityOff;
    }


}
