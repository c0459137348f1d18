/*
 * Opening wake-up scene that keeps player control off until the crow's dialogue is played through
 * or skipped. Start shows a fully opaque black screen and crow text 0, and startPressF allows
 * getting up after 6 s. After that, presses step the crow dialogue forward until startPlaying
 * restores the camera and turns on the player, camera rotation, pause and game UI. Finishing
 * stores 1 under canSkipTutorial1 in PlayerPrefs. On later runs, a Start press before getting up
 * calls SkipTutorial, which turns the same systems on at once.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// Wake-up sequence driven by phaseNum: 0, then 2, 3 and 4. GetButton is true on every held frame,
/// so canSkip is cleared at each step, and phases 2 and 3 take a fresh press, to make one hold
/// advance only one phase.
/// </summary>
public class wakeUpEvent : MonoBehaviour
{
    public pauseGame pauseGame;
    public GameObject vcamRotationScript;
    public GameObject player, crowObj;
    public AudioSource source;
    public AudioClip crowInBed, getUp, crowFly;
    public Animator crowAnim, crowFrameAnim;

    public CinemachineVirtualCamera vCam;
    private Transform vcamTransform;
    public Transform newFollow;
    private Transform defaultFollow;

    public Image blackScreen;
    public GameObject blackScreenObj, firstSeeds, imgBox, textBox;
    public GameObject pressFbutton;
    public GameObject[] crowText;
    private float fDelay;
    public bool canSkip;
    public int phaseNum;

    public GameObject uiBars, uiCoins, uiHotBar, moveTuto, skipTutoText;

    const string PlayerPrefKey = "canSkipTutorial1";
    /// <summary>
    /// This is read from PlayerPrefs at the end of Start and acted on only while used is false.
    /// Getting up or skipping sets used, so the skip prompt never returns after either.
    /// </summary>
    public int canSkipTuto;
    private bool used;

    public Animator firstSeedsAnim;

    void Start()
    {                       
        vcamTransform = vCam.GetComponent<Transform>();
        defaultFollow = vCam.m_Follow;

        phaseNum = 0;

        blackScreenObj.SetActive(true);
        blackScreen.canvasRenderer.SetAlpha(1.0f);

        crowText[0].SetActive(true);
        source.PlayOneShot(crowInBed);

        StartCoroutine(startPressF());

        canSkipTuto = PlayerPrefs.GetInt(PlayerPrefKey, 0);
    }

    void Update()
    {
        if (canSkipTuto == 1 && used == false)
        {
            skipTutoText.SetActive(true);

            // Skipping uses a fresh Start press, while getting up below accepts a held Interact.
            if (Input.GetButtonDown("Start") || (Gamepad.current != null && Gamepad.current.startButton.wasPressedThisFrame))
            {
                canSkipTuto = 0;
                SkipTutorial();
            }
        }


        if (Input.GetButton("Interact") || (Gamepad.current != null && Gamepad.current.buttonSouth.isPressed))
        {


            if (phaseNum == 0)
            {
                if (canSkip == true)
                {
                    used = true;

                    skipTutoText.SetActive(false);
                    canSkipTuto = 0;

                    canSkip = false;
                    phaseNum += 2;

                    vCam.m_Follow = newFollow;
                    // Tilts the camera 15 degrees; startPlaying rotates it back by +15. The skip
                    // path can only run before this tilt, so it has none to undo.
                    vcamTransform.Rotate(-15, 0, 0);

                    StartCoroutine(fade());
                    source.PlayOneShot(getUp);

                    crowText[0].SetActive(false);
                    crowText[1].SetActive(false);

                    StartCoroutine(phase2());
                }
            }
        }

        if (Input.GetButtonDown("Interact") || (Gamepad.current != null && Gamepad.current.buttonSouth.wasPressedThisFrame))
        {
            if (phaseNum == 2)
            {
                if (canSkip == true)
                {
                    canSkip = false;
                    phaseNum++;

                    crowAnim.SetBool("speaking", true);
                    crowFrameAnim.SetBool("speaking", true);


                    crowText[2].SetActive(false);
                    pressFbutton.SetActive(false);

                    crowText[3].SetActive(true);

                    // The phase-3 prompt waits 3.95 s, which also sets how long the crow speaks
                    // dialogue 3.
                    fDelay = 3.95f;
                    StartCoroutine( pressFbuttonOn());

                }
            }
        }

        if (Input.GetButtonDown("Interact") || (Gamepad.current != null && Gamepad.current.buttonSouth.wasPressedThisFrame))
        {
            if (phaseNum == 3)
            {
                if (canSkip == true)
                {
                    canSkip = false;
                    phaseNum++;

                    crowText[3].SetActive(false);
                    pressFbutton.SetActive(false);

                    imgBox.SetActive(false);
                    textBox.SetActive(false);

                    firstSeeds.SetActive(true);

                    crowAnim.SetBool("drop", true);

                    source.PlayOneShot(crowFly);

                    StartCoroutine(startPlaying());
                }
            }
        }
    }

    IEnumerator startPressF()
    {
        yield return new WaitForSeconds(6f);
        // Destroyed Unity objects compare equal to null. Once SkipTutorial has destroyed
        // crowText[1], this leaves canSkip false and the phase-0 get-up can no longer run.
        if (crowText[1] != null)
        {
            crowText[1].SetActive(true);
            canSkip = true;
        }
    }

    IEnumerator phase2()
    {
        yield return new WaitForSeconds(3f);
        imgBox.SetActive(true);
        textBox.SetActive(true);

        crowText[2].SetActive(true);
        fDelay = 5f;
        crowAnim.SetBool("speaking", true);
        crowFrameAnim.SetBool("speaking", true);

        // pressFbuttonOn reads fDelay when started, so the prompt and the end of speaking come 2.7
        // s after dialogue 2 appears, which is 5.7 s after getting up.
        fDelay = 2.7f;

        StartCoroutine(pressFbuttonOn());
    }
    IEnumerator pressFbuttonOn()
    {
        yield return new WaitForSeconds(fDelay);
        pressFbutton.SetActive(true);
        canSkip = true;

        crowAnim.SetBool("speaking", false);
        crowFrameAnim.SetBool("speaking", false);
    }

    IEnumerator startPlaying()
    {
        yield return new WaitForSeconds(4.2f);

        pauseGame.enabled = true;

        uiBars.SetActive(true);
        uiCoins.SetActive(true);
        uiHotBar.SetActive(true);

        vCam.m_Follow = defaultFollow;
        vcamTransform.Rotate(15, 0, 0);

        player.GetComponent<playerController>().enabled = true;
        vcamRotationScript.GetComponent<CameraRotationScript>().enabled = true;

        Destroy(crowObj, 3f);

        moveTuto.SetActive(true);

        // Storing 1 is what enables the skip prompt on later runs; the value is read at the next
        // Start.
        canSkipTuto = 1;
        PlayerPrefs.SetInt(PlayerPrefKey, canSkipTuto);
        PlayerPrefs.Save();
    }

    IEnumerator fade()
    {
        yield return new WaitForSeconds(2f);
        // The fade starts 2 s after getting up and lasts 2.5 s, ending at 4.5 s. The object is
        // destroyed 4 s after this call, at 6 s.
        blackScreen.CrossFadeAlpha(0f, 2.5f, false);
        Destroy(blackScreenObj, 4f);
    }



    public void SkipTutorial()
    {
        used = true;

        // On the skip path, the seeds appear with their animation at twelve times normal speed,
        // and the black screen fades over 2 s instead of 2.5 s.
        firstSeedsAnim.speed = 12;
        firstSeeds.SetActive(true);

        blackScreen.CrossFadeAlpha(0f, 2f, false);
        Destroy(blackScreenObj, 4f);

        source.PlayOneShot(getUp);

        // phaseNum stays 0, canSkip is cleared below and used is already set, so neither the phase
        // blocks nor the skip check in Update act again.
        phaseNum = 0;

        crowText[0].SetActive(false);
        Destroy(crowText[1]);

        source.PlayOneShot(crowInBed);
        canSkip = false;

        skipTutoText.SetActive(false);

        uiBars.SetActive(true);
        uiCoins.SetActive(true);
        uiHotBar.SetActive(true);

        vCam.m_Follow = defaultFollow;

        player.GetComponent<playerController>().enabled = true;
        vcamRotationScript.GetComponent<CameraRotationScript>().enabled = true;

        Destroy(crowObj, 0.1f);

        moveTuto.SetActive(true);

        // Everything else takes effect at once; only the pause component waits 0.8 s.
        StartCoroutine(letPauseGame());
    }

    IEnumerator letPauseGame()
    {
        yield return new WaitForSeconds(0.8f);
        pauseGame.enabled = true;
    }
}
