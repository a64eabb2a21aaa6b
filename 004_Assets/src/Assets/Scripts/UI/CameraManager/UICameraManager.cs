namespace Assets.Scripts.UI.CameraManager
{
    #region using

    using Assets.Scripts.UI.Interfaces;
    using SharedBaseLib.Core;
    using SolraDor.Utils;
    using UnityEngine;

    #endregion

    /// <summary>
    ///     All Camera rendering against GUI items need to obey this rule.
    /// </summary>
    public class UICameraManager : Singleton<UICameraManager>, IManager
    {
        public class CameraUsageData
        {
            public Camera Camera;
            public int UsageReference;
            /// <summary>
            /// -1 marks an entry with no layer yet. Unity layers run from 0 to 31, so this value
            /// never matches a real layer.
            /// </summary>
            public int LayerType = -1;
        }

        /// <summary>
        /// Holds at most one entry per layer, because AddOrGetCameraData reuses the existing entry.
        /// Registering a second camera on the same layer replaces the first camera in that entry.
        /// </summary>
        private readonly BBList<CameraUsageData> m_availableCameras = new BBList<CameraUsageData>();

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // The flag is set before the loop because ValidateCameraData does nothing while
            // uninitialised. Cameras registered earlier keep their old active state until this
            // pass.
            IsInitialized = true;
            for (int i = 0; i < m_availableCameras.Count; i++)
            {
                CameraUsageData data = m_availableCameras[i];
                ValidateCameraData(data);
            }
        }

        public void PurgeManager()
        {
            // From now on, reference counts still change but no camera is switched on or off until
            // Initialize runs again.
            IsInitialized = false;
        }

        /// <summary>
        ///     Retrieves the registered Camera Usage Data by querying based on the layer
        /// </summary>
        /// <param name="_layerType">the layer to be queried for</param>
        /// <returns>the usage data if found, null otherwise</returns>
        public CameraUsageData GetCameraDataByLayer(int _layerType)
        {
            for (int i = 0; i < m_availableCameras.Count; i++)
            {
                CameraUsageData data = m_availableCameras[i];
                if (data.LayerType == _layerType)
                {
                    return data;
                }
            }

            return null;
        }


        /// <summary>
        ///     Registers a new camera within the renderer, attach it to any camera that is used to render GUI Elements
        /// </summary>
        /// <param name="_camera">the camera to register, should not be null</param>
        public void RegisterCamera(Camera _camera)
        {
            // Reuses any entry that RegisterCameraReference created earlier without a camera.
            // Users enabled before the camera's Awake therefore keep their counts.
            CameraUsageData data = AddOrGetCameraData(_camera, _camera.gameObject.layer);
            data.Camera = _camera;

            ValidateCameraData(data);
        }


        /// <summary>
        ///     Unregisters a previously registered camera. This really only removes it from the rendering pipeline and is not
        ///     meant to be used during Update Frames. If The Given camera Layer has still a reference in use this will still
        ///     unregister it.
        /// </summary>
        /// <param name="_layerType">the camera to be unlisted</param>
        public void UnRegisterCamera(int _layerType)
        {
            for (int i = 0; i < m_availableCameras.Count; i++)
            {
                CameraUsageData data = m_availableCameras[i];
                if (data.LayerType == _layerType)
                {
                    data.Camera = null;
                    // The reference count is removed along with the entry. If a camera registers
                    // on this layer again, it starts from zero even while users are still enabled,
                    // and those users' later releases find nothing to release.
                    m_availableCameras.RemoveAt(i);

                    return;
                }
            }
        }


        /// <summary>
        ///     Based on the CameraData's usage it either gets activated or deactivated
        /// </summary>
        /// <param name="_data">the usage data to validate</param>
        public void ValidateCameraData(CameraUsageData _data)
        {
            if (IsInitialized)
            {
                // Uses Unity's object truth test, so entries with no camera yet, or with a
                // destroyed one, are skipped.
                if (_data.Camera)
                {
                    // The camera is active only while the count is above zero. A count pushed
                    // below zero by an unmatched release also keeps it inactive.
                    _data.Camera.gameObject.SetActive(_data.UsageReference > 0);
                }
            }
        }


        /// <summary>
        ///     Registers a usage reference for the camera of the given layer
        /// </summary>
        public void RegisterCameraReference(int _layerType)
        {
            // Creates a camera-less entry when needed, so counting can start before the owning
            // camera registers.
            CameraUsageData data = AddOrGetCameraData(null, _layerType);
            data.UsageReference++;

            ValidateCameraData(data);
        }


        /// <summary>
        ///     Unregisters a cameraUsage 
        /// </summary>
        /// <param name="_layerType">the layer whose usage reference is released</param>
        public void UnRegisterCameraReference(int _layerType)
        {
            CameraUsageData data = GetCameraDataByLayer(_layerType);
            // Releasing a layer that has no entry, whether never referenced or already
            // unregistered, is ignored.
            if (data != null)
            {
                data.UsageReference--;

                ValidateCameraData(data);
            }
        }

        /// <summary>
        ///     Adds or Gets the cameraUsageData
        /// </summary>
        /// <param name="_camera">the camera to be registered</param>
        /// <param name="_layerType">the layer</param>
        private CameraUsageData AddOrGetCameraData(Camera _camera, int _layerType)
        {
            CameraUsageData data = GetCameraDataByLayer(_layerType);
            if (data == null)
            {
                data = new CameraUsageData { Camera = _camera, LayerType = _layerType, UsageReference = 0 };
                m_availableCameras.Add(data);
            }

            return data;
        }
    }
}
