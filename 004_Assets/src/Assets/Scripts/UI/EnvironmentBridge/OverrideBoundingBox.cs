using UnityEngine;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    /// <summary>
    /// Marks a story background whose meshes get bounds large enough never to be culled
    /// (EnvironmentBridgeMain sets them).
    /// </summary>
    public class OverrideBoundingBox : MonoBehaviour
    {
    }
}
