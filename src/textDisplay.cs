/*
 * Typewriter effect: on each enable it takes the text currently in the TextMeshPro field, clears
 * it, and adds it back one character per letterDelay.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class textDisplay : MonoBehaviour
{
    
    public TextMeshProUGUI textMeshPro;
    private string fullText;
    public float letterDelay = 0.1f;

    void OnEnable()
    {
        fullText = textMeshPro.text;
        textMeshPro.text = "";
        StartCoroutine(DisplayText());
    }

    IEnumerator DisplayText()
    {
        for (int i = 0; i < fullText.Length; i++)
        {
            bool isPunctuation = fullText[i] == '.' || fullText[i] == '!' || fullText[i] == '?';

            // A rich-text tag from '<' to the next '>' is added whole with no wait. A '<' with no
            // later '>' is typed as a plain character.
            if (fullText[i] == '<')
            {
                int endTagIndex = fullText.IndexOf('>', i);
                if (endTagIndex != -1)
                {
                    string tag = fullText.Substring(i, endTagIndex - i + 1);
                    textMeshPro.text += tag;
                    i = endTagIndex;
                    continue;
                }
            }

            textMeshPro.text += fullText[i];
            // Sentence-ending marks pause twelve times longer; with the default 0.1 s, a '.' waits
            // 1.2 s.
            float delay = isPunctuation ? letterDelay * 12 : letterDelay;
            yield return new WaitForSeconds(delay);
        }
    }
}
