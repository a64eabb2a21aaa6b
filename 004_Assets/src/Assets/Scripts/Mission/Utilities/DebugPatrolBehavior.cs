/*
 * Declares an empty Unity component; attaching it runs no code.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Utilities
{
    public class DebugPatrolBehavior : MonoBehaviour
    {
    }
}
