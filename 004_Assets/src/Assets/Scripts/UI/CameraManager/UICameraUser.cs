namespace Assets.Scripts.UI.CameraManager
{
    #region using

    using UnityEngine;

    #endregion

    /// <summary>
    ///     Holds a usage reference on the UI camera of its layer while enabled
    /// </summary>
    [AddComponentMenu("UI/Camera User")]
    public class UICameraUser : MonoBehaviour
    {
        private int m_registerdLayer;

        public UICameraUser()
        {
            m_registerdLayer = -1;
        }

        private void OnEnable()
        {
            // The layer is stored at enable time, so OnDisable releases the same layer even if the
            // GameObject's layer has changed since.
            m_registerdLayer = gameObject.layer;
            UICameraManager.Instance.RegisterCameraReference(m_registerdLayer);
        }

        private void OnDisable()
        {
            UICameraManager.Instance.UnRegisterCameraReference(m_registerdLayer);
            // -1 matches no entry, so a stray second release finds nothing.
            m_registerdLayer = -1;
        }
    }
}
