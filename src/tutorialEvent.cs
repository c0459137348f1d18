/*
 * Crow tutorial dialogue run entirely by timed coroutines. Dialogue 0 starts when the player
 * enters the sphere trigger or, failing that, 30 s after Start. Each textNout hides the box 10 s
 * later and starts the next text, up to dialogue 3. Dialogue 4 and the crow's departure are timed
 * from Start alone. Every text turns on the shared image and text boxes and the crow's speaking
 * flags, and stopVoice turns the flags off after customTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class tutorialEvent : MonoBehaviour
{
    public GameObject imgBox, textBox;
    public GameObject[] tutoText;
    public Animator crowAnim, crowFrameAnim, stickAnim;
    public CinemachineVirtualCamera vCam;
    public Transform newFollow;
    private Transform defaultFollow;
    /// <summary>
    /// The trigger sets this so the 30 s fallback skips. The fallback in turn disables the sphere
    /// collider, so only one of the two ever starts dialogue 0.
    /// </summary>
    private bool stopFirstCoroutine;

    /// <summary>
    /// StartCoroutine runs stopVoice up to its first yield at once, so the wait uses the value set
    /// just before each call. With 6.1 s, dialogue 0's speaking ends 3.9 s before its box hides at
    /// 10 s.
    /// </summary>
    private float customTime;
    public GameObject crowObj, newParent, getableStick, crowCol;

    AudioSource source;

    void Start()
    {
        defaultFollow = vCam.m_Follow;
        source = GetComponent<AudioSource>();
        StartCoroutine(text0());
        // This runs in parallel with the chain. If dialogue 0 starts at time t, dialogue 3 hides
        // at t + 94 s (10 + 16 + 10 + 18 + 10 + 20 + 10). Since t is at most 30 s, the boxes are
        // free by 124 s, before this shows at 152 s.
        StartCoroutine(text4());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GetComponent<SphereCollider>().enabled = false;
            stopFirstCoroutine = true;

            vCam.m_Follow = newFollow;

            imgBox.SetActive(true); textBox.SetActive(true);
            tutoText[0].SetActive(true);

            crowAnim.SetBool("speaking", true);
            crowFrameAnim.SetBool("speaking", true);

            customTime = 6.1f;

            StartCoroutine(stopVoice());
            StartCoroutine(text0out());
            // The camera looks at newFollow for 2.5 s, then returns to the follow target captured
            // in Start.
            StartCoroutine(cameraControlBack());
        }
    }

    IEnumerator cameraControlBack()
    {
        yield return new WaitForSeconds(2.5f);
        vCam.m_Follow = defaultFollow;
    }

    IEnumerator text0()
    {
        yield return new WaitForSeconds(30f);
        if (stopFirstCoroutine == false)
        {
            gameObject.GetComponent<SphereCollider>().enabled = false;
            imgBox.SetActive(true); textBox.SetActive(true);
            tutoText[0].SetActive(true);

            crowAnim.SetBool("speaking", true);
            crowFrameAnim.SetBool("speaking", true);

            customTime = 6.1f;

            StartCoroutine(stopVoice());
            StartCoroutine(text0out());
        }
    }
    IEnumerator text0out()
    {
        yield return new WaitForSeconds(10f);
        imgBox.SetActive(false); textBox.SetActive(false);
        tutoText[0].SetActive(false);
        StartCoroutine(text1());
    }
    IEnumerator text1()
    {
        yield return new WaitForSeconds(16f);
        imgBox.SetActive(true); textBox.SetActive(true);
        tutoText[1].SetActive(true);

        crowAnim.SetBool("speaking", true);
        crowFrameAnim.SetBool("speaking", true);

        customTime = 5.5f;

        StartCoroutine(stopVoice());
        StartCoroutine(text1out());
    }
    IEnumerator text1out()
    {
        yield return new WaitForSeconds(10f);
        imgBox.SetActive(false); textBox.SetActive(false);
        tutoText[1].SetActive(false);
        StartCoroutine(text2());
    }
    IEnumerator text2()
    {
        yield return new WaitForSeconds(18f);
        imgBox.SetActive(true); textBox.SetActive(true);
        tutoText[2].SetActive(true);

        crowAnim.SetBool("speaking", true);
        crowFrameAnim.SetBool("speaking", true);

        customTime = 5.9f;

        StartCoroutine(stopVoice());
        StartCoroutine(text2out());
    }
    IEnumerator text2out()
    {
        yield return new WaitForSeconds(10f);
        imgBox.SetActive(false); textBox.SetActive(false);
        tutoText[2].SetActive(false);
        StartCoroutine(text3());
    }
    IEnumerator text3()
    {
        yield return new WaitForSeconds(20f);
        imgBox.SetActive(true); textBox.SetActive(true);
        tutoText[3].SetActive(true);

        crowAnim.SetBool("speaking", true);
        crowFrameAnim.SetBool("speaking", true);

        customTime = 3.7f;

        StartCoroutine(stopVoice());
        StartCoroutine(text3out());
    }
    IEnumerator text3out()
    {
        yield return new WaitForSeconds(10f);
        imgBox.SetActive(false); textBox.SetActive(false);
        tutoText[3].SetActive(false);
    }

    IEnumerator text4()
    {
        yield return new WaitForSeconds(152f);
        imgBox.SetActive(true); textBox.SetActive(true);
        tutoText[4].SetActive(true);

        crowAnim.SetBool("speaking", true);
        crowFrameAnim.SetBool("speaking", true);

        customTime = 8f;

        StartCoroutine(stopVoice());
        StartCoroutine(text4out());
        // leaveMap starts 8 s in, when the 8 s customTime also ends the speaking flags, and 4 s
        // before text4out hides the box.
        StartCoroutine(leaveMap());
    }
    IEnumerator text4out()
    {
        yield return new WaitForSeconds(12f);
        imgBox.SetActive(false); textBox.SetActive(false);
        tutoText[4].SetActive(false);
    }

    IEnumerator leaveMap()
    {
        yield return new WaitForSeconds(8f);
        crowObj.transform.parent = newParent.transform;
        stickAnim.SetBool("destroy", true);
        crowAnim.SetBool("destroy", true);
        source.Play();
        // 1.55 s after the destroy animations start, spawnStick makes the stick collectible and
        // turns off crowCol.
        StartCoroutine(spawnStick());
    }
    IEnumerator spawnStick()
    {
        yield return new WaitForSeconds(1.55f);
        getableStick.SetActive(true);
        crowCol.SetActive(false);
    }

    IEnumerator stopVoice()
    {
        yield return new WaitForSeconds(customTime);
        crowAnim.SetBool("speaking", false);
        crowFrameAnim.SetBool("speaking", false);
    }
}
