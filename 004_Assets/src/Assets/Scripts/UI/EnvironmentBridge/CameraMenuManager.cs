/*
 * Moves the menu camera between fixed poses, one for each screen. Each EType, cast to int, maps to
 * a CameraLocation holding a normal and a zoomed position and look-at, and two types also map to a
 * lens-flare position. Setting Current either snaps at once, when the location is marked instant,
 * or queues smooth transitions for look-at, position and flare that UpdateCamera must step every
 * frame. OnChangeStarted fires when a change begins. OnChangeEnded fires once the position
 * transition finishes, or straight away for a snap. The constructor also builds an overlay camera
 * that renders only the Character layer.
 */
namespace Assets.Scripts.UI.EnvironmentBridge
{
    #region using

    using System.Collections.Generic;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    #endregion

    public class CameraMenuManager
    {
        #region Public Enums

        /// <summary>
        /// Values are cast to int and used as keys in both location dictionaries, so each number
        /// must stay unique. None (-1) has no camera location.
        /// </summary>
        public enum EType
        {
            None = -1,
            Missions = 0,
            MissionsEra = 1,
            MissionsEraLevel = 2,
            Assassins = 3,
            AssassinsNaming = 4, //character customization
            AssassinsInventory = 5,
            AssassinsStartTweenRight = 6, //CharacterCustomization Tween from idle to assassins naming
            AssassinsStartTweenLeft = 7,
            AssassinsQuickSkills = 8,
            AssassinsSkillTree = 9,
            AssassinsStatistics = 16,
            Social = 10,
            Shop = 11,
            Codex = 12,
            AccountCreation = 14,
            WelcomeScreen = 15,
            AccountCreationCreateOrLogin = 17,
            AccountCreationTypeName = 18,
            AccountCreationConfirm = 19,
            Friends = 20,
            NewsFeed = 21,
            Credits = 13,
            MysteryBox = 23,
            Events = 24,
            StageNext = 25,
            StagePrevious = 26,
        }

        #endregion

        /// <summary>
        /// This is the X distance between neighboring assassin stands. The Assassins pose at x -4.2
        /// becomes -16.2 for StageNext and 7.8 for StagePrevious.
        /// </summary>
        private const float c_nextAssassinOffset = 12f;

        /// <summary>
        /// The constructor subscribes this class's own callbacks first, so they run before any
        /// handler added later.
        /// </summary>
        public event ChangeStartedDelegate OnChangeStarted;
        public event ChangeEndedDelegate OnChangeEnded;

        public delegate void ChangeStartedDelegate(EType _eCurrent, EType _eOld);
        public delegate void ChangeEndedDelegate(EType _eCurrent, EType _eOld);

        private Camera m_camera;
        private GameObject m_lensFlare;
        private Camera m_assassinCamera;

        /// <summary>
        /// Steps run in a fixed order. The transitioners and both location tables must exist before
        /// any pose is read. _currentType must have a camera entry and a lens-flare entry, or the
        /// dictionary indexers throw KeyNotFoundException; only Missions and Assassins have flare
        /// entries. The started callback reads EnvironmentBridgeMain's globe data, so that
        /// singleton must be reachable when the manager is built.
        /// </summary>
        public CameraMenuManager(Camera _camera, GameObject _lensFlare, EType _currentType)
        {
            m_camera = _camera;
            m_lensFlare = _lensFlare;

            m_assassinCamera = ((GameObject)Object.Instantiate(new GameObject(), Vector3.zero, Quaternion.identity)).AddComponent<Camera>();

            // The overlay camera renders only the Character layer. Depth 50 sorts it after cameras
            // of lower depth, and clearing only depth keeps what those cameras drew, so characters
            // are drawn over the scene.
            m_assassinCamera.cullingMask = 1 << LayerMask.NameToLayer("Character");
            m_assassinCamera.fieldOfView = 40f;
            m_assassinCamera.depth = 50;
            m_assassinCamera.clearFlags = CameraClearFlags.Depth;
            m_assassinCamera.name = "OverlayUICamera";

            m_assassinCamera.gameObject.SetActive(false);

            m_lookAtTransitioner = new LookAtTransitioner(m_camera.transform);
            m_positionTransitioner = new PositionTransitioner(m_camera.transform);

            AddCameraLocations();
            AddLensFlareLocations();

            CameraLocation assassinPosition;
            // The overlay camera is fixed at the unzoomed AssassinsInventory pose, so characters
            // are seen from the inventory screen's angle.
            if (m_cameraLocations.TryGetValue((int)EType.AssassinsInventory, out assassinPosition))
            {
                m_assassinCamera.transform.position = assassinPosition.GetPosition(false);
                m_assassinCamera.transform.LookAt(assassinPosition.GetLookAt(false));
            }

            // The camera is snapped to the starting pose directly, without events; m_isZoomed is
            // still false here, so the unzoomed pose is used.
            m_camera.transform.position = m_cameraLocations[(int)_currentType].GetPosition(IsZoomed);
            m_camera.transform.LookAt(m_cameraLocations[(int)_currentType].GetLookAt(IsZoomed));
            m_lensFlare.transform.position = m_lensFlareLocations[(int)_currentType].Position;

            OnChangeStarted += OnChangeStartedCallback;
            OnChangeEnded += OnChangeEndedCallback;

            // m_current is still None at this point, so the first change records Old as None.
            Current = _currentType;
        }

        /// <summary>
        /// The setter builds new transitioners around the new camera's transform, so later changes
        /// move the new camera.
        /// </summary>
        public Camera Camera
        {
            get
            {
                return m_camera;
            }
            set
            {
                m_camera = value;

                m_lookAtTransitioner = new LookAtTransitioner(m_camera.transform);
                m_positionTransitioner = new PositionTransitioner(m_camera.transform);
            }
        }

        public Camera AssassinCamera
        {
            get { return m_assassinCamera; }
        }

        /// <summary>
        /// UpdateCameraLocation resets this to false, and UpdateCamera sets it to true once the
        /// position transition completes; SetCurrentInstant leaves it unchanged.
        /// </summary>
        public bool HasChangeEndedCallbackBeenCalled
        {
            get { return m_hasChangeEndedCallbackBeenCalled; }
        }

        /// <summary>
        /// OnChangeStartedCallback sets this to true and OnChangeEndedCallback sets it to false;
        /// PinTransition polls it.
        /// </summary>
        public bool IsTweening { get; private set; }

        /// <summary>
        /// Setting the same value does nothing. A real change starts a smooth glide to the current
        /// location's zoomed or normal pose.
        /// </summary>
        public bool IsZoomed
        {
            get
            {
                return m_isZoomed;
            }
            set
            {
                if (m_isZoomed == value)
                {
                    return;
                }

                m_isZoomed = value;
                UpdateCameraLocation();
            }
        }

        /// <summary>
        /// Writing this field directly changes no pose and fires no event; IsZoomed and
        /// InstantChangeZoom both refresh the camera.
        /// </summary>
        public bool m_isZoomed;

        /// <summary>
        /// The current type is snapped to again, so Old becomes equal to Current and both events
        /// fire within this call.
        /// </summary>
        public void InstantChangeZoom(bool _isZoomed)
        {
            m_isZoomed = _isZoomed;

            SetCurrentInstant(m_current);
        }

        public EType Old { get; private set; }
        /// <summary>
        /// Only Credits is marked instant, so it snaps. Every other type glides, even when the
        /// value equals the current one, which still fires OnChangeStarted. None has no location,
        /// so it fires OnChangeStarted but queues no transition, and OnChangeEnded does not follow.
        /// </summary>
        public EType Current
        {
            get
            {
                return m_current;
            }
            set
            {
                CameraLocation location;

                if (m_cameraLocations.TryGetValue((int)value, out location) && location.InstantTransition)
                {
                    SetCurrentInstant(value);
                }
                else
                {
                    Old = m_current;
                    m_current = value;

                    UpdateCameraLocation();
                }
            }
        }

        /// <summary>
        /// Returns the target pose of the current type rather than the camera's live position, and
        /// throws KeyNotFoundException while Current is None.
        /// </summary>
        public Vector3 CurrentCameraPosition
        {
            get { return m_cameraLocations[(int)Current].GetPosition(IsZoomed); }
        }

        /// <summary>
        /// Must be called every frame while a change runs. The loop walks backwards so that
        /// RemoveAt does not skip the next entry. A finished transition is removed, and
        /// OnChangeEnded fires only once and only when the position transitioner has reached
        /// progress 1, so a look-at or flare transition finishing first does not end the change.
        /// </summary>
        public void UpdateCamera()
        {
            for (int i = m_transitions.Count - 1; i >= 0; i--)
            {
                if (m_transitions[i].IsDone())
                {
                    if (!m_hasChangeEndedCallbackBeenCalled && m_positionTransitioner.Progress >= 1f)
                    {
                        m_hasChangeEndedCallbackBeenCalled = true;
                        if (OnChangeEnded != null)
                        {
                            OnChangeEnded(Current, Old);
                        }
                    }

                    m_transitions.RemoveAt(i);
                }
                else
                {
                    m_transitions[i].Step();
                }
            }
        }

        /// <summary>
        /// Without a camera this returns before any state or event changes. Otherwise it drops any
        /// queued glides, fires OnChangeStarted, and places the camera at once. It then moves the
        /// flare only if the type has a flare entry and fires OnChangeEnded in the same call, so
        /// IsTweening goes true and back to false.
        /// </summary>
        public void SetCurrentInstant(EType _eType)
        {
            if (m_camera == null)
            {
                return;
            }

            Old = m_current;
            m_current = _eType;

            m_transitions.Clear();

            if (OnChangeStarted != null)
            {
                OnChangeStarted(Current, Old);
            }

            CameraLocation location;
            if (m_cameraLocations.TryGetValue((int)_eType, out location))
            {
                m_camera.transform.position = location.GetPosition(IsZoomed);
                m_camera.transform.LookAt(location.GetLookAt(IsZoomed));

                // Keeps the transitioners at the new camera position and look-at target, so the
                // next glide starts from here.
                m_positionTransitioner.Position = m_camera.transform.position;
                m_lookAtTransitioner.Position = location.GetLookAt(IsZoomed);
            }

            LensFlareLocation flareLocation;
            if (m_lensFlareLocations.TryGetValue((int)_eType, out flareLocation))
            {
                m_lensFlare.transform.position = flareLocation.Position;
            }

            if (OnChangeEnded != null)
            {
                OnChangeEnded(Current, Old);
            }
        }

        /// <summary>
        /// The flag is reset first, so that UpdateCamera reports the end of this new change.
        /// OnChangeStarted fires before the old transitions are cleared, and then look-at, position
        /// and flare transitions are queued for m_current.
        /// </summary>
        public void UpdateCameraLocation()
        {
            m_hasChangeEndedCallbackBeenCalled = false;

            if (OnChangeStarted != null)
            {
                OnChangeStarted(Current, Old);
            }

            m_transitions.Clear();

            SetCameraLocation(m_current);
            SetLensFlareLocation(m_current);
        }

        private class LensFlareLocation
        {
            public LensFlareLocation(Vector3 _position)
            {
                Position = _position;
            }

            public Vector3 Position { get; set; }
        }

        /// <summary>
        /// Stores a normal and a zoomed camera pose together with the speeds handed to
        /// SmoothPositionTransition.
        /// </summary>
        private class CameraLocation
        {
            private Vector3 m_zoomPosition;
            private Vector3 m_zoomLookAt;
            
            private Vector3 m_position;
            private Vector3 m_lookAt;

            public CameraLocation(Vector3 _position, Vector3 _lookAt, Vector3 _zoomPosition, Vector3 _zoomLookAt, long _positionSpeed, long _lookatSpeed, bool _instantTransition = false)
            {
                m_position = _position;
                m_lookAt = _lookAt;

                m_zoomPosition = _zoomPosition;
                m_zoomLookAt = _zoomLookAt;

                PositionSpeed = _positionSpeed;
                LookatSpeed = _lookatSpeed;
                InstantTransition = _instantTransition;
            }

            /// <summary>
            /// This constructor copies the normal pose into the zoomed pose, so zooming such a
            /// location changes only the Z offset that GetPosition adds.
            /// </summary>
            public CameraLocation(Vector3 _position, Vector3 _lookAt, long _positionSpeed, long _lookatSpeed, bool _instantTransition = false)
            {
                m_position = _position;
                m_lookAt = _lookAt;

                m_zoomPosition = _position;
                m_zoomLookAt = _lookAt;

                PositionSpeed = _positionSpeed;
                LookatSpeed = _lookatSpeed;
                InstantTransition = _instantTransition;
            }

            public long PositionSpeed { get; set; }
            public long LookatSpeed { get; set; }

            public bool InstantTransition { get; set; }

            /// <summary>
            /// Vector3 is a struct, so pos is a copy and adding to it leaves the stored pose
            /// unchanged. The zoom offset is read from EarthSpinManager on every call. For example,
            /// Missions zoomed with an offset of 2 gives (-18.7, 15.5, -3.1), while its look-at
            /// stays (-18.7, 15.5, 10).
            /// </summary>
            public Vector3 GetPosition(bool _isZoomed)
            {
                Vector3 pos = _isZoomed ? m_zoomPosition : m_position;
                if (_isZoomed)
                {
                    pos.z += BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthSpinManager.CurrentZoomOffset;
                }

                return pos;
            }

            public Vector3 GetLookAt(bool _isZoomed)
            {
                return _isZoomed ? m_zoomLookAt : m_lookAt;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each EType may appear only once. Several
        /// types share a pose: MissionsEraLevel, Assassins and AssassinsInventory share one;
        /// Social, AccountCreation and WelcomeScreen share another; Friends and Credits share a
        /// third. Switching among types that share a pose makes a glide with no movement, but the
        /// events still fire.
        /// </summary>
        private void AddCameraLocations()
        {
            // Only difference between standard and zoomed at the moment is the distance between camera and lookat.
            m_cameraLocations.Add((int)EType.Missions, new CameraLocation(
                                   new Vector3(-16.0f, 15, -13), // Camera position                               
                                   new Vector3(-16.0f, 17, 8), // Camera lookat(target)                            
                                   new Vector3(-18.7f, 15.5f, -5.1f), // Camera position         - ZOOMED  
                                   new Vector3(-18.7f, 15.5f, 10f), // Camera lookat(target)     - ZOOMED  
                                   100,
                                   100));

            // No zoomed pose is given, so the zoomed pose equals the normal one plus the Z offset.
            m_cameraLocations.Add((int)EType.MissionsEra, new CameraLocation(
                                   new Vector3(-18, 15, 4), // Camera position          - STANDARD    
                                   new Vector3(-18, 16, 25), // Camera lookat(target)    - STANDARD 
                                   150,
                                   150));

            m_cameraLocations.Add((int)EType.MissionsEraLevel, new CameraLocation(
                                   new Vector3(-4.2f, 12.5f, -7f), // Camera position          
                                   new Vector3(-3.25f, 13.25f, 5f), // Camera lookat(target)    
                                   150,
                                   150));

            // Assassin UI
            m_cameraLocations.Add((int)EType.Assassins, new CameraLocation(
                                   new Vector3(-4.2f, 12.5f, -7f), // Camera position          
                                   new Vector3(-3.25f, 13.25f, 5f), // Camera lookat(target)    
                                   150,
                                   150));

            // The previous assassin's stand, one offset beside Assassins: the camera jumps there and glides back.
            m_cameraLocations.Add((int)EType.StageNext, new CameraLocation(
                                   new Vector3(-4.2f - c_nextAssassinOffset, 12.5f, -7f),
                                   new Vector3(-3.25f - c_nextAssassinOffset, 13.25f, 5f),
                                   150,
                                   150));

            // This is the Assassins pose moved +12 on X, which gives (7.8, 12.5, -7);
            // AssassinsStartTweenRight uses the same pose.
            m_cameraLocations.Add((int)EType.StagePrevious, new CameraLocation(
                                   new Vector3(-4.2f + c_nextAssassinOffset, 12.5f, -7f),
                                   new Vector3(-3.25f + c_nextAssassinOffset, 13.25f, 5f),
                                   150,
                                   150));

            m_cameraLocations.Add((int)EType.AssassinsNaming, new CameraLocation(
                                   new Vector3(-4.4f, 13.09f, -5), // Camera position          
                                   new Vector3(-4.2f, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // Inventory UI
            m_cameraLocations.Add((int)EType.AssassinsInventory, new CameraLocation(
                                   new Vector3(-4.2f, 12.5f, -7f), // Camera position          
                                   new Vector3(-3.25f, 13.25f, 5f), // Camera lookat(target)    
                                   150,
                                   150));

            m_cameraLocations.Add((int)EType.AssassinsStartTweenRight, new CameraLocation(
                                   new Vector3(7.8f, 12.5f, -7f), // Camera position          
                                   new Vector3(8.75f, 13.25f, 5f), // Camera lookat(target)    
                                   150,
                                   150));

            // This is the Assassins pose moved -12 on X, the same pose as StageNext.
            m_cameraLocations.Add((int)EType.AssassinsStartTweenLeft, new CameraLocation(
                                   new Vector3(-16.2f, 12.5f, -7f), // Camera position          
                                   new Vector3(-15.25f, 13.25f, 5f), // Camera lookat(target)    
                                   150,
                                   150));

            // Quick skills/perk attachment UI 
            m_cameraLocations.Add((int)EType.AssassinsQuickSkills, new CameraLocation(
                                   new Vector3(-3.5f, 13f, -6.0f), // Camera position          
                                   new Vector3(-0.5f, 12f, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // SkillTree UI
            m_cameraLocations.Add((int)EType.AssassinsSkillTree, new CameraLocation(
                                   new Vector3(-4.2f, 13.5f, 7), // Camera position          
                                   new Vector3(-3.25f, 14.25f, 18), // Camera lookat(target)   
                                   150,
                                   150));

            // Assassins statistics UI
            m_cameraLocations.Add((int)EType.AssassinsStatistics, new CameraLocation(
                                   new Vector3(-4.2f, 12.5f, -6), // Camera position          
                                   new Vector3(-4.2f, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // Shop UI
            m_cameraLocations.Add((int)EType.Shop, new CameraLocation(
                                   new Vector3(16, 12.5f, -6), // Camera position          
                                   new Vector3(12, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // Social UI
            m_cameraLocations.Add((int)EType.Social, new CameraLocation(
                                   new Vector3(6, 12.5f, -6), // Camera position          
                                   new Vector3(4, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // Friends UI
            m_cameraLocations.Add((int)EType.Friends, new CameraLocation(
                                   new Vector3(6, 13f, 8), // Camera position          
                                   new Vector3(4, 14, 19), // Camera lookat(target)    
                                   150,
                                   150));

            // NewsFeed UI
            m_cameraLocations.Add((int)EType.NewsFeed, new CameraLocation(
                                   new Vector3(-26, 12.5f, -6), // Camera position          
                                   new Vector3(-24, 13, 5), // Camera lookat(target) 
                                   100,
                                   100));

            // Codex UI
            m_cameraLocations.Add((int)EType.Codex, new CameraLocation(
                                   new Vector3(26, 12.5f, -6), // Camera position          
                                   new Vector3(20, 13, 5), // Camera lookat(target)   
                                   150,
                                   150));

            // Events UI
            m_cameraLocations.Add((int)EType.Events, new CameraLocation(
                                   new Vector3(36, 12.5f, -6), // Camera position          
                                   new Vector3(28, 13, 5), // Camera lookat(target) 
                                   150,
                                   150));

            // AccountCreation UI
            m_cameraLocations.Add((int)EType.AccountCreation, new CameraLocation(
                                   new Vector3(6, 12.5f, -6), // Camera position          
                                   new Vector3(4, 13, 5), // Camera lookat(target)   
                                   150,
                                   150));

            m_cameraLocations.Add((int)EType.WelcomeScreen, new CameraLocation(
                                   new Vector3(6, 12.5f, -6), // Camera position          
                                   new Vector3(4, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // AccountCreation UI
            m_cameraLocations.Add((int)EType.AccountCreationCreateOrLogin, new CameraLocation(
                                   new Vector3(9, 12.5f, -6), // Camera position          
                                   new Vector3(6, 13, 5), // Camera lookat(target)    
                                   150,
                                   150));

            // AccountCreation UI
            m_cameraLocations.Add((int)EType.AccountCreationTypeName, new CameraLocation(
                                  new Vector3(12, 12.5f, -6), // Camera position          
                                  new Vector3(8, 13, 5), // Camera lookat(target) 
                                  150,
                                  150));

            // AccountCreation UI
            m_cameraLocations.Add((int)EType.AccountCreationConfirm, new CameraLocation(
                              new Vector3(16, 12.5f, -6), // Camera position          
                              new Vector3(11, 13, 5), // Camera lookat(target) 
                              150,
                              150));

            // Credits UI
            m_cameraLocations.Add((int)EType.Credits, new CameraLocation(
                                   new Vector3(6, 13f, 8), // Camera position          
                                   new Vector3(4, 14, 19), // Camera lookat(target)    
                                   150,
                                   150,
                                   true));

            // Mystery box UI
            m_cameraLocations.Add((int)EType.MysteryBox, new CameraLocation(
                              new Vector3(-3.26f, 12.9f, -3.45f), // Camera position          
                              new Vector3(-4.3f, 11.8f, .7f), // Camera lookat(target) 
                              150,
                              150));
        }

        /// <summary>
        /// Only Missions and Assassins get a flare position, so other types leave the flare in
        /// place and cannot be used as the constructor's starting type.
        /// </summary>
        private void AddLensFlareLocations()
        {
            m_lensFlareLocations.Add((int)EType.Missions, new LensFlareLocation(new Vector3(-14f, 22f, 9.0f)));
            m_lensFlareLocations.Add((int)EType.Assassins, new LensFlareLocation(new Vector3(-11f, 18.0f, 11.0f)));
        }

        /// <summary>
        /// Look-at and position glide as separate transitions, each at its own speed. A type with
        /// no location queues nothing.
        /// </summary>
        private void SetCameraLocation(EType _eType)
        {
            CameraLocation location;
            if (!m_cameraLocations.TryGetValue((int)_eType, out location))
            {
                return;
            }

            m_transitions.Add(
                new SmoothPositionTransition(m_lookAtTransitioner, location.GetLookAt(IsZoomed), location.LookatSpeed));
            m_transitions.Add(
                new SmoothPositionTransition(m_positionTransitioner, location.GetPosition(IsZoomed), location.PositionSpeed));
        }

        /// <summary>
        /// A new PositionTransitioner is wrapped around the flare transform on every change, and
        /// the flare always moves at speed 150.
        /// </summary>
        private void SetLensFlareLocation(EType _eType)
        {
            LensFlareLocation location;
            if (!m_lensFlareLocations.TryGetValue((int)_eType, out location))
            {
                return;
            }

            m_transitions.Add(
                new SmoothPositionTransition(new PositionTransitioner(m_lensFlare.transform), location.Position, 150));
        }

        /// <summary>
        /// Every change resets the clip planes to 0.25 and 50 and sets the global shadow projection
        /// to CloseFit, which affects all cameras. The globe and its light are switched on only for
        /// Missions and MissionsEra. This runs when a change begins, so the globe turns off as soon
        /// as the camera starts leaving those screens.
        /// </summary>
        private void OnChangeStartedCallback(EType _eCurrent, EType _eOld)
        {
            m_camera.nearClipPlane = .25f;
            m_camera.farClipPlane = 50f;

            QualitySettings.shadowProjection = ShadowProjection.CloseFit;

            EarthGlobeData globeData = BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthGlobeData;
            IsTweening = true;

            if (_eCurrent == EType.Missions || _eCurrent == EType.MissionsEra)
            {
                globeData.IsGlobeActive = true;
                globeData.IsLightActive = true;
            }
            else
            {
                globeData.IsLightActive = false;
                globeData.IsGlobeActive = false;
            }
        }

        private void OnChangeEndedCallback(EType _eCurrent, EType _eOld)
        {
            IsTweening = false;
        }

        #region Private Fields

        /// <summary>
        /// None is the starting value, so the constructor's first assignment records Old as None.
        /// </summary>
        private EType m_current = EType.None;
        private readonly Dictionary<int, CameraLocation> m_cameraLocations = new Dictionary<int, CameraLocation>();
        private readonly Dictionary<int, LensFlareLocation> m_lensFlareLocations = new Dictionary<int, LensFlareLocation>();

        private PositionTransitioner m_positionTransitioner;
        private LookAtTransitioner m_lookAtTransitioner;
        private bool m_hasChangeEndedCallbackBeenCalled;
        /// <summary>
        /// This list holds the glides being stepped. Each new change clears it, so unfinished
        /// glides of the previous change are dropped.
        /// </summary>
        private readonly List<SmoothPositionTransition> m_transitions = new List<SmoothPositionTransition>();
        #endregion
    }
}
