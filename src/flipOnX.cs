/*
 * Mirrors otroGameObject on X so it faces the player: x scale becomes -1 when the player is to its
 * right and 1 when to its left, and stays as it is when both x positions are equal.
 */
using UnityEngine;

public class flipOnX : MonoBehaviour
{
    //Posición del jugador
    public Transform jugador;
    //Holder del jugador
    public Transform otroGameObject;

    void Update()
    {
        if(jugador.position.x > otroGameObject.position.x)
        {
            otroGameObject.localScale = new Vector3(-1, otroGameObject.localScale.y, otroGameObject.localScale.z);
        } else if (jugador.position.x < otroGameObject.position.x)
        {
            otroGameObject.localScale = new Vector3(1, otroGameObject.localScale.y, otroGameObject.localScale.z);
        }
    }
}
