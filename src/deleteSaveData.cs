using UnityEngine;

public class deleteSaveData : MonoBehaviour
{
    public float timeRemaining;
    public AudioSource deletedSound;
    // Start is called before the first frame update
    void Start()
    {
        timeRemaining = 8f;
    }

    // Update is called once per frame
    void Update()
    {
        // Progress accrues only while Backspace is held.
        if (Input.GetKey(KeyCode.Backspace))
        {
            timeRemaining -= Time.deltaTime;
        }

        if (Input.GetKeyUp(KeyCode.Backspace))
        {
            // Releasing early restarts the full eight-second hold.
            timeRemaining = 8f;
        }

        if (timeRemaining <= 0)
        {
            // Resetting first means holding past deletion needs another eight seconds before
            // wiping again.
            timeRemaining = 8f;

            // This also erases the control scheme saved by dropdownControls.
            PlayerPrefs.DeleteAll();

            deletedSound.Play();
        }
    }
}
