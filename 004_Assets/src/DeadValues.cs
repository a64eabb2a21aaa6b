/*
 * Holds one inspector-tunable rotation speed, which defaults to 10.
 */
using UnityEngine;

public class DeadValues : MonoBehaviour
{
    [SerializeField] public float m_rotationSpeed = 10.0f;
}
