using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a smoothed FPS twice a second.
/// </summary>
public class fpsCounter : MonoBehaviour
{
    public Text fpsText; // Referencia al componente de texto en el Canvas

    private float deltaTime = 0.0f; // Variable para almacenar el tiempo transcurrido desde el último cuadro
    private float timer; // Variable para almacenar el tiempo acumulado
    private int frameCount; // Variable para almacenar la cantidad de cuadros acumulados

    private void Update()
    {
        // Exponential moving average with weight 0.1 on the newest frame. At a steady 60 FPS,
        // deltaTime converges to about 0.0167, which gives 60. Unscaled time keeps the reading
        // right while the game is paused.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;

        frameCount++; // Incrementa el contador de cuadros

        // The refresh timer uses scaled time, so with timeScale at 0 the text stops updating.
        timer += Time.deltaTime; // Acumula el tiempo transcurrido

        if (timer >= 0.5f) // Actualiza el texto cada medio segundo
        {
            fpsText.text = "FPS: " + Mathf.Round(fps);

            timer = 0.0f;
            frameCount = 0;
        }
    }
}
