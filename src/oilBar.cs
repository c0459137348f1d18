/*
 * Drains lantern oil: in each frame where the lantern is equipped and not out of oil, oilAmount
 * drops by burnRate times deltaTime, stopping at 0 with empty set, and oilBarRefill restores 100.
 */
using UnityEngine;

public class oilBar : MonoBehaviour
{
    public float oilAmount = 100;
    /// <summary>
    /// Oil burnt per second while the lantern is lit.
    /// </summary>
    public float burnRate;
    public bool empty;
    public lantern lantern;

    void Update()
    {
        if (!lantern.lanternUnequipped && !lantern.emptyOil)
        {
            oilAmount -= burnRate * Time.deltaTime;
            if (oilAmount <= 0)
            {
                oilAmount = 0;
                empty = true;
            }
        }
    }

    public void oilBarRefill()
    {
        oilAmount = 100;
        empty = false;
    }
}
