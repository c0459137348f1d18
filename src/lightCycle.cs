/*
 * goNight sets the night flag and puts sceneLight's intensity to nightIntensity.
 */
using UnityEngine;

public class lightCycle : MonoBehaviour
{
    public bool isNight;
    public Light sceneLight;
    public float nightIntensity;

    public void goNight()
    {
        isNight = true;
        sceneLight.intensity = nightIntensity;
    }
}
