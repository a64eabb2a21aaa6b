/*
 * Flags an object as stuck when, across calls to UpdateIsStuck, it stays within Radius of its last
 * reference position for longer than Timeout of LogicMain time.
 */
using UnityEngine;

namespace Assets.Scripts.Crowd
{
    public class CrowdDetectIsStuck : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares the same radius and timeout.
        /// </summary>
        public static float Radius = 0.1f;
        public static float Timeout = 4.0f;

        public float LastMoveTime;
        public Vector3 LastPosition;
        public bool IsStuck;

        public void Reset(Vector3 _position)
        {
            this.LastMoveTime = LogicMain.CurrentTime;
            this.LastPosition = _position;
            this.IsStuck = false;
        }

        public bool UpdateIsStuck(Vector3 _position)
        {
            this.IsStuck = false;
            var dt = _position - this.LastPosition;

            // Comparing squared lengths avoids a square root; moving 0.15 with a radius of 0.1
            // resets both the anchor position and the clock.
            if (dt.sqrMagnitude > Radius * Radius)
            {
                // Did not stay in the place where we started
                this.Reset(_position);
            }
            else
            {
                var dtTime = LogicMain.CurrentTime - this.LastMoveTime;
                if (dtTime > Timeout)
                {
                    // Stayed in the same place for a prolonged time => stuck
                    this.IsStuck = true;
                }
            }

            return this.IsStuck;
        }
    }
}
