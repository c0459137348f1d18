/*
 * Keeps the retry and menu buttons disabled for time seconds, then enables them and moves focus to
 * retryButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class gameOverActiveButtons : MonoBehaviour
{
    public Button retry;
    public Button menu;
    public GameObject retryButton;
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        retry.interactable = false;
        menu.interactable = false;

        StartCoroutine(activeButtons());
    }

    IEnumerator activeButtons()
    {
        yield return new WaitForSeconds(time);

        retry.interactable = true;
        menu.interactable = true;
        // Clearing first forces a new selection event even if retryButton was already selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(retryButton);

    }
}
