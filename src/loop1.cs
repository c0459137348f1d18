using System.Collections;
using UnityEngine;

/// <summary>
/// Brings the roaming enemy back after it has left the map and switched itself off.
/// </summary>
public class loop1 : MonoBehaviour
{
    public GameObject monster;
    public Transform spawnPoint;
    public float timeToReturn;

    public void StartLoop1()
    {
        StartCoroutine(bringBack());
    }

    IEnumerator bringBack()
    {
        yield return new WaitForSeconds(timeToReturn);
        // The spawn point must lie inside -60..60, or the enemy switches itself off again at once.
        monster.transform.position = spawnPoint.position;
        monster.SetActive(true);
        monster.GetComponent<enemyController>().followPlayer = true;
    }
}
