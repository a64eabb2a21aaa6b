/*
 * Each frame, copies ParentTransform's position and rotation onto this object, and leaves the
 * object where it is while ParentTransform is null.
 */
namespace Assets.Scripts.Audio
{
    using UnityEngine;

    public class AudioThreeDSource : MonoBehaviour
    {
        public Transform ParentTransform { get; set; }

        private void Update()
        {
            if (ParentTransform != null)
            {
                transform.position = ParentTransform.position;
                transform.rotation = ParentTransform.rotation;
            }
        }
    }
}
