/*
 * Runs the menu buttons: they animate the main and options panels, play click clips and move
 * controller focus, and pause-menu buttons resume play before reloading or leaving the scene. Play
 * sets a flag that Update turns into a stepwise volume fade plus a delayed load of the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class mainMenu : MonoBehaviour
{
    public Animator mainMenuPanel;
    public Animator optionsPanel;

    public pauseGame pauseGame;

    public AudioSource gameManager;
    public Image blackScreen;
    public GameObject blackScreenObj;
    /// <summary>
    /// Set by PlayGame, and again by lowerVolume while volume stays above zero; Update consumes
    /// each set.
    /// </summary>
    public bool soundFadeOut;

    public bool menuEnters;

    public GameObject optionsFirstButton;

    public GameObject menuFirstButton;

    public AudioSource retryButtonAudio;
    public AudioSource playGame;
    public AudioSource optionsButton;
    public AudioSource backButton;
    public AudioClip clickSFX;
    public AudioClip playSFX;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = true;
        if (menuEnters == true)
        {
            mainMenuPanel.SetBool("enters", true);
        }

        if (blackScreen != null)
        {
            // Starts the overlay fully transparent so PlayGame's CrossFadeAlpha to 1 fades it in
            // over 2 seconds.
            blackScreen.canvasRenderer.SetAlpha(0);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (soundFadeOut == true)
        {
            StartCoroutine(lowerVolume());
            StartCoroutine(nextScene());
            // Cleared at once so each set starts one pair of coroutines, not one per frame.
            soundFadeOut = false;
        }
    }

    // MAIN MENU
    public void PlayGame()
    {
        playGame.PlayOneShot(playSFX, 0.7F);
        mainMenuPanel.Play("mainMenuEnterGame");
        soundFadeOut = true;
        blackScreenObj.SetActive(true);
        blackScreen.CrossFadeAlpha(1f, 2f, false);
    }

    public void OptionsMenu()
    {
        optionsPanel.SetBool("openMenu", true);
        optionsButton.PlayOneShot(clickSFX, 0.7F);
        // Deleting the focus selection
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(optionsFirstButton);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    // OPTIONS MENU
    public void OptionsBack()
    {
        backButton.PlayOneShot(clickSFX, 0.7F);
        optionsPanel.SetBool("openMenu", false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(menuFirstButton);
    }

    //PAUSE MENU
    public void Resume()
    {
        pauseGame.GetComponent<pauseGame>().isPaused = false;
        pauseGame.gameResume();
    }

    public void MainMenu()
    {
        pauseGame.gameResume();
        // Goes one scene back in build order; from build index 2 this loads index 1.
        SceneManager.LoadScene(
            SceneManager.GetActiveScene().buildIndex -1);
    }

    public void RetryGame()
    {
        pauseGame.gameResume();
        retryButtonAudio.PlayOneShot(clickSFX, 0.6F);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    //SOUND FADE OUT
    IEnumerator lowerVolume()
    {
        yield return new WaitForSeconds(0.2f); 

        // Each round lowers the global volume by 0.2, so from 1 it goes 0.8, 0.6, 0.4, 0.2, about
        // 0 in five rounds.
        AudioListener.volume -= 0.2f;

        if (AudioListener.volume > 0)
        {
            soundFadeOut = true;
        }
    }

    IEnumerator nextScene()
    {
        yield return new WaitForSeconds(2f);
        // Each fade round starts one; the earliest loads the next build index about 2 s after
        // play.
        SceneManager.LoadScene(
            SceneManager.GetActiveScene().buildIndex + 1);
    }
}
