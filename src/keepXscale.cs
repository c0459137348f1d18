using UnityEngine;

public class keepXscale : MonoBehaviour
{
    Vector3 originalScale;

    void Start()
    {
        originalScale = transform.localScale;
    }

    void Update()
    {
        // Mantén la escala local original en el eje X
        transform.localScale = new Vector3(originalScale.x, transform.localScale.y, transform.localScale.z);
    }
}
