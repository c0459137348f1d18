/*
 * An empty MonoBehaviour: it adds no fields or behaviour to its object.
 */
using UnityEngine;

public class clownController : MonoBehaviour
{
}
