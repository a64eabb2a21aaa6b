/*
 * Shows ground feedback for where the player is moving. A MonoBehaviour animates one decal that
 * grows and fades out. A singleton owns two feedback decals loaded from Resources and a
 * round-robin pool of five target indicators, each paired with an appear effect. UpdateDecal
 * builds the pool on its first call. While enabled, it then finds the current destination and,
 * when that point moves, places and plays the next pooled indicator and pauses the one before it.
 * Create must run before Instance is used; Destroy tears down the pool and decals and nulls
 * Instance.
 */
using UnityEngine;
using Assets.Scripts.Mission.Logic;

using SolraDor.Utils;

namespace SolraDor.Acier
{
    /// <summary>
    /// StartAnimation restarts a 0.4 s effect during which the object grows and fades; the object
    /// deactivates itself once the timer runs out.
    /// </summary>
    public class MoveInterpreterDecalAnimation : MonoBehaviour
    {
        private const float FadeDuration = 0.4f;

        private float m_time;
        private Renderer m_renderer;

        public void StartAnimation()
        {
            m_time = FadeDuration;
        }

        void Awake()
        {
            m_renderer = GetComponent<Renderer>();
        }

        void Update()
        {
            //Transform anims
            int propery = Shader.PropertyToID("_TintColor");
            Material m = m_renderer.material;
            Color c = m.GetColor(propery);

            // Rises from 0 at start to 1 at the end; halfway (m_time 0.2) it is 0.5, so the scale
            // is 1 + 0.125 * 4 = 1.5 and the alpha is 0.25.
            float factor = Mathf.Max(FadeDuration - m_time, 0.0f) / FadeDuration;

            float sqFactor = factor * factor;
            float cubeFactor = sqFactor * factor;

            float alphaFactor = 1.0f - factor;
            float squareAlphaFactor = alphaFactor * alphaFactor;

            //Transform
            float scaleBump = cubeFactor * 4.0f;

            transform.localScale = new Vector3(1.0f + scaleBump, 1.0f + scaleBump, 1.0f + scaleBump);
            c.a = squareAlphaFactor;
            m.SetColor(propery, c);

            // Counts down with the Timer singleton's realDeltaTime. Without StartAnimation, m_time
            // starts at 0, so the first Update hides the object.
            m_time -= SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.realDeltaTime;

            if (m_time < 0.0f)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // Forward points from the camera to the decal, so it faces away from the viewer.
                transform.localRotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
            }
        }
    }
 
    /// <summary>
    /// A plain class, not a MonoBehaviour, so Update runs only when something calls it or sets
    /// Enabled.
    /// </summary>
    public class MoveInterpreterDecals
    {
        /// ------------------------------------------------------ Singleton

        public static MoveInterpreterDecals Instance
        {
            get;
            private set;
        }

        /// ---------------- Enabled
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // The setter calls Update at once, so disabling pauses the indicators immediately.
                m_Enabled = value;
                Update();
            }
        }

        private GameObject m_decalNegativeFeedback;
        private GameObject m_decalPositiveFeedback;
        /// <summary>
        /// The pool is built lazily on the first UpdateDecal; ClearPool resets this flag.
        /// </summary>
        bool m_isSetUp = false;

        private int m_poolSize = 5;
        private GameObject[] m_indicatorPool;
        private GameObject[] m_effectPool;
        /// <summary>
        /// Slot to use next; it cycles 0 to 4.
        /// </summary>
        private int m_currentIndex;

        /// <summary>
        /// Last destination used; a new indicator is placed only when the destination moves more
        /// than 1e-5 from it.
        /// </summary>
        Vector3 previousPosition = Vector3.zero;

        private bool m_Enabled = false;
        /// <summary>
        /// Makes the pause-all loop run once per disabled stretch rather than every call.
        /// </summary>
        private bool m_AlreadyDisabled = false;


        private MoveInterpreterDecals()
        {
            m_decalPositiveFeedback = SpawnDecal("Environment/Indicators/MoveInterpreter/positive");
            m_decalNegativeFeedback = SpawnDecal("Environment/Indicators/MoveInterpreter/invalid");
        }

        /// <summary>
        /// Both arrays get one inactive instance per slot, so slot i pairs an indicator with its
        /// appear effect.
        /// </summary>
        private void SetUpIndicatorPool()
        {
            m_indicatorPool = new GameObject[m_poolSize];
            m_effectPool = new GameObject[m_poolSize];

            for (int i = 0; i < m_poolSize; i++)
            {
                m_indicatorPool[i] = SpawnDecal("Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator");
                m_indicatorPool[i].SetActive(false);
                m_effectPool[i] = SpawnDecal("Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator_appear");
                m_effectPool[i].SetActive(false);
                m_currentIndex = 0;
            }
        }

        /// <summary>
        /// Sets sortingOrder on every renderer under each given object, children included.
        /// </summary>
        private void ApplySortingOrder(GameObject[] _gameObjects, int _order)
        {
            foreach (GameObject go in _gameObjects)
            {
                Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderers)
                {
                    r.sortingOrder = _order;
                }
            }
        }

        private GameObject SpawnDecal(string _resourceName)
        {
            // Loads the prefab at the Resources path as a GameObject and returns a new instance of
            // it.
            GameObject decal = (GameObject)Object.Instantiate(Resources.Load(_resourceName, typeof(GameObject)));
            return decal;
        }

        public void Update()
        {
            UpdateDecal();
        }

        public void UpdateDecal()
        {
            if (!m_isSetUp)
            {
                m_isSetUp = true;
                SetUpIndicatorPool();
            }
            // Does nothing while the current slot's indicator is null, for example after its
            // object was destroyed.
            if (m_indicatorPool[m_currentIndex] != null)
            {
                if (m_Enabled)
                {
                    if (m_AlreadyDisabled)
                    {
                        m_AlreadyDisabled = false;
                    }
                    // Default point when no destination is found; a change to it still moves an
                    // indicator there.
                    Vector3 destination = new Vector3(0f, -100f, 0f);
                    // A destination is looked up only while the player is in parkour, roaming or
                    // being chased.
                    bool showdestination = Enabled && (PlayerHelper.IsInParcour || PlayerHelper.IsRoaming || PlayerHelper.IsBeingChased);
                    if (showdestination)
                    {
                        if (PlayerHelper.IsApproachingPosition)
                            destination = PlayerHelper.TargetPosition;
                        else
                        {
                            // Navigation part
                            UnityEngine.NavMeshAgent agent = IconInterpreter.NavMeshAgent;
                            if (agent != null && agent.enabled && agent.hasPath)
                            {
                                // The start of the next off-mesh link takes priority over the last
                                // corner of the nav path.
                                if (agent.nextOffMeshLinkData.valid)
                                    destination = agent.nextOffMeshLinkData.startPos;
                                else if (agent.hasPath)
                                {
                                    UnityEngine.NavMeshPath path = agent.path;
                                    Vector3[] corners = path.corners;
                                    if (corners.Length > 0)
                                        destination = corners[corners.Length - 1];
                                }
                            }
                            else
                                showdestination = false;
                        }
                    }

                    if (Vector3.Distance(destination, previousPosition) > 0.00001f)
                    {
                        //Particle effect
                        m_effectPool[m_currentIndex].SetActive(true);
                        //Indicator spawn
                        m_indicatorPool[m_currentIndex].SetActive(true);

                        m_effectPool[m_currentIndex].transform.position = destination + Vector3.up * 0.05f;
                        m_indicatorPool[m_currentIndex].transform.position = destination + Vector3.up * 0.05f;

                        m_indicatorPool[m_currentIndex].GetComponent<IndicatorEffect>().Play();
                        m_effectPool[m_currentIndex].GetComponent<ParticleSystem>().Play();

                        // The slot used just before this one is paused; for slot 0 that is slot 4.
                        if (m_currentIndex == 0)
                        {
                            m_indicatorPool[m_poolSize - 1].GetComponent<IndicatorEffect>().Pause();
                        }
                        else
                        {
                            m_indicatorPool[m_currentIndex - 1].GetComponent<IndicatorEffect>().Pause();
                        }

                        if (m_currentIndex < m_poolSize - 1)
                        {
                            m_currentIndex++;
                        }
                        else
                        {
                            m_currentIndex = 0;
                        }

                        previousPosition = destination;
                    }
                }
                else
                {
                    // Pauses every indicator once when disabled; the flag is cleared when updates
                    // run enabled again.
                    if (!m_AlreadyDisabled)
                    {
                        for (int i = 0; i < m_indicatorPool.Length; i++)
                        {
                            m_indicatorPool[i].GetComponent<IndicatorEffect>().Pause();
                        }
                        m_AlreadyDisabled = true;
                    }
                }
            }
        }

        public void NotifyGoodPosition(Vector3 _position)
        {
            StartBillboardDecal(m_decalPositiveFeedback, _position);
        }

        private void StartBillboardDecal(GameObject _go, Vector3 _position)
        {
            // Sets localPosition, which equals the world position only for an object without a
            // parent.
            _go.transform.localPosition = _position;
            ParticleSystem particle = _go.GetComponent<ParticleSystem>();
            if (!particle)
            {
                UnityEngine.Debug.LogError("ParticleSystem missing from decal: " + _go);
            }
            float sizeFactor = particle.startSize;
            // Start size grows with camera distance, e.g. 20 units away gives 2.0, so the decal
            // keeps about the same screen size.
            sizeFactor = Vector3.Distance(_go.transform.position, Camera.main.transform.position) / 10.0f;

            particle.startSize = sizeFactor;
            if (!particle.isPlaying)
            {
                particle.Play();
            }
        }

        public void NotifyInvalidPosition(Vector3 _position)
        {
            StartBillboardDecal(m_decalNegativeFeedback, _position);
        }

        public static void Create()
        {
            Instance = new MoveInterpreterDecals();
        }

        private void ClearPool()
        {
            for (int i = 0; i < m_indicatorPool.Length; i++)
            {
                MonoBehaviour.Destroy(m_indicatorPool[i]);
                MonoBehaviour.Destroy(m_effectPool[i]);
            }
            m_isSetUp = false;
        }

        public static void Destroy()
        {
            // Tears down the pool, then both feedback decals, through the current Instance.
            Instance.ClearPool();
            DestroyDecal(ref Instance.m_decalPositiveFeedback);
            DestroyDecal(ref Instance.m_decalNegativeFeedback);
            Instance = null;
        }

        private static void DestroyDecal(ref GameObject _go)
        {
            if (_go == null)
            {
                return;
            }

            // The second argument allows the destroy even when the object is an asset; the ref
            // parameter then nulls the caller's field.
            Object.DestroyImmediate(_go, true);
            _go = null;
        }
    }
}
