using UnityEngine;

/// <summary>
/// Marks a bonfire in the scene as a sound source: the audio event manager finds these when a
/// mission starts and gives them the shared fire sound voices.
/// </summary>
public class BonFireSender : MonoBehaviour
{
}
