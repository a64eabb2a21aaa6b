/*
 * Empty base component shared by the settings types the effects look up in the scene.
 */
using UnityEngine;

public class PostprocessingSettings : MonoBehaviour
{
}
