using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MainMenuSelectScheme : MonoBehaviour
{
    public AudioSource click;
    
    // Reference to the TMP Dropdown
    public TMP_Dropdown dropdown;

    // Reference to the buttons
    public Button buttonOpcion1;
    public Button buttonOpcion2;
    public Button buttonOpcion3;

    public GameObject controlsFirstButton;
    public GameObject mainMenuFirstButton;

    // Key for PlayerPrefs
    private const string SelectedOptionKey = "SelectedOption";

    // Key to check if it's the first time the game is opened
    private const string FirstTimeKey = "FirstTime";

    /// <summary>
    /// FirstTime reads 1 when it was never saved, so the panel shows on first launch. A panel
    /// hidden here never gets Start, so its listeners and the dropdown sync only run once it is
    /// shown.
    /// </summary>
    public void Awake()
    {
        // Check if it's the first time the game is opened
        if (PlayerPrefs.GetInt(FirstTimeKey, 1) == 1)
        {
            // If it's the first time, set the panel to be active
            gameObject.SetActive(true);
        }
        else
        {
            // If it's not the first time, set the panel to be inactive
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // After 0.5 s this moves focus to the controls button, overriding the main menu focus that
        // SetSelectedOption sets below.
        StartCoroutine(setSelectedButton());

        // Add each button's listener to set the corresponding option
        buttonOpcion1.onClick.AddListener(OnButtonOpcion1Clicked);
        buttonOpcion2.onClick.AddListener(OnButtonOpcion2Clicked);
        buttonOpcion3.onClick.AddListener(OnButtonOpcion3Clicked);

        // Retrieve the selected option from PlayerPrefs
        if (PlayerPrefs.HasKey(SelectedOptionKey))
        {
            int selectedOption = PlayerPrefs.GetInt(SelectedOptionKey);
            SetSelectedOption(selectedOption);
        }
        else
        {
            // If there is no saved option, set the first option by default
            SetSelectedOption(0);
        }
    }

    /// <summary>
    /// Buttons 1 to 3 store indexes 0 to 2, which must line up with the dropdown's option order.
    /// </summary>
    public void OnButtonOpcion1Clicked()
    {
        // Set option 0
        SetSelectedOption(0);

        // Disable the panel
        gameObject.SetActive(false);

        PlayerPrefs.SetInt(FirstTimeKey, 0); // Mark the game as having been opened
        click.Play();
    }

    public void OnButtonOpcion2Clicked()
    {
        // Set Option 1
        SetSelectedOption(1);

        // Disable the panel
        gameObject.SetActive(false);

        PlayerPrefs.SetInt(FirstTimeKey, 0); // Mark the game as having been opened
        click.Play();
    }

    public void OnButtonOpcion3Clicked()
    {
        // Set Option 2
        SetSelectedOption(2);

        // Disable the panel
        gameObject.SetActive(false);

        PlayerPrefs.SetInt(FirstTimeKey, 0); // Mark the game as having been opened
        click.Play();
    }

    // Function to set the selected option
    void SetSelectedOption(int index)
    {
        // Deleting the focus selection
        EventSystem.current.SetSelectedGameObject(null);
        // Clearing first makes the EventSystem treat the button as newly selected, because
        // selecting the object already selected is ignored.
        EventSystem.current.SetSelectedGameObject(mainMenuFirstButton);

        // Save the selected option in PlayerPrefs
        PlayerPrefs.SetInt(SelectedOptionKey, index);
        // Written to disk at once rather than on quit.
        PlayerPrefs.Save();

        // Set the dropdown value
        dropdown.value = index;
    }

    IEnumerator setSelectedButton()
    {
        yield return new WaitForSeconds(0.5f);

        // Deleting the focus selection
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(controlsFirstButton);
    }
}
