/*
 * Declares an empty component with no fields or methods; it adds only its presence.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour
{
}
