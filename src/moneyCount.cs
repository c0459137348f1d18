/*
 * Public counters for coins, gathered items, seed kinds and water, with no behaviour of their own.
 */
using UnityEngine;

public class moneyCount : MonoBehaviour
{
    public int count;
    public int totalMoney;
    public int numStick, numFiber, numIrisCoin;
    public int numSeeds2, numSeeds3, numSeeds4, numSeeds5;
    public float water, maxWater;
    public bool alreadyOut;
}
