/*
 * Keeps eleven prompt texts in step with the control option chosen in a TMP dropdown, and
 * remembers that choice across sessions in PlayerPrefs. Start hooks the handler first and then
 * restores any saved index. The handler stores the index and rewrites every text from one of three
 * hard-coded string sets. The sets differ mainly in which <sprite=N> tags they use and in the skip
 * label.
 */
using UnityEngine;
using TMPro;

public class dropdownControls : MonoBehaviour
{
    public TMP_Dropdown dropdown;

    public TMP_Text textoOpcion0;
    public TMP_Text textoOpcion1;
    public TMP_Text textoOpcion2;
    public TMP_Text textoOpcion3;
    public TMP_Text textoOpcion4;
    public TMP_Text textoOpcion5;
    public TMP_Text textoOpcion6;
    public TMP_Text textoOpcion7;
    public TMP_Text textoOpcion8;
    public TMP_Text textoOpcion9;
    public TMP_Text textoOpcion10;

    /// <summary>
    /// Shared by the save and restore paths, so renaming it loses choices that were already saved.
    /// </summary>
    private const string SelectedOptionKey = "SelectedOption";
    void Start()
    {
        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

        // With no saved key, the texts keep their scene values until the player first changes the
        // dropdown.
        if (PlayerPrefs.HasKey(SelectedOptionKey))
        {
            int savedOption = PlayerPrefs.GetInt(SelectedOptionKey);
            // Assigning value raises onValueChanged only when it differs from the current value,
            // so the explicit call still refreshes the texts when the saved index equals the
            // default; otherwise the handler runs twice and rewrites identical strings.
            dropdown.value = savedOption;
            OnDropdownValueChanged(savedOption);
        }
    }

    void OnDropdownValueChanged(int index)
    {
        // This runs on the restore path too, rewriting the same value.
        PlayerPrefs.SetInt(SelectedOptionKey, index);
        PlayerPrefs.Save();

        // Every case assigns all eleven fields, so each must be set in the inspector or an
        // exception halts the remaining assignments.
        switch (index)
        {
            case 0:
                textoOpcion0.text = "SKIP [ESC]";
                textoOpcion1.text = "GET UP <sprite=4>";
                textoOpcion2.text = "Take these seeds,<br>Pick them up with <sprite=4><br>I'll wait for you outside";
                textoOpcion3.text = "Don't you know how to walk?<br>Use the <sprite=1><sprite=0><sprite=2><sprite=3> keys.";
                textoOpcion4.text = "Here!<br>You can plant seeds in the<br>area up there, by pressing <sprite=4><br>Then, water them by pressing <sprite=6>";
                textoOpcion5.text = "If you need to refill water, you have<br>a well down there.<br>Hold <sprite=4> to refill your water.";
                textoOpcion6.text = "Oh, you can also use your lantern with <sprite=5><br>but use it carefully.";
                textoOpcion7.text = "What's that noise?<br>I have to go, and you should... hide.<br>Try to sprint with <sprite=7>";
                textoOpcion8.text = "<sprite=4>";
                textoOpcion9.text = "Hold <sprite=4>";
                textoOpcion10.text = "<sprite=4>";
                break;

            // A <sprite=N> tag indexes the TMP sprite asset used by each text, so reordering that
            // asset changes these prompts.
            case 1:
                textoOpcion0.text = "SKIP [START]";
                textoOpcion1.text = "GET UP <sprite=8>";
                textoOpcion2.text = "Take these seeds,<br>Pick them up with <sprite=8><br>I'll wait for you outside";
                textoOpcion3.text = "Don't you know how to walk?<br>Use the <sprite=12> joystick.";
                textoOpcion4.text = "Here!<br>You can plant seeds in the<br>area up there, by pressing <sprite=10><br>Then, water them by pressing <sprite=8>";
                textoOpcion5.text = "If you need to refill water, you have<br>a well down there.<br>Hold <sprite=8> to refill your water.";
                textoOpcion6.text = "Oh, you can also use your lantern with <sprite=11><br>but use it carefully.";
                textoOpcion7.text = "What's that noise?<br>I have to go, and you should... hide.<br>Try to sprint with <sprite=9>";
                textoOpcion8.text = "<sprite=8>";
                textoOpcion9.text = "Hold <sprite=8>";
                textoOpcion10.text = "<sprite=8>";
                break;

            case 2:
                textoOpcion0.text = "SKIP [START]";
                textoOpcion1.text = "GET UP <sprite=13>";
                textoOpcion2.text = "Take these seeds,<br>Pick them up with <sprite=13><br>I'll wait for you outside";
                textoOpcion3.text = "Don't you know how to walk?<br>Use the <sprite=17> joystick.";
                textoOpcion4.text = "Here!<br>You can plant seeds in the<br>area up there, by pressing <sprite=15><br>Then, water them by pressing <sprite=13>";
                textoOpcion5.text = "If you need to refill water, you have<br>a well down there.<br>Hold <sprite=13> to refill your water.";
                textoOpcion6.text = "Oh, you can also use your lantern with <sprite=16><br>but use it carefully.";
                textoOpcion7.text = "What's that noise?<br>I have to go, and you should... hide.<br>Try to sprint with <sprite=14>";
                textoOpcion8.text = "<sprite=13>";
                textoOpcion9.text = "Hold <sprite=13>";
                textoOpcion10.text = "<sprite=13>";
                break;

            // An index such as 3 is still saved, but the texts are left unchanged.
            default:
                break;
        }
    }
}
