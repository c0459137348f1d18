/*
 * Holds three unlock flags, for sticks, fiber and coins, with no behaviour of its own.
 */
using UnityEngine;

public class recycler : MonoBehaviour
{
    public bool stickUnlock, fiberUnlock, coinUnlock;
}
