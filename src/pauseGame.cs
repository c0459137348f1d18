/*
 * Toggles pause on each Start press unless the player's pauseDelay is set: pausing freezes scaled
 * time and shows the panel and cursor, while gameResume restores time scale 1 and hides the panel.
 */
using UnityEngine;

public class pauseGame : MonoBehaviour
{
    public bool isPaused;
    public GameObject pausePanel;
    public playerController playerController;

    void Update()
    {
        if (Input.GetButtonDown("Start") && !playerController.pauseDelay)
        {
            if (isPaused)
            {
                isPaused = false;
                gameResume();
            }
            else
            {
                isPaused = true;
                Time.timeScale = 0;
                pausePanel.SetActive(true);
                Cursor.visible = true;
            }
        }
    }

    public void gameResume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
}
