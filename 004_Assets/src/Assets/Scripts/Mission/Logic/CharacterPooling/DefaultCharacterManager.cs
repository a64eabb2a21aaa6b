/*
 * Decides each frame which pooled NPC characters get a live GameObject, and recycles a capped set
 * of cache entries among them. Update gathers NPCs that are near the player and in front of the
 * camera into m_IsInFrustum, each with a priority score. It sorts them so that lower scores come
 * first and passes the first MaxVisibles to SpawnDespawnEntities. That method fades out or
 * detaches entries whose entity dropped out, and binds the new ones to entries from m_Free or to
 * newly created entries. Bound entries start detached; the Activator coroutine started by
 * OnMissionLoad attaches at most one per frame, which is when its GameObject is built or
 * re-skinned and faded in. SwapLists then turns this frame's sets into last frame's sets for the
 * next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using AcierProtocol;
using UnityEngine;
using SolraDor;
using SolraDor.Utils.Extensions;
using SharedBaseLib.Core;
using Object = UnityEngine.Object;
using Debug = SolraDor.Debug;
using Assets.Scripts.Mission.Definitions;
using Humanoids;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.AI;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.CharacterPooling
{
    public class DefaultCharacterManager : ICharacterManager
    {
        /// <summary>
        /// The enum values are used as float constants; Cutoff_Sq is 50 squared, so the cutoff test
        /// in RefreshInFrustum compares squared distances and needs no square root.
        /// </summary>
        private enum EDistances
        {
            DeadOffset          = 40,     // Priority added to the nearest dead npcs not seen
            Cutoff              = 50,     // Distance at which (NPCs outside of this range will not be drawn
            Cutoff_Sq           = 2500,   // Distance squared at which NPCs outside of this range will not be drawn
        };

        /// <summary>
        /// The scales multiply the distance-based priority, and lower sorts first, so a factor
        /// below 1 moves a character forward and a factor above 1 moves it back. Example: a crowd
        /// character 10 units away scores 60, while an enemy 25 units away scores 50 and is picked
        /// first.
        /// </summary>
        private const float PrioScale_MissionNpc            = 0.1f;       // This is prioritized for "important" mission characters
        private const float PrioScale_Attached              = 0.5f;       // Pick NPCs not attached to props first
        private const float PrioScale_AwareInteractionCharacter  = 2.0f;       // Pick EnemyCharacter and AwareInteractionCharacter before the rest
        private const float PrioScale_EnemyCharacter         = 2.0f;       // Pick EnemyCharacter and AwareInteractionCharacter before the rest
        private const float PrioScale_InteractionCharacter   = 4.0f;       // Pick dialogue NPCs LAST
        private const float PrioScale_CrowdPenalty           = 6.0f;       // It's very to skip crowd characters
        /// <summary>
        /// SetEntryActive gives every new or reused entry this value, so Spawn never builds the
        /// GameObject itself; the Activator attaches the entry later.
        /// </summary>
        private const bool  StartAttached                   = false;

        /// <summary>
        /// Holds attached entries that left the visible set while their entity was in the frustum
        /// last frame. An entry leaves this list when its entity becomes visible again, when its
        /// fade is done, or when Detach runs on it.
        /// </summary>
        private readonly BBList<CacheEntry>  m_FadeOut            = new BBList<CacheEntry>();

        /// <summary>
        /// These four collections are double buffers that SwapLists exchanges every Update, so they
        /// cannot be readonly. The "Was" pair describes the previous frame and the "Is" pair
        /// describes the current one.
        /// </summary>
        private BBList<LogicAdapter.EntityData>   m_WasVisible;
        private BBList<LogicAdapter.EntityData>   m_IsVisible;
        private BBHashSet<LogicAdapter.EntityData> m_WasInFrustum;
        private BBHashSet<LogicAdapter.EntityData> m_IsInFrustum;

        /// <summary>
        /// m_Active holds entries bound to an entity, attached or still waiting for the Activator.
        /// m_Free holds unbound entries, which may keep their GameObject for reuse by the same
        /// NpcType. Spawn creates a new entry only while the two lists together hold fewer than
        /// MaxCached entries.
        /// </summary>
        private readonly BBList<CacheEntry>  m_Active             = new BBList<CacheEntry>();
        private readonly BBList<CacheEntry>  m_Free               = new BBList<CacheEntry>();

        /// <summary>
        /// Cleared and refilled from m_IsInFrustum on every active Update, so that the set can be
        /// sorted.
        /// </summary>
        private readonly BBList<LogicAdapter.EntityData>    m_PotentialVisibles = new BBList<LogicAdapter.EntityData>();
        private readonly LogicAdapter.OrderByPriorityComparator m_Comparator        = new LogicAdapter.OrderByPriorityComparator();

        /// <summary>
        /// Collects visible entities that got no entry in the first spawn pass; the second pass
        /// retries them and may take a free entry of a different NpcType.
        /// </summary>
        private readonly BBList<LogicAdapter.EntityData> m_leftOvers = new BBList<LogicAdapter.EntityData>();

        public DefaultCharacterManager()
        {
            m_WasVisible    = new BBList<LogicAdapter.EntityData>();
            m_IsVisible     = new BBList<LogicAdapter.EntityData>();
            m_WasInFrustum  = new BBHashSet<LogicAdapter.EntityData>();
            m_IsInFrustum   = new BBHashSet<LogicAdapter.EntityData>();
        }

        #region Settings

        /// <summary>
        /// These are static, so SetupCharacterStats changes them for every manager, including
        /// managers that already exist.
        /// </summary>
        private static int  ourMaxVisibles   = 10;
        private static int  ourMaxCached     = 15;

        private int MaxVisibles
        {
            get { return ourMaxVisibles; }
        }

        private int MaxCached
        {
            get { return ourMaxCached; }
        }

        /// <summary>
        /// Uses integer division after multiplying. Example: 15 gives 30 / 3 = 10 visibles and 15
        /// cached entries; 16 gives 32 / 3 = 10 visibles.
        /// </summary>
        public static void SetupCharacterStats(int aCacheMaximum)
        {
            ourMaxVisibles = aCacheMaximum * 2 / 3;
            ourMaxCached   = aCacheMaximum;
        }

        public static int CacheMaximum()
        {
            return ourMaxCached;
        }
        #endregion

        #region ICharacterManager implementation
        public GameObject CharacterPoolNode { get; private set; }

        /// <summary>
        /// The node must exist before the Activator starts, because that coroutine loops only while
        /// CharacterPoolNode is non-null. OnMissionUnloaded sets it to null, which ends the
        /// coroutine.
        /// </summary>
        public void OnMissionLoad()
        {
            CharacterPoolNode = new GameObject("CharacterPool");

            LogicAdapter.OnMissionLoad();

            Main.Instance.StartCoroutine(Activator());

            LogicMain.EntityManager.OnEntityUnregistered += OnEntityUnregistered;
        }

        /// <summary>
        /// Only attached entries are detached here. An entry still waiting for the Activator is
        /// moved straight to m_Free.
        /// </summary>
        private void OnEntityUnregistered(IEntity _entity)
        {
            // Matches by entity Id. An unregistered entity with no entry in m_Active is ignored.
            CacheEntry entry = m_Active.Find(entry2 => entry2.EntityData.Entity.Id == _entity.Id);

            // Detach hides the GameObject and disables its agent through LogicAdapter.OnSetActive
            // before it moves the entry to m_Free.
            if (entry != null && entry.Attached)
            {
                Detach(entry);
            }
            else if (entry != null)
            {
                m_Active.Remove(entry);
                m_Free.Add(entry);
            }
        }

        /// <summary>
        /// Each frame this attaches the first unattached entry in m_Active, which is in spawn
        /// order. Because of this, at most one GameObject is created or re-skinned per frame, and
        /// the other entries wait for later frames. One WaitForEndOfFrame object is reused across
        /// all iterations.
        /// </summary>
        private IEnumerator Activator()
        {
            var wait = new WaitForEndOfFrame();

            while (CharacterPoolNode != null)
            {
                for (int i = 0; i < m_Active.Count; i++)
                {
                    if (!m_Active[i].Attached)
                    {
                        m_Active[i].Attached = true;
                        break;
                    }
                }

                yield return wait;
            }
        }

        /// <summary>
        /// SwapLists runs even when LogicAdapter is inactive, so the "Was" collections always hold
        /// what the preceding Update produced. The method always returns true.
        /// </summary>
        public bool Update(float _dt)
        {
            Debug.Profiling.Start("DefaultCharacterManager::Update()");

            if (LogicAdapter.Active)
            {
                //  1. Figure out which NPCs are within the rendering frustum
                RefreshInFrustum();

                //  2. Make a simple copy
                m_PotentialVisibles.Clear();
                // m_IsInFrustum is a hash set, which holds each entity once because EntityData
                // equality goes by entity Id. The comparator breaks ties by Id, so the sorted
                // order does not depend on the set's enumeration order.
                m_PotentialVisibles.AddRange(m_IsInFrustum);

                //  3. Sort by priority (Lower sorts first)
                m_PotentialVisibles.Sort(m_Comparator);

                //  4. Spawn / Despawn
                SpawnDespawnEntities();
            }

            SwapLists();

            Debug.Profiling.Stop();
            return true;
        }

        /// <summary>
        /// Unsubscribing first stops unregistration callbacks from reaching the lists while they
        /// are cleared. Clear on each entry detaches it and destroys its humanoid. Destroying the
        /// pool node and setting it to null ends the Activator.
        /// </summary>
        public void OnMissionUnloaded()
        {
            LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;

            m_FadeOut.Clear();
            m_WasVisible.Clear();
            m_IsVisible.Clear();
            m_WasInFrustum.Clear();
            m_IsInFrustum.Clear();

            foreach (CacheEntry entry in m_Active)
            {
                entry.Clear();
            }
            m_Active.Clear();

            foreach (CacheEntry entry in m_Free)
            {
                entry.Clear();
            }
            m_Free.Clear();

            Object.Destroy(CharacterPoolNode);
            CharacterPoolNode = null;

            LogicAdapter.OnMissionUnload();
        }
        #endregion

        #region Impl

        /// <summary>
        /// Measures distance on the horizontal plane only. Example: an entity at (3, 10, 4) and a
        /// player at the origin give 9 + 16 = 25; the height of 10 is ignored.
        /// </summary>
        private float CalculateDistanceSq(LogicAdapter.EntityData _entity, Vector3 _position)
        {
            Vector3 delta = _entity.Position - _position;
            delta.y = 0;
            return delta.sqrMagnitude;
        }

        /// <summary>
        /// Each read of LogicAdapter.Characters builds a new EntityData whose Priority is
        /// float.MaxValue, so priorities are recomputed on every frame. Entities that cannot be
        /// pooled skip the distance and camera tests and get priority 0. Because every scale is
        /// positive, they sort ahead of all other entities, with ties broken by Id.
        /// </summary>
        private void RefreshInFrustum()
        {
            Debug.Profiling.Start("DefaultCharacterManager::RefreshInFrustum()");

            int count = LogicAdapter.Characters.Count;
            Vector3 playerPosition = LogicAdapter.PlayerPosition;

            for (int i = 0; i < count; ++i)
            {
                LogicAdapter.EntityData data = LogicAdapter.Characters[i];
                if (!data.Valid)
                {
                    continue;
                }

                if (!data.CanBePooled)
                {
                    data.Priority = 0f;
                    m_IsInFrustum.Add(data);
                    continue;
                }

                float distSq = CalculateDistanceSq(data, playerPosition);
                if (distSq >= (float)EDistances.Cutoff_Sq)
                {
                    continue;
                }

                // The facing test measures from the camera, while the cutoff above measures from
                // the player. A character must pass both tests, and the dot of its unit direction
                // with LastCameraForward must exceed 0.1, so characters beside or behind the
                // camera are dropped.
                Vector3 diff            = data.Position - AcierCameraController.Instance.LastCameraPosition;
                Vector3 normalizedDiff  = diff.normalized;

                bool isInfrontOfCamera = Vector3.Dot(normalizedDiff, AcierCameraController.Instance.LastCameraForward) > 0.1f;
                if (!isInfrontOfCamera)
                {
                    continue;
                }

                CalculatePriority(ref data, distSq);
                m_IsInFrustum.Add(data);
            }

            Debug.Profiling.Stop();
        }

        /// <summary>
        /// Compares Entity references rather than using EntityData equality, and scans the list
        /// linearly.
        /// </summary>
        private static bool Contains(BBList<LogicAdapter.EntityData> _list, LogicAdapter.EntityData _data)
        {
            for (int i = 0; i < _list.Count; ++i)
            {
                if (_list[i].Entity == _data.Entity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// m_IsVisible is empty on entry because SwapLists cleared it, so here it receives only the
        /// first MaxVisibles entries of the sorted list.
        /// </summary>
        private void SpawnDespawnEntities()
        {
            Debug.Profiling.Start("DefaultCharacterManager::SpawnDespawnEntities()");

            //  Always choose the necessary
            m_IsVisible.AddRange(m_PotentialVisibles.GetRange(0, Math.Min(m_PotentialVisibles.Count, MaxVisibles)));

            //  Fade all NPCs now out of sight
            int count = m_FadeOut.Count;
            // i advances only when the entry stays in the list. In both removal branches the entry
            // leaves m_FadeOut, directly or inside Detach, so count is decremented instead.
            for (int i = 0; i < count;)
            {
                Debug.Profiling.Start("Update Fadeout");

                CacheEntry ce = m_FadeOut[i];

                // Entities that were fading and are getting spotted again are set fading in. No more despawn for them
                if (Contains(m_IsVisible, ce.EntityData))
                {
                    ce.SetFade(true);
                    m_FadeOut.RemoveAt(i);
                    count--;
                }
                // Entities that have finished fading out are removed from the current world
                else if (ce.Fade == null || ce.Fade.FadeDone) // Object Fade destroys itself if callback is attached. This is a failsafe
                {
                    // Removing the entity from m_WasVisible keeps the next loop from handling this
                    // entry a second time.
                    m_WasVisible.Remove(ce.EntityData);
                    Detach(ce);
                    count--;
                }
                else
                {
                    i++;
                }

                Debug.Profiling.Stop();
            }

            // Handles each entity drawn last frame. If its entry was never attached and the entity
            // is no longer visible, the entry returns to m_Free without touching its GameObject.
            // An attached entry that dropped out fades out if its entity was in the frustum last
            // frame; otherwise it is detached at once.
            count = m_WasVisible.Count;
            for (int i = 0; i < count; ++i)
            {
                LogicAdapter.EntityData ed = m_WasVisible[i];

                var ce = m_Active.Find(entry => entry.EntityData == ed);
                if (ce != null && !ce.Attached && !Contains(m_IsVisible, ed))
                {
                    m_Active.Remove(ce);
                    m_Free.Add(ce);
                }
                if (ce == null || !ce.Attached)
                {
                    continue;   // This NPC is not managed by the pool. I.E. The player.
                }

                if (!Contains(m_IsVisible, ed))
                {
                    Debug.Profiling.Start("Despawn");

                    if (m_WasInFrustum.Contains(ed))
                    {
                        if (!m_FadeOut.Contains(ce))
                        {
                            ce.SetFade(false);
                            m_FadeOut.Add(ce);
                        }
                    }
                    else
                    {
                        Detach(ce);
                    }

                    Debug.Profiling.Stop();
                }
            }

            Engine.Helpers.ClearIfNotEmpty(m_leftOvers);

            // Assign / Spawn (initial)
            count = m_IsVisible.Count;
            // First pass, in priority order. An entity without an entry tries to reuse a free
            // entry of its own NpcType or to create a new one. An entity that already has an entry
            // keeps it and cancels any fade-out in progress.
            for (int i = 0; i < count; ++i)
            {
                LogicAdapter.EntityData ed = m_IsVisible[i];
                var ce = m_Active.Find(entry => entry.EntityData == ed);
                if (ce == null)
                {
                    Debug.Profiling.Start("Spawn");
                    if (!Spawn(ed, false))
                    {
                        m_leftOvers.Add(ed);
                    }
                    Debug.Profiling.Stop();
                }
                else
                {
                    // Happens when going aroundin / out of a NPC's range
                    m_FadeOut.Remove(ce);

                    Debug.Profiling.Start("Checking Fade In");

                    // Reset any fade out in progress
                    ce.Fade = null;

                    Debug.Profiling.Stop();
                }
            }

            // Spawn (any that didnt in the previous section
            if (m_leftOvers.Count > 0)
            {
                Debug.Profiling.Start("DefaultCharacterManager::SpawnDespawnEntities()-Spawn 2nd pass");
                for (int i = 0; i < m_leftOvers.Count; ++i)
                {
                    Spawn(m_leftOvers[i], true);
                }
                Debug.Profiling.Stop();
            }

            Debug.Profiling.Stop();
        }

        /// <summary>
        /// Assign binds the entity, and Attached = StartAttached leaves the entry for the
        /// Activator. Only then is the entry listed in m_Active.
        /// </summary>
        private void SetEntryActive(CacheEntry _entry, LogicAdapter.EntityData _data)
        {
            _entry.Assign(_data);
            _entry.Attached = StartAttached;

            m_Active    .Add(_entry);
        }

        /// <summary>
        /// Tries three sources in order: a free entry of the same NpcType, a new entry while the
        /// cache is below MaxCached, then (second pass only) any free entry. Example: MaxCached 15,
        /// 12 active and 3 free entries, none of them matching. The first pass returns false; the
        /// second pass takes m_Free[0]. With no free entries left, the entity is not drawn this
        /// frame.
        /// </summary>
        private bool Spawn(LogicAdapter.EntityData _ed, bool _clear)
        {
            NpcData.NpcType type = _ed.NpcType;

            CacheEntry ce = m_Free.Find(x => x.NpcType == _ed.NpcType);
            if (ce != null)
            {
                m_Free.Remove(ce);
                SetEntryActive(ce, _ed);
            }
            else if ((m_Active.Count + m_Free.Count) < MaxCached)
            {
                ce = new CacheEntry(_ed);
                SetEntryActive(ce, _ed);
            }
            else if (_clear && 0 < m_Free.Count)
            {
                ce = m_Free[0];
                m_Free.RemoveAt(0);
                SetEntryActive(ce, _ed);
            }

            return (ce != null);
        }

        /// <summary>
        /// The entry is removed from m_FadeOut first, which is why the fade-out loop in
        /// SpawnDespawnEntities decrements its count after Detach. The entry keeps its Instance in
        /// m_Free for reuse. Setting Attached to false unlinks the entity wrapper and detaches the
        /// animator sound.
        /// </summary>
        private void Detach(CacheEntry _entry)
        {
            m_FadeOut.Remove(_entry);

            _entry.Fade = null;

            LogicAdapter.OnSetActive(_entry.Instance, _entry.NavMeshAgent, false);

            m_Free  .Add(_entry);
            m_Active.Remove(_entry);

            _entry.Attached = false;
        }

        /// <summary>
        /// Exchanging the references reuses the same collections on every frame. Clearing the new
        /// "Is" pair gives RefreshInFrustum and SpawnDespawnEntities empty collections on the next
        /// Update.
        /// </summary>
        private void SwapLists()
        {
            BBHashSet<LogicAdapter.EntityData> temp = m_WasInFrustum;
            m_WasInFrustum                          = m_IsInFrustum;
            m_IsInFrustum                           = temp;

            BBList<LogicAdapter.EntityData> tmp     = m_WasVisible;
            m_WasVisible                            = m_IsVisible;
            m_IsVisible                             = tmp;

            m_IsInFrustum   .Clear();
            m_IsVisible     .Clear();
        }

        /// <summary>
        /// The priority starts as the horizontal distance. The dead offset is added before the
        /// scales, so the scales apply to it too. Example: a dead interaction character 5 units
        /// away scores (5 + 40) * 4 = 180, and a relevant enemy 30 units away scores 30 * 0.1 * 2 =
        /// 6. Types missing from the switch keep an unscaled priority. LogicMain.PlayerEntity is
        /// non-null here because Update runs this only while LogicAdapter.Active is true.
        /// </summary>
        private void CalculatePriority(ref LogicAdapter.EntityData _entity_data, float _distance_sq)
        {
            _entity_data.Priority = Mathf.Sqrt( _distance_sq );

            Character character = _entity_data.Entity.Cast<Character>();
            if (CharacterHelper.GetIsDead(character))
            {
                _entity_data.Priority += (float)EDistances.DeadOffset;
            }

            PlayerCharacter playerEntity = LogicMain.PlayerEntity;
            bool relevant = playerEntity.Vision.IsRelevant(_entity_data.Entity.Id);
            if (relevant)
            {
                _entity_data.Priority *= PrioScale_MissionNpc;
            }

            if (character.IsAttached)
            {
                _entity_data.Priority *= PrioScale_Attached;
            }
            
            switch (_entity_data.EntityType)
            {
                case EntityTypes.EType.EnemyCharacter:
                    _entity_data.Priority *= PrioScale_EnemyCharacter;
                    break;
                case EntityTypes.EType.InteractionCharacter:
                    _entity_data.Priority *= PrioScale_InteractionCharacter;
                    break;
                case EntityTypes.EType.AwareInteractionCharacter:
                    _entity_data.Priority *= PrioScale_AwareInteractionCharacter;
                    break;
                case EntityTypes.EType.CrowdCharacter:
                    _entity_data.Priority *= PrioScale_CrowdPenalty;
                    break;
            }
        }

        public ReadOnlyCollection<CacheEntry> ActiveCacheEntries
        {
            get { return m_Active.AsReadOnly(); }
        }

        /// <summary>
        /// Cache entry class
        /// </summary>
        public class CacheEntry
        {
            /// <summary>
            /// m_attached records the last value set through Attached. m_fadeCmp is created lazily
            /// by SetFade and stays null until the first fade.
            /// </summary>
            private bool       m_attached;
            private ObjectFade m_fadeCmp;

            /// <summary>
            /// The constructor builds no GameObject; Instance stays null until Attached is first
            /// set to true.
            /// </summary>
            internal CacheEntry(LogicAdapter.EntityData _ed)
            {
                EntityData  = _ed;
                NpcType     = _ed.NpcType;
            }

            public GameObject       Instance            { get; internal set; }

            public bool Attached
            {
                get
                {
                    return m_attached;
                }
                // Setting true creates the NPC when there is no Instance. Otherwise it reapplies
                // appearance for the entity now assigned, which has the same NpcType because
                // Assign clears the entry when the type changes. It then fades the NPC in and
                // activates it through UpdateWrapper. Setting false unlinks the wrapper and
                // disposes of the fade component.
                set
                {
                    if (value)
                    {
                        // Create
                        if (Instance == null)
                        {
                            Instance = SpawnHelper.CreateNpc(EntityData);
                            Renderers                = Instance.GetComponentsInChildren<Renderer>(true);
                            AnimationController      = Instance.GetComponent<AnimationController>();
                            NavMeshAgent             = Instance.GetComponent<NavMeshAgent>();

                            Rendering.Instance.OnRegisterShadows(Instance);
                        }
                        // Reset any humanoid modification
                        else
                        {
                            NpcData.INpcDefinition def = SolraDor.Utils.Singleton<NpcData>.Instance.GetDefinition(NpcType);
                            global::Database.HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<global::Database.HumanoidDef>(def.HumanoidGameID);
                            HumanoidFactory.Instance.AdjustAppearance(humanoidDef, EntityData.Entity.FindComponent<CharacterAppearance>(), Instance);
                        }
                        // This call must come before the fade settings below, because SetFade is
                        // what creates m_fadeCmp.
                        SetFade(true);

                        int currentTurn = LogicMain.CurrentTurn;
                        int birthTurn   = EntityData.Entity.EntityStats.Get_int(Stats.StatTypes.EStatType.Character_BirthTurn);

                        // Fade In
                        if ((currentTurn - birthTurn) < 10)
                        {
                            float duration = EntityData.Entity.EntityStats.Get_float(Stats.StatTypes.EStatType.Entity_FadeDuration);
                            if (duration > 0.0f)
                            {
                                var mode = (EFadeMode)EntityData.Entity.EntityStats.Get_int(Stats.StatTypes.EStatType.Entity_FadeMode);

                                m_fadeCmp.FadeMode      = mode;
                                m_fadeCmp.FadeDuration  = duration;
                                m_fadeCmp.Reset(true, true);
                            }
                        }
                        else
                        {
                            m_fadeCmp.FadeMode      = EFadeMode.FadeColorToShader;
                            m_fadeCmp.FadeDuration  = 0.4f;
                            m_fadeCmp.Reset(true, true);
                        }

                        // Update properties
                        UpdateWrapper();
                    }
                    else if (Instance)
                    {
                        // Unlinks the entity so an idle GameObject in m_Free no longer refers to
                        // the entity it last showed.
                        Instance.GetComponent<EntityWrapperComponent>().Entity = null;

                        Fade = null;
                    }

                    // The sound component is attached or detached only on a real change, so
                    // setting the same value twice does not call Attach twice.
                    if (m_attached != value)
                    {
                        AnimatorSoundStart m_animatorSoundStart = Instance.GetComponent<AnimatorSoundStart>();
                        if (value)
                        {
                            m_animatorSoundStart.Attach();
                        }
                        else
                        {
                            m_animatorSoundStart.Detach();
                        }
                    }
                    
                    m_attached = value;
                }
            }

            public AnimationController     AnimationController { get; internal set; }
            public Renderer[]              Renderers           { get; internal set; }
            public NavMeshAgent            NavMeshAgent        { get; internal set; }
            public LogicAdapter.EntityData EntityData          { get; internal set; }
            public NpcData.NpcType         NpcType             { get; private set; }

            /// <summary>
            /// The ObjectFade component is added only if the GameObject does not already have one,
            /// and it gets the destroy-on-finish callback when m_fadeCmp is first set.
            /// </summary>
            public void SetFade(bool _fadeIn)
            {
                if (m_fadeCmp == null)
                {
                    m_fadeCmp = Instance.AddComponentIfNotExist<ObjectFade>();
                    m_fadeCmp.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
                }

                if (_fadeIn)
                {
                    m_fadeCmp.FadeIn();
                }
                else
                {
                    m_fadeCmp.FadeOut();
                }
            }

            // Destroy without notice
            public ObjectFade Fade
            {
                get
                {
                    return m_fadeCmp;
                }
                // Any assignment, whatever the value, schedules the current ObjectFade for
                // destruction: at once when its fade is done, otherwise after FadeDuration
                // seconds.
                set
                {
                    if (m_fadeCmp != null)
                    {
                        Object.Destroy(m_fadeCmp, m_fadeCmp.FadeDone ? 0 : m_fadeCmp.FadeDuration);
                    }
                }
            }

            /// <summary>
            /// Attached is set to false first, so the wrapper and the sound are detached while
            /// Instance still exists. Only then is the humanoid destroyed and every reference
            /// dropped, so the next attach builds a new NPC.
            /// </summary>
            internal void Clear()
            {
                Attached = false;
                if (Instance != null)
                {
                    Rendering.Instance.OnUnregisterShadows(Instance);

                    HumanoidFactory.Instance.DestroyHumanoid(Instance);
                }
                AnimationController      = null;
                Instance                 = null;
                NavMeshAgent             = null;
                Renderers                = null;
                Fade                     = null;
            }

            // Private

            private void UpdateWrapper()
            {
                //  1. Setup GameObject
                GameObject go = Instance;
                    // Activates the GameObject, then re-enables its agent, renderers, shadows and
                    // weapon, and finally points the wrapper at the current entity.
                    go.SetActive            (true);

                    LogicAdapter.OnSetActive (go, NavMeshAgent, true);

                //  2. Update EntityWrapper
                EntityWrapperComponent wrapper = go.GetComponent<EntityWrapperComponent>();
                wrapper.Entity = EntityData.Entity;
            }

            /// <summary>
            /// A different NpcType means the existing GameObject does not fit. Clear destroys it,
            /// and Attached creates a new one later. With the same type, the instance is kept and
            /// only its appearance is adjusted when the entry is attached.
            /// </summary>
            internal void Assign(LogicAdapter.EntityData _ed)
            {
                if (_ed.NpcType != NpcType)
                {
                    Clear();
                }

                EntityData  = _ed;
                NpcType     = _ed.NpcType;
            }
        }
        #endregion
    }
}
