/*
 * Holds one inspector-set field of view, which is 0 unless assigned.
 */
using UnityEngine;

public class FieldOfViewValues : MonoBehaviour
{
    [SerializeField] public float fieldOfView;
}
