/*
 * Puts the object's local scale back to the configured value, (1,1,1) unless it is changed.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    using UnityEngine;

    public class UIResetScale : MonoBehaviour
    {
        public Vector3 m_scale = new Vector3(1f, 1f, 1f);

        public void ResetScale()
        {
            gameObject.transform.localScale = new Vector3(m_scale.x, m_scale.y, m_scale.z);
        }
    }
}
