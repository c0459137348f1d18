using UnityEngine;

public class matScroll : MonoBehaviour
{
    public float ScrollX;
    public float ScrollY;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Offset grows with elapsed time, so ScrollX is texture widths per second; 0 leaves that
        // axis still.
        float OffsetX = Time.time * ScrollX;
        float OffsetY = Time.time * ScrollY;
        
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2 (OffsetX, OffsetY);
    }
}
