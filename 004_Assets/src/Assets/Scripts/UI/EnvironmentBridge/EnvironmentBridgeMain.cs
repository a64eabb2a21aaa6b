/*
 * Scene-wide singleton that wires up the menu environment. Awake finds scene objects by hierarchy
 * path, sets up terrain, floor and background, hides dummy menu objects and configures the main
 * camera. If a required lookup fails, it purges and stays uninitialized. Otherwise it creates the
 * globe data, camera manager, spin component and transition sequencer. Update then ticks these in
 * a fixed order each frame. Other classes reach them through
 * BehaviourSingleton<EnvironmentBridgeMain>.Instance.
 */
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.EnvironmentBridge
{
    public class EnvironmentBridgeMain : BehaviourSingleton<EnvironmentBridgeMain>, IManager
    {
        [SerializeField]
        private Camera m_uiMainCamera;

        /// <summary>
        /// Returns the camera taken from Camera.main, not the serialized UI camera.
        /// </summary>
        public Camera MainCamera { get { return m_gameCamera; } }
        public CameraMenuManager CameraMenuManager { get; private set; }
        public EarthTransitionManager EarthTransitionManager { get; private set; }
        public EarthSpinManager EarthSpinManager { get; private set; }
        /// <summary>
        /// Created on first access. After OnPurge nulls the field, the next access yields a fresh,
        /// empty instance.
        /// </summary>
        public EarthGlobeData EarthGlobeData
        {
            get
            {
                if (m_earthGlobeData == null)
                {
                    m_earthGlobeData = new EarthGlobeData();
                }
                return m_earthGlobeData;
            }
        }        
        public Transform FloorMesh
        {
            get { return m_floorMesh; }
        }
        public GameObject FloorStaticObject
        {
            get { return m_floorStaticObject; }
        }
        public GameObject FloorMatteShadow
        {
            get { return m_floorMatteShadow; }
        }
        public GameObject DimmingBackground
        {
            get { return m_dimmingBackground; }
        }
        /// <summary>
        /// Assigned in InitTerrain only when the background object is found.
        /// </summary>
        public Transform Background;

        public bool Initialized { get; private set; }

        private Transform m_terrainMesh;
        private Transform m_floorMesh;

        private GameObject m_dimmingBackground;
        private GameObject m_floorStaticObject;
        private GameObject m_floorMatteShadow;

        private GameObject m_lensflare;

        private Camera m_gameCamera;

        private EarthGlobeData m_earthGlobeData;

        public void Initialize()
        {

        }

        public void PurgeManager()
        {
            Purge();
        }

        public static void ResetManager()
        {
            BehaviourSingleton<EnvironmentBridgeMain>.Reset();
        }

        public void CancelEarthTransitionAndZoomOut()
        {
            EarthTransitionManager.CancelTransition(CameraMenuManager, EarthSpinManager);
        }

        /// <summary>
        /// Clears and releases the globe data and managers. EarthTransitionManager is kept.
        /// </summary>
        protected override void OnPurge()
        {
            if (m_earthGlobeData != null)
            {
                m_earthGlobeData.Clear();
            }
            m_earthGlobeData = null;

            EarthSpinManager = null;
            CameraMenuManager = null;
        }

        private void Awake()
        {
            // Single & evaluates every step even after one fails, where && would skip the rest.
            // InitEarthGlobeObjects must succeed before EarthGlobeData.Init below.
            Initialized = InitTerrain() & HookUpEnvironmentObjects() & EarthGlobeData.InitEarthGlobeObjects() & FindAndHideDummyObjects() & InitCamera();

            if (!Initialized)
            {
                Purge();
                return;
            }

            EarthGlobeData.Init(gameObject, m_gameCamera, m_uiMainCamera);

            // Created before Current is assigned, because SetEarthPin reads
            // CameraMenuManager.CurrentCameraPosition.
            CameraMenuManager = new CameraMenuManager(m_gameCamera, m_lensflare, CameraMenuManager.EType.Missions);

            EarthSpinManager = gameObject.AddComponentIfNotExist<EarthSpinManager>();
            EarthSpinManager.Init(EarthGlobeData);
            EarthSpinManager.LoadAndEnableAudio();
            // This first assignment builds the initial rotation, so Init must already have run.
            EarthSpinManager.Current = EraExtensions.EEarthPin.Italy;

            EarthTransitionManager = new EarthTransitionManager();

        }

        private void Update()
        {
            if (!Initialized)
            {
                return;
            }

            // The camera runs first, then the globe, then the sequencer, which reads the tweening
            // and rotating state they just updated.
            CameraMenuManager.UpdateCamera();

            EarthSpinManager.UpdateGlobe();

            EarthTransitionManager.UpdateTransition(CameraMenuManager, EarthSpinManager);
        }

        /// <summary>
        /// Only a missing lens flare makes this step fail.
        /// </summary>
        private bool HookUpEnvironmentObjects()
        {
            GameObject debugMenu;
            TryFind("DebugMenu", out debugMenu);

            if (!TryFind("EnvScenario/AnimusLensflare", out m_lensflare)) return false;

            return true;
        }

        /// <summary>
        /// Every lookup here is optional and always returns true, except the preview floor below,
        /// which needs the static floor object. The terrain billboard is duplicated twice and
        /// offset by ∓60 on the billboard's own x axis, then parented under the original.
        /// </summary>
        private bool InitTerrain()
        {
            GameObject terrainBillboardMesh;
            if (TryFind("EnvScenario/Terrain Billboard Mesh", out terrainBillboardMesh))
            {
                GameObject right =
                    (GameObject) Instantiate(terrainBillboardMesh);
                GameObject left =
                    (GameObject) Instantiate(terrainBillboardMesh);
                right.transform.Translate(-60, 0, 0);
                right.transform.parent = terrainBillboardMesh.transform;
                left.transform.Translate(60, 0, 0);
                left.transform.parent = terrainBillboardMesh.transform;
                m_terrainMesh = terrainBillboardMesh.transform;
            }

            GameObject floorMesh = null;
            if (TryFind("EnvScenario/AnimusFloorIslands", out floorMesh))
            {
                m_floorMesh = floorMesh.transform;
            }

            GameObject floorStaticObject = null;
            if (TryFind("EnvScenario/AnimusFloorIslands/IslandFloorStatic", out floorStaticObject))
            {
                m_floorStaticObject = floorStaticObject;
            }

            // Loaded from Resources and placed beside the static floor under the same parent. It
            // starts inactive.
            m_floorMatteShadow = Instantiate(Resources.Load<GameObject>("UI/Animus/Widgets/Assassin/AssassinPreviewFloor/AssassinPreviewFloorPlane")) as GameObject;
            m_floorMatteShadow.transform.parent = m_floorStaticObject.transform.parent;
            m_floorMatteShadow.transform.position = new Vector3(-3.86f, 11.652f, -0.55f);
            m_floorMatteShadow.name = "AssassinPreviewFloorPlane";
            m_floorMatteShadow.SetActive(false);

            GameObject darkenBackground = null;
            if (TryFind("EnvScenario/AnimusDarkenBg_Assassins", out darkenBackground))
            {
                m_dimmingBackground = darkenBackground;
            }

            GameObject background;
            if (TryFind("EnvScenario/Background", out background))
            {
                Background = background.transform;
                if (m_terrainMesh != null)
                {
                    // The terrain mesh is moved under the background only when both were found.
                    m_terrainMesh.transform.parent = Background.transform;
                }
            }


            // Gives every mesh under each OverrideBoundingBox a 100000-unit cube centred at the
            // origin. Unity culls against these bounds, so the meshes are not dropped from view.
            // sharedMesh alters the mesh asset itself, affecting every user of it.
            Bounds boundindBoxFix = new Bounds(new Vector3(0, 0, 0), new Vector3(100000, 100000, 100000));
            OverrideBoundingBox[] animusStoryBackgrounds = FindObjectsOfType<OverrideBoundingBox>();

            for (int i = 0; i < animusStoryBackgrounds.Length; i++)
            {
                MeshFilter[] meshFilters = animusStoryBackgrounds[i].gameObject.GetComponentsInChildren<MeshFilter>();

                for (int j = 0; j < meshFilters.Length; j++)
                {
                    meshFilters[j].sharedMesh.bounds = boundindBoxFix;
                }
            }
            return true;
        }

        /// <summary>
        /// All three objects must be found before any is hidden; a failed lookup leaves them all
        /// active.
        /// </summary>
        private bool FindAndHideDummyObjects()
        {
            GameObject objectShop;
            if (!TryFind("EnvScenario/Menu Objects/Object Shop (Dummy)", out objectShop)) return false;

            GameObject objectSocial;
            if (!TryFind("EnvScenario/Menu Objects/Object Social (Dummy)", out objectSocial)) return false;

            GameObject objectAssassins;
            if (!TryFind("EnvScenario/Menu Objects/Object Assassins (Dummy)", out objectAssassins)) return false;

            objectShop.SetActive(false);
            objectSocial.SetActive(false);
            objectSocial.SetActive(false);
            objectAssassins.SetActive(false);

            return true;
        }


        /// <summary>
        /// Sets a 40° field of view and adds a FlareLayer so the camera renders lens flares. Fails
        /// when no camera is tagged MainCamera.
        /// </summary>
        private bool InitCamera()
        {
            m_gameCamera = Camera.main;
            
            if (m_gameCamera != null)
            {
                m_gameCamera.fieldOfView = 40;
                
                m_gameCamera.gameObject.AddComponent<FlareLayer>();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// GameObject.Find treats '/' as a hierarchy path and returns only active objects, so an
        /// inactive target reports false.
        /// </summary>
        public static bool TryFind(string _path, out GameObject _target)
        {
            _target = GameObject.Find(_path);
            
            if (_target == null)
                return false;

            return true;
        }
    }
}
