using UnityEngine;
using UnityEngine.UI;

public class uvRectDisplace : MonoBehaviour
{
    RawImage bubbles;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        bubbles = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        Rect uvRect = bubbles.uvRect;
        // Scrolls the texture vertically at speed UV units per second. y keeps growing and is
        // never reset.
        uvRect.y += speed * Time.deltaTime;
        bubbles.uvRect = uvRect;
    }
}
