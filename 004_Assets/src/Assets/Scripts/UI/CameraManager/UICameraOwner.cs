/*
 * Registers the Camera on this GameObject with UICameraManager in Awake and unregisters that
 * camera's layer entry in OnDestroy. Once initialized, the manager keeps the camera active only
 * while some UICameraUser on the same layer holds a reference.
 */
namespace Assets.Scripts.UI.CameraManager
{
    #region using

    using UnityEngine;

    #endregion

    [AddComponentMenu("UI/Camera Owner")]
    public class UICameraOwner : MonoBehaviour
    {
        [SerializeField]
        private bool m_dontInAnimus = true;

        [SerializeField]
        private bool m_dontInGame = true;

        public bool DontDestroyCameraInAnimus
        {
            get
            {
                return m_dontInAnimus;
            }
        }
        public bool DontDestroyCameraInGame
        {
            get
            {
                return m_dontInGame;
            }
        }

        private void Awake()
        {
            Camera camera = GetComponent<Camera>();
            // A Camera component must be on this GameObject, because RegisterCamera reads the
            // camera's layer.
            UICameraManager.Instance.RegisterCamera(camera);
        }

        private void OnDestroy()
        {
            UICameraManager.Instance.UnRegisterCamera(gameObject.layer);
        }
    }
}
