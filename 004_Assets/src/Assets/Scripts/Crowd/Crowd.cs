using UnityEngine;
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.CharacterPooling;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Utilities;
using Database;
using Humanoids;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using SharedBaseLib.Core;
using SharedBaseLib.System;

namespace Assets.Scripts.Crowd
{
    /// <summary>
    /// Core class for managing agents
    /// </summary>
    public class Crowd : MonoBehaviour
    {
        #region Settings
        
        /// <summary>
        /// How many agents per square meter
        /// </summary>
        public int CrowdDensity = 250;
        
        /// <summary>
        /// Maximum number of agents, to keep performance down
        /// </summary>
        public int MaxCrowdEntities = 50;
        
        /// <summary>
        /// How many agents will be spawned (can be customized by the quality setting)
        /// </summary>
        public int DesiredSpawnCount = 10;

        /// <summary>
        /// If this flag is set, all agents will be disabled if they are no longer needed (normally this should be off)
        /// </summary>
        public bool DisableUnusedCrowd = true;

        /// <summary>
        /// If this flag is set agents will not be placed in the line of sight of the player
        /// </summary>
        public bool DoNotSpawnInLOS = true;
        
        /// <summary>
        /// How far away is a point of interest still relevant for agent placement
        /// </summary>
        public static double NodeRelevanceMaxDistance = 50d;

        /// <summary>
        /// How much less relevant is a point of interest if it is not currently in the outside frustum boundary
        /// </summary>
        public static double NodeRelevanceFrustumFactor = .5d;
        
        /// <summary>
        /// How much less relevant is a point of interest if the player has a line of sight to it
        /// </summary>
        public static double NodeRelevanceLOSFactor = .1f;

        /// <summary>
        /// Minimum relevance for considering a point of interest
        /// </summary>
        public static double NodeRelevanceCutoff = .1f;
        
        /// <summary>
        /// Minimum relevance difference for repositioning and enabling agents
        /// </summary>
        public static double BehaviorRelevanceCutoff = .2f;

        /// <summary>
        /// Height of the point of interest bounding box and LOS calculation
        /// </summary>
        public static float NodeRaycastHeight = 1.5f;
        
        /// <summary>
        /// Avoid the position of the player
        /// </summary>
        public static float AvoidCombatRadius = 40f;
        
        /// <summary>
        /// Flee from the position of the player
        /// </summary>
        public static float FleeCombatRadius = 20f;
        
        /// <summary>
        /// Avoid distance from the player when being chased
        /// </summary>
        public static float AvoidChaseRadius = 10f;
        
        /// <summary>
        /// Avoid distance from the player when performing an air assassination
        /// </summary>
        public static float AvoidAssassinationRadius = 20f;
        
        /// <summary>
        /// Flee distance from the player when performing an air assassination
        /// </summary>
        public static float FleeAssassinationRadius = 10f;

        /// <summary>
        /// How much does a point of interest regain dynamic weight
        /// </summary>
        public static float DynamicWeightDamping = .5f;
        
        /// <summary>
        /// How much does the dynamic weight transfer to and from neighbors
        /// </summary>
        public static float DynamicWeightBleed = .4f;
        
        /// <summary>
        /// What is the update period of the LOS, distance and art layer
        /// </summary>
        public static float DynamicWeightUpdatePeriod = 1f;

        /// <summary>
        /// What is the update period of calculating point of interest relevance
        /// </summary>
        public static float RelevantNodeUpdatePeriod = .25f;
        
        /// <summary>
        /// What is the update period of calculating station availability
        /// </summary>
        public static float CrowdStationUpdatePeriod = .5f;
        
        /// <summary>
        /// Which weight threshold must a point of interest pass before stations are enabled
        /// </summary>
        public static float CrowdStationWeightCutoff = .9f;
        
        /// <summary>
        /// How much to damp the estimated population, removing single frame spawn/despawn errors
        /// </summary>
        public static float EstimatedPopulationDamping = 2f;

        /// <summary>
        /// Instant quality setting
        /// </summary>
        public static float CrowdQuality
        {
            get { return m_crowdQuality; }
            set
            {
                // The value is stored even without an instance and applied when Instance creates
                // one.
                m_crowdQuality = value;
                if (m_instance != null)
                {
                    m_instance.SetQuality(value);
                }
            }
        }

        #endregion

        #region Public Members

        public CrowdStatistics Statistics { get { return m_statistics; } }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static Crowd Instance
        {
            get
            {
                if (m_instance == null)
                {
                    var crowdGraph = CrowdGraph.Instance;
                    m_instance = crowdGraph.gameObject.GetComponent<Crowd>();
                    // Only a newly added component is initialized and given the current quality
                    // here.
                    if (m_instance == null)
                    {
                        m_instance = crowdGraph.gameObject.AddComponent<Crowd>();
                        m_instance.InitCrowdNodes();
                        m_instance.SetQuality(CrowdQuality);
                    }
                }

                return m_instance;
            }
        }
        
        /// <summary>
        /// How far is the most station from its node
        /// </summary>
        public float MaxStationRadius;
        
        #endregion
        
        #region Scene Cache
        
        /// <summary>
        /// List of nodes and their dynamic data
        /// </summary>
        public BBList<CrowdNodeData> CrowdNodes = new BBList<CrowdNodeData>();
        
        /// <summary>
        /// List of stations and their dynamic data
        /// </summary>
        public BBList<CrowdStationData> CrowdStations = new BBList<CrowdStationData>();
        
        /// <summary>
        /// List of hotspots
        /// </summary>
        public BBList<CrowdHotspot> CrowdHotspots = new BBList<CrowdHotspot>();
        
        /// <summary>
        /// List of hotspot data
        /// </summary>
        public BBList<CrowdHotspotData> CrowdHotspotDatas = new BBList<CrowdHotspotData>();
        
        /// <summary>
        /// List of agents
        /// </summary>
        public BBList<CrowdBehavior> CrowdBehaviors = new BBList<CrowdBehavior>();
        
        /// <summary>
        /// List of point of interest relevance for placing agents
        /// </summary>
        public BBSimpleList<CrowdNodeRelevance> RelevantNodes = new BBSimpleList<CrowdNodeRelevance>(0);
        
        /// <summary>
        /// The origin of graph
        /// </summary>
        public List<CrowdGraph.CrowdNode> RefCrowdNodes = new List<CrowdGraph.CrowdNode>();
        
        /// <summary>
        /// List of game entities to avoid
        /// </summary>
        public List<GameEntity> AvoidanceAgents = new List<GameEntity>();
        #endregion

        #region Query Structures

        /// <summary>
        /// Fast octree query for retrieving points of interests
        /// </summary>
        public Octree<CrowdNodeData> CrowdNodeIndex;
        
        /// <summary>
        /// Fast octree query for retrieving stations
        /// </summary>
        public Octree<CrowdStationData> CrowdStationIndex;
        #endregion

        #region Internal Structures

        /// <summary>
        /// Last node that has been updated
        /// </summary>
        private int m_lastDynamicWeightUpdateIndex = -1;
        
        /// <summary>
        /// Last node updated for relevance
        /// </summary>
        private int m_lastRelevantNodeUpdateIndex = -1;

        /// <summary>
        /// Last station that was enabled in an update cycle
        /// </summary>
        private int m_lastCrowdStationUpdateIndex = -1;
        
        /// <summary>
        /// List of relevant nodes being built
        /// </summary>
        private BBSimpleList<CrowdNodeRelevance> m_newRelevantNodes = new BBSimpleList<CrowdNodeRelevance>(0);

        /// <summary>
        /// List of agents that are not in a needed position and can be repositioned
        /// </summary>
        private List<CrowdBehavior> m_availableCrowd = new List<CrowdBehavior>();

        /// <summary>
        /// Crowd statistics for the UI rig
        /// </summary>
        CrowdStatistics m_statistics = new CrowdStatistics();

        public class CrowdStatistics
        {
            public event Action<CrowdStatistics> Changed;

            /// <summary>
            /// How many agents are panicking in the active nodes
            /// </summary>
            public int UnitsPanicking
            {
                get { return m_unitsPanicking; }
                set
                {
                    if (m_unitsPanicking == value)
                        return;

                    m_unitsPanicking = value;
                    OnChanged();
                }
            }
            
            /// <summary>
            /// How many agents are panicking in the active nodes having height differences greater than 3m
            /// </summary>
            public int UnitsPanickingHeightDiff
            {
                get { return m_unitsPanickingHeightDiff; }
                set
                {
                    if (m_unitsPanickingHeightDiff == value)
                        return;

                    m_unitsPanickingHeightDiff = value;
                    OnChanged();
                }
            }

            /// <summary>
            /// How many agents have been smoke bombed
            /// </summary>
            public int SmokeBombed
            {
                get { return m_smokeBombed; }
                set
                {
                    if (m_smokeBombed == value)
                        return;

                    m_smokeBombed = value;
                    OnChanged();
                }
            }
            
            private int m_unitsPanicking;
            private int m_unitsPanickingHeightDiff;
            private int m_smokeBombed;
            /// <summary>
            /// Accumulators collect one weight cycle and are published and reset in
            /// UpdateCrowdGraphWeights.
            /// </summary>
            public float SmokeBombedAccumulator = 0f;
            public float UnitsPanickingHeightDiffAccumulator = 0f;
            public float UnitsPanickingAccumulator = 0f;

            void OnChanged()
            {
                var handler = Changed;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        public class CrowdNodeData
        {
            /// <summary>
            /// Node id
            /// </summary>
            public int NodeId;

            /// <summary>
            /// The node reference
            /// </summary>
            public CrowdGraph.CrowdNode Node;
            
            /// <summary>
            /// If any point inside the node bounds is within a restricted area
            /// </summary>
            public bool IsInRestrictedArea;
            
            /// <summary>
            /// If any point inside the node bounds is within a combat area
            /// </summary>
            public bool IsInCombat;

            /// <summary>
            /// If hostile behind flee
            /// </summary>
            public bool Flee;
            
            /// <summary>
            /// How many agents are tracked for this node
            /// </summary>
            public BBList<CrowdBehavior> Behaviors = new BBList<CrowdBehavior>();

            /// <summary>
            /// Damped estimated population (unit count)
            /// </summary>
            public float EstimatedPopulation = 0f;
            
            /// <summary>
            /// Current hotspot if any
            /// </summary>
            public CrowdHotspotData Hotspot;

            public bool IsOnNavMesh = true;
        }

        /// <summary>
        /// Station data
        /// </summary>
        public class CrowdStationData
        {
            /// <summary>
            /// Station id
            /// </summary>
            public int StationId;
            
            /// <summary>
            /// Station MonoBehaviour
            /// </summary>
            public CrowdStation Station;
            
            /// <summary>
            /// Node in which the station is in
            /// </summary>
            public CrowdNodeData NodeData;
            
            /// <summary>
            /// How many agents are using this station (is longer used, Station has more efficient structure for this query)
            /// </summary>
            public BBList<CrowdBehavior> CrowdOnStation = new BBList<CrowdBehavior>();

            /// <summary>
            /// Use a behavior on this station (agent queue functionality is currently not used in the final game, agents stock up on stations and eventually disappear randomly)
            /// </summary>
            public void Add(CrowdBehavior _behavior)
            {
                // The station's count is kept equal to this list's length.
                CrowdOnStation.Add(_behavior);
                Station.CurrentCrowdOnStation = CrowdOnStation.Count;
            }

            /// <summary>
            /// Leave the station that is being used
            /// </summary>
            public void Remove(CrowdBehavior _behavior)
            {
                // SwapRemove does not keep list order.
                CrowdHelper.SwapRemove(CrowdOnStation, _behavior);
                Station.CurrentCrowdOnStation = CrowdOnStation.Count;
            }
        }

        /// <summary>
        /// This is a struct, so entries are changed by writing a new value back into the list.
        /// Weight is set only in PlaceCrowd.
        /// </summary>
        public struct CrowdNodeRelevance
        {
            /// <summary>
            /// Determines how relevant this node is for agent placement, this is the minimal relevance
            /// </summary>
            public double Relevance;

            /// <summary>
            /// Node reference
            /// </summary>
            public CrowdNodeData NodeData;

            /// <summary>
            /// Alotted agent weight
            /// </summary>
            public double Weight;
        }
        #endregion

        #region Update Cycle
        
        /// <summary>
        /// Should be called whenever the graph on scene re-baked or when the node count has changed
        /// </summary>
        public void Initialize()
        {
            // The static caches must exist before RebuildStationIndex calls GetClosestNode, which
            // fills NodeQueryList.
            CrowdStaticCache.FlowWeights = new BBSimpleList<double>(0);
            CrowdStaticCache.Stations = new BBList<CrowdStationData>();
            CrowdStaticCache.NodeQueryList = new BBList<CrowdNodeData>();
            CrowdStaticCache.NodeQuerySet = new HashSet<CrowdNodeData>();
            // RefCrowdNodes is taken before RebuildNodeIndex copies it. The node octree must exist
            // before stations are matched to their closest node.
            InitCrowdNodes();
            RebuildNodeIndex();
            RebuildStationIndex();
            RegisterHotspots();
            DisableCrowd();
            if (MissionManager.Instance.AreaManager != null)
            {
                MissionManager.Instance.AreaManager.OnDirtyFlagSet += UpdateRestrictedAreas;
            }
            MissionManager.Instance.OnMissionStateChanged += OnMissionChanged;
            UpdateRestrictedAreas();
            // Hotspots from the previous graph would otherwise keep weighting the new nodes.
            CrowdHotspotDatas.Clear();
        }

        /// <summary>
        /// Updates which nodes are in restricted areas
        /// </summary>
        void UpdateRestrictedAreas()
        {
            var areaManager = MissionManager.Instance.AreaManager;
            if (areaManager == null)
                return;
            
            
            for (var i = 0; i < CrowdNodes.Count; i++)
            {
                var nodeData = CrowdNodes[i];
                // Only the node centre is tested against the no-go and security zones.
                var nodePosition = nodeData.Node.CenterPosition;
                nodeData.IsInRestrictedArea = areaManager.IsInArea(nodePosition, EMissionAreaType.No_Go_Zone, false)
                                              || areaManager.IsInArea(nodePosition, EMissionAreaType.Security_Zone, false);
            }
        }

        /// <summary>
        /// Called when mission changes its state
        /// </summary>
        /// <param name="_state"></param>
        void OnMissionChanged(global::Mission.EMissionState _state)
        {
            //if the mission switched to in-progress, disable the crowd
            if (_state == global::Mission.EMissionState.InProgress)
            {
                DisableCrowd();
            }
        }
        
        /// <summary>
        /// Calculate the quality settings that impact performance
        /// </summary>
        /// <param name="crowdQuality"></param>
        public void SetQuality(float crowdQuality)
        {
            // Interpolates from 3 up to MaxCrowdEntities on a 1.75 power curve; quality 0 gives 0.
            // Example: quality 0.5 gives 0.5^1.75 ≈ 0.297, and with a max of 50, 3 + 47 × 0.297 =
            // 16.97 floors to 16.
            DesiredSpawnCount = Mathf.Min(MaxCrowdEntities, Mathf.FloorToInt(QualityRange(crowdQuality, 1.75f, crowdQuality > 0f ? 3 : 0, MaxCrowdEntities)));
            // Inverted so higher quality gives shorter update periods. With 30 steps the curve
            // snaps to thirtieths. Example: quality 1 gives the minimum periods, such as 0.0333 s
            // for the agent update.
            var perfSetting = 1f - crowdQuality;
            CrowdSettings.UpdatePeriod = QualityRange(perfSetting, 1.5f, .033333335f, .2f, 30);
            CrowdSettings.CorrectPositionPeriod = QualityRange(perfSetting, 1f, .033333335f, .06666667f, 30);
            DynamicWeightUpdatePeriod = QualityRange(perfSetting, 1f, .06666667f, 1f, 30);
            RelevantNodeUpdatePeriod = QualityRange(perfSetting, 1f, .033333335f, .5f, 30);
            CrowdStationUpdatePeriod = QualityRange(perfSetting, 1f, .06666667f, 1f, 30);
        }

        /// <summary>
        /// Quality setting helper
        /// </summary>
        float QualityRange(float quality, float pow, float minValue, float maxValue, int steps = 0)
        {
            // Quality is clamped to 0..1 and shaped by the power curve before interpolating. When
            // steps is positive, t is rounded to multiples of 1 / steps.
            var t = Mathf.Pow(Mathf.Clamp01(quality), pow);
            if (steps <= 0)
            {
                return Mathf.Lerp(minValue, maxValue, t);
            }

            return Mathf.Lerp(minValue, maxValue, Mathf.Round(t * steps) / steps);
        }

        /// <summary>
        /// Moves the node relative stations to world space
        /// </summary>
        public void Start()
        {
            //move node relative stations to world, expect user data positions
            var offset = transform.position;
            // Moving the root to the origin also moves its children. Adding the old offset back to
            // the station parent keeps the stations at their world positions.
            transform.position = Vector3.zero;
            var stationParent = gameObject.FindChildByName("CrowdStations");
            if (stationParent != null)
            {
                stationParent.transform.position += offset;
            }
        }

        /// <summary>
        /// Main update cycle
        /// </summary>
        private void Update()
        {
            if (!LogicMain.IsRunning)
            {
                return;
            }

            if (AcierCameraController.Instance != null)
            {
                LastCameraFrustum = AcierCameraController.Instance.LastCameraFrustum;
                LastCameraPosition = AcierCameraController.Instance.LastCameraPosition;
            }
            else
            {
                var mainCam = Camera.main;
                if (mainCam != null)
                {
                    LastCameraPosition = mainCam.transform.position;
                    LastCameraFrustum = GeometryUtility.CalculateFrustumPlanes(mainCam);
                }
            }

            // This is a reference comparison: re-initializes when the graph swaps in a different
            // node list, not when the same list is edited in place.
            if (RefCrowdNodes != CrowdGraph.Instance.CrowdNodes)
            {
                Initialize();
            }
            
            // Skip tick when no nodes are present
            if (CrowdNodes.Count == 0 ||
                CrowdBehaviors.Count == 0)
            {
                return;
            }

            // Update relevant agents
            UpdatePlayerStatus();
            ProcessHotspots();
            UpdateCrowdGraphWeights();
            EnableCrowdStations();
            ListRelevantNodes();
            PlaceCrowd();
            if (CrowdAvoidance.EnableCrowdAvoidance)
            {
                UpdateAvoidanceAgents(); 
            }
        }

        /// <summary>
        /// Update cached avoidance agents
        /// </summary>
        private void UpdateAvoidanceAgents()
        {
            // Cleared first so a missing character manager leaves an empty list, not last frame's
            // entries.
            AvoidanceAgents.Clear();
            var cm = MissionManager.Instance != null ? MissionManager.Instance.CharacterManager as DefaultCharacterManager : null;
            if (cm == null)
                return;
            
            var activeCacheEntries = cm.ActiveCacheEntries;
            for (var i = 0; i < activeCacheEntries.Count; i++)
            {
                if (activeCacheEntries[i].AnimationController == null)
                    continue;
                var c = activeCacheEntries[i].AnimationController.Character;
                if (c == null)
                    continue;
                // Only attached, active characters with an enabled NavMeshAgent are avoided.
                if (c.IsAttached && c.IsActive && c.UnityComponentCache.NavMeshAgent.enabled)
                {
                    AvoidanceAgents.Add(c);
                }
            }
        }

        /// <summary>
        /// Update cached player status flags
        /// </summary>
        private void UpdatePlayerStatus()
        {
            if (LogicMain.PlayerEntity != null)
            {
                var playerRoaming = PlayerHelper.PlayerProfile.CurrentStateType >= Assets.Scripts.Mission.Logic.StateMachines.EStateType.PlayerProfile_High;
                // Hiding or disguise always makes the player unnoticeable. Roaming counts only
                // at high profile or in a chase.
                IsPlayerNoticeable = !PlayerHelper.IsHiding 
                                     && !PlayerHelper.IsInDisguise 
                                     && (PlayerHelper.IsInCombat 
                                         || PlayerHelper.IsInParcour 
                                         || PlayerHelper.IsBeingChased 
                                         || PlayerHelper.IsExposed
                                         || (PlayerHelper.IsRoaming && playerRoaming));
            }
            else
            {
                IsPlayerNoticeable = false;
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Calculates which nodes are considered by the spawner
        /// </summary>
        void ListRelevantNodes()
        {
            // Clamping to one frame time caps the work at one full pass per frame. The epsilon
            // check guards the division when both values are zero.
            var updatePeriod = Mathf.Max(RelevantNodeUpdatePeriod, LogicMain.FrameTime);
            if (updatePeriod < float.Epsilon)
                return;
            
            // Visits ceil(node count / period * frame time) nodes per frame, capped at the nodes
            // left in this pass so the index never runs past the end. Example: 200 nodes, period
            // 0.25 s, frame 0.0333 s gives ceil(26.7) = 27 nodes, so a full pass takes about 8
            // frames.
            var maxIterations = Mathf.Min((int) Math.Ceiling(CrowdNodes.Count / updatePeriod * LogicMain.FrameTime), CrowdNodes.Count - m_lastRelevantNodeUpdateIndex - 1);
            
            //try revive relevant node data structure for garbage reduction
            var newRelevantNodes = m_newRelevantNodes;
            while (maxIterations > 0)
            {
                m_lastRelevantNodeUpdateIndex = m_lastRelevantNodeUpdateIndex + 1;
                maxIterations--;
                var nodeData = CrowdNodes[m_lastRelevantNodeUpdateIndex];
                var node = nodeData.Node;
                var nodePos = node.CenterPosition + Vector3.up * NodeRaycastHeight;
                var camPos = LastCameraPosition;
                var vecCamToNode = nodePos - camPos;
                // Distance is taken to the node edge and clamped at 0, so a camera inside the node
                // gives full relevance.
                var distToNode = Math.Max(0f, vecCamToNode.magnitude - node.Radius);
                // Bounds takes a full size, so this box is Radius wide on each axis, half the node
                // diameter.
                var nodeBounds = new Bounds(nodePos, Vector3.one * node.Radius);
                var nodeInFrustum = GeometryUtility.TestPlanesAABB(LastCameraFrustum, nodeBounds);
                // The raycast runs only for nodes in the frustum. A hit on static colliders counts
                // as occluded.
                var inLOS = nodeInFrustum && !Physics.Raycast(camPos, vecCamToNode.normalized, vecCamToNode.magnitude, (int)Layers.StaticCollidersLayersMaskPreset);
                // Relevance falls linearly from 1 at the node edge to 0 at
                // NodeRelevanceMaxDistance. Example: 30 m gives 0.4, which drops to 0.2 outside
                // the frustum and to 0.04 in line of sight. With the default factors, a node in
                // line of sight scores at most 0.1, which never passes the 0.1 cutoff.
                var relevance = Math.Max(0d, 1f - distToNode / NodeRelevanceMaxDistance);
                if (!nodeInFrustum)
                {
                    relevance *= NodeRelevanceFrustumFactor;
                }

                if (inLOS)
                {
                    relevance *= NodeRelevanceLOSFactor;
                }

                if (nodeData.IsInRestrictedArea
                    || nodeData.IsInCombat
                    || !nodeData.IsOnNavMesh)
                {
                    relevance = 0f;
                }
 
                if (relevance > NodeRelevanceCutoff)
                {
                    newRelevantNodes.Add(new CrowdNodeRelevance {Relevance = relevance, NodeData = nodeData});
                }
            }

            //relevant node update done, flip and restart
            if (m_lastRelevantNodeUpdateIndex >= CrowdNodes.Count - 1)
            {
                var tempList = RelevantNodes;
                RelevantNodes = m_newRelevantNodes;
                m_newRelevantNodes = tempList;
                m_newRelevantNodes.Clear();
                m_lastRelevantNodeUpdateIndex = -1;
            }
        }

        /// <summary>
        /// Update Crowd graph weights based on LOS, combat radius
        /// </summary>
        void UpdateCrowdGraphWeights()
        {
            var updatePeriod = Mathf.Max(DynamicWeightUpdatePeriod, LogicMain.FrameTime);
            if (updatePeriod < float.Epsilon)
                return;
            var playerCombat = LogicMain.PlayerEntity != null && PlayerHelper.IsInCombat;
            var playerChased = LogicMain.PlayerEntity != null && PlayerHelper.IsBeingChased;
            var playerAssassinating = LogicMain.PlayerEntity != null && (PlayerHelper.IsPerformingAirAssassination 
                                                                         || PlayerHelper.IsPerformingLeapAssassination 
                                                                         || PlayerHelper.IsPerformingStrikingAssassination);
            var playerPosition = LogicMain.PlayerEntity != null ? LogicMain.PlayerEntity.Position : Vector3.zero;
            // Fraction of the way the stored weight moves toward its target on each visit.
            // Example: period 1 s and damping 0.5 give 1 / 1.5 = 0.67.
            var dampStep = updatePeriod / (updatePeriod + DynamicWeightDamping);
            // Capped at the node count so no node is visited twice in a frame. The modulo on the
            // next line is safe because Update returns early when there are no nodes.
            var maxIterations = Mathf.Min((int) Math.Ceiling(CrowdNodes.Count / updatePeriod * LogicMain.FrameTime), CrowdNodes.Count);
            while (maxIterations > 0)
            {
                var hasHostiles = false;
                m_lastDynamicWeightUpdateIndex = (m_lastDynamicWeightUpdateIndex + 1) % CrowdNodes.Count;
                maxIterations--;
                var nodeData = CrowdNodes[m_lastDynamicWeightUpdateIndex];
                var nodePosition = nodeData.Node.CenterPosition;
                var distToPlayer = (nodePosition - playerPosition).magnitude;
                var heightDiff = Math.Abs(nodePosition.y - playerPosition.y);
                var dynamicWeight = 1f;
                nodeData.Flee = false;
                nodeData.IsInCombat = false;
                if (nodeData.IsInRestrictedArea)
                {
                    dynamicWeight = 0f;
                }
                
                if (playerCombat)
                {
                    // Squared falloff: 1 at or beyond the radius, 0 at the player. Example: 20 m
                    // with a 40 m radius gives 0.25. The combat, chase and assassination factors
                    // multiply together.
                    var avoidFactor = Mathf.Pow(Mathf.Clamp01(distToPlayer / AvoidCombatRadius), 2);
                    dynamicWeight *= avoidFactor;
                    // IsInCombat is cleared above and only set while the player is in combat.
                    // ListRelevantNodes reads it to zero a node's relevance.
                    nodeData.IsInCombat = distToPlayer < FleeCombatRadius;
                    nodeData.Flee |= nodeData.IsInCombat;
                    if (nodeData.IsInCombat)
                        hasHostiles = true;
                }

                if (playerChased)
                {
                    var avoidFactor = Mathf.Pow(Mathf.Clamp01(distToPlayer / AvoidChaseRadius), 2);
                    dynamicWeight *= avoidFactor;
                }
                
                if (playerAssassinating)
                {
                    var avoidFactor = Mathf.Pow(Mathf.Clamp01(distToPlayer / AvoidAssassinationRadius), 2);
                    dynamicWeight *= avoidFactor;
                    nodeData.Flee |= distToPlayer < FleeAssassinationRadius;
                    if (nodeData.Flee)
                        hasHostiles = true;
                }
                
                // Isolated nodes are zeroed before hotspots are applied, so a nearby hotspot can
                // still raise them.
                if (nodeData.Node.Neighbors.Count == 0)
                {
                    dynamicWeight = 0f;
                }

                CrowdHotspotData hotspot = null;
                var hsDist = float.MaxValue;
                for (var i = 0; i < CrowdHotspotDatas.Count; i++)
                {
                    var hotspotData = CrowdHotspotDatas[i];
                    var distToHotspot = (nodePosition - hotspotData.Position).magnitude;
                    if (distToHotspot < hotspotData.Radius)
                    {
                        // Blend factor is 1 at the hotspot centre and 0 at its edge. Example: at
                        // half the radius it is 0.75. Overlapping hotspots are applied in list
                        // order, and only the nearest is stored on the node.
                        var factor = 1f - Mathf.Pow(Mathf.Clamp01(distToHotspot / hotspotData.Radius), 2);
                        dynamicWeight = Mathf.Lerp(dynamicWeight, hotspotData.DynamicWeight, factor);
                        if (distToHotspot < hsDist)
                        {
                            hotspot = hotspotData;
                            hsDist = distToHotspot;
                        }
                    }
                }

                nodeData.Hotspot = hotspot;
                if (nodeData.Hotspot != null)
                {
                    nodeData.Flee |= nodeData.Hotspot.Flee;
                }

                // Neighbour indices address CrowdNodes directly, which holds nodes in graph order.
                // Neighbours already visited in this cycle contribute their updated weight, so the
                // result depends on visiting order.
                var surroundingMaxWeight = 0f;
                for (var i = 0; i < nodeData.Node.Neighbors.Count; i++)
                {
                    var neighborIndex = nodeData.Node.Neighbors[i];
                    surroundingMaxWeight = Mathf.Max(CrowdNodes[neighborIndex].Node.DynamicWeight, surroundingMaxWeight);
                }
                
                //fade to new or back to old weight
                dynamicWeight = Mathf.Lerp(dynamicWeight, surroundingMaxWeight, DynamicWeightBleed); 
                nodeData.Node.DynamicWeight = Mathf.Lerp(nodeData.Node.DynamicWeight, dynamicWeight, dampStep);

                //damp the estimated population, to flicker normal spawn/despawn errors
                nodeData.EstimatedPopulation = Damping.Damp(nodeData.EstimatedPopulation, nodeData.Behaviors.Count, EstimatedPopulationDamping, 1f, updatePeriod);
                //count smoke bombed units
                if (nodeData.Hotspot != null && (nodeData.Hotspot.TriggerReactionType == Assets.Scripts.Animation.ReactionType.SmokeBombReaction))
                {
                    Statistics.SmokeBombedAccumulator += nodeData.EstimatedPopulation;
                }
                
                //count units that panic if hostiles were in range. this includes height difference != 0 for easier gauging of the issue
                if (hasHostiles)
                {
                    //height difference above or below == 3m, (pedestrians have estimated height of 1.75m)
                    if (heightDiff > 3)
                    {
                        Statistics.UnitsPanickingHeightDiffAccumulator += nodeData.EstimatedPopulation;
                    }
                    else
                    {
                        Statistics.UnitsPanickingAccumulator += nodeData.EstimatedPopulation;
                    }
                }
                
                //flip crowd statistics variables if a cycle has completed
                if (m_lastDynamicWeightUpdateIndex == 0)
                {
                    Statistics.SmokeBombed = Mathf.RoundToInt(Statistics.SmokeBombedAccumulator);
                    Statistics.UnitsPanicking = Mathf.RoundToInt(Statistics.UnitsPanickingAccumulator);
                    Statistics.UnitsPanickingHeightDiff = Mathf.RoundToInt(Statistics.UnitsPanickingHeightDiffAccumulator);
                    Statistics.SmokeBombedAccumulator = 0f;
                    Statistics.UnitsPanickingAccumulator = 0f;
                    Statistics.UnitsPanickingHeightDiffAccumulator = 0f;
                }
            }
        }
        
        /// <summary>
        /// Enables stations with a high weight. Stations with low weight are disabled by default in awake.
        /// </summary>
        void EnableCrowdStations()
        {
            //check in 'cutoff' frequency intervals
            var updatePeriod = Mathf.Max(CrowdStationUpdatePeriod, LogicMain.FrameTime);
            if (updatePeriod < float.Epsilon)
                return;
            
            // With no stations this is 0, so the modulo below never divides by zero. Stations
            // without a node are left as they are.
            var maxIterations = Mathf.Min((int) Math.Ceiling(CrowdStations.Count / updatePeriod * LogicMain.FrameTime), CrowdStations.Count);
            while (maxIterations > 0)
            {
                //station cycle
                m_lastCrowdStationUpdateIndex = (m_lastCrowdStationUpdateIndex + 1) % CrowdStations.Count;
                maxIterations--;
                var crowdStationData = CrowdStations[m_lastCrowdStationUpdateIndex];
                if (crowdStationData.NodeData != null)
                {
                    crowdStationData.Station.enabled = crowdStationData.NodeData.Node.DynamicWeight > CrowdStationWeightCutoff;      
                }
            }
        }

        /// <summary>
        /// Skim expired hotspots
        /// </summary>
        void ProcessHotspots()
        {
            for (var i = 0; i < CrowdHotspotDatas.Count; i++)
            {
                var hotspot = CrowdHotspotDatas[i];
                if (LogicMain.CurrentTime > hotspot.EndTime)
                {
                    // Stepping back keeps the next entry from being skipped after the removal.
                    CrowdHotspotDatas.RemoveAt(i);
                    i--;    
                }
            }
        }

        /// <summary>
        /// Corrects the count of available agents by a set amount per node
        /// </summary>
        void PlaceCrowd()
        {
            //gather all enabled crowd in a list
            m_availableCrowd.Clear();
            for (var i = 0; i < CrowdBehaviors.Count; i++)
            {
                var behavior = CrowdBehaviors[i];
                // Agents that are disabled or sit below the relevance cutoff may be moved. Sorting
                // ascending moves the least relevant agents first.
                if (behavior.CrowdRelevance.Relevance < BehaviorRelevanceCutoff || !behavior.enabled)
                {
                    m_availableCrowd.Add(behavior);
                }
            }
            
            m_availableCrowd.Sort(delegate(CrowdBehavior a, CrowdBehavior b) {return a.CrowdRelevance.Relevance.CompareTo(b.CrowdRelevance.Relevance);});
            
            var agenda = RelevantNodes;
            var estimatedUnitsOnNodes = 0d;
            var desiredUnitsOnNodes = 0d;
            var weightOnAgenda = 0d;
            var maxWeight = 0d;
            for (var i = 0; i < agenda.Count; i++)
            {
                var nodeData = agenda[i].NodeData;
                var node = nodeData.Node;
                var currentUnitsOnNode = (double)nodeData.Behaviors.Count;
                // Example: density 250 × normalized density 0.2 × normalized area 0.1 × dynamic
                // weight 1 gives 5 desired units. With 2 present, 3 are missing, and the weight is
                // relevance × 0.02 × 0.6.
                var nodeWeight = node.NormalizedDensity * node.NormalizedArea * node.DynamicWeight;
                var desiredUnitsOnNode = CrowdDensity * nodeWeight;
                var missingUnits = Math.Max(0d, desiredUnitsOnNode - currentUnitsOnNode);
                // Nodes that want no units keep the zero Weight they were listed with, so the
                // roulette below never picks them.
                if (desiredUnitsOnNode > double.Epsilon)
                {
                    desiredUnitsOnNodes += desiredUnitsOnNode;
                    estimatedUnitsOnNodes += currentUnitsOnNode;
                    var relevance = agenda[i];
                    var weight = relevance.Relevance * nodeWeight * (missingUnits / desiredUnitsOnNode);
                    agenda[i] = new CrowdNodeRelevance {NodeData = relevance.NodeData, Relevance = relevance.Relevance, Weight = weight};
                    weightOnAgenda += weight;
                    maxWeight = Math.Max(maxWeight, weight);
                }
            }
            
            //normalize agenda weights
            for (var i = 0; i < agenda.Count; i++)
            {
                var relevance = agenda[i];
                agenda[i] = new CrowdNodeRelevance {NodeData = relevance.NodeData, Relevance = relevance.Relevance, Weight = relevance.Weight / weightOnAgenda};
            }

            //try to completely fulfill agenda
            var availableIndex = 0;
            // Each agent gets up to 10 weighted draws. Weights are not recomputed within the
            // frame, and an agent that fails all draws is not retried this frame.
            while (estimatedUnitsOnNodes < desiredUnitsOnNodes && availableIndex < m_availableCrowd.Count)
            {
                var behavior = m_availableCrowd[availableIndex];
                if (!behavior.enabled)
                {
                    behavior.Enable();
                }

                var found = false;
                var spins = 10;
                while (!found && spins > 0)
                {
                    spins--;
                    var accWeight = 0d;
                    var rand = UnityEngine.Random.value;
                    for (var i = 0; i < agenda.Count; i++)
                    {
                        accWeight += agenda[i].Weight;
                        if (rand < accWeight)
                        {
                            found = RepositionOnNode(behavior, agenda[i].NodeData);
                            if (found)
                            {
                                // Only the running total changes here. Per-node counts come from
                                // each node's Behaviors list.
                                estimatedUnitsOnNodes += 1d;
                            }

                            break;
                        }
                    }
                }

                availableIndex++;
            }

            //make sure remaining available crowd are put back to sleep if enabled
            if (DisableUnusedCrowd)
            {
                while (availableIndex < m_availableCrowd.Count)
                {
                    var behavior = m_availableCrowd[availableIndex];
                    behavior.Disable();
                    availableIndex++;
                }
            }


            MissingCrowd = Math.Max(0d, desiredUnitsOnNodes - estimatedUnitsOnNodes);
            CurrentCrowd = estimatedUnitsOnNodes;
            DesiredCrowd = desiredUnitsOnNodes;
        }
        #endregion

        #region Init
        /// <summary>
        /// Tear down crowd static cache
        /// </summary>
        public void Release()
        {
            CrowdGraph.Instance.Release();
            // These caches are null until Initialize runs again.
            CrowdStaticCache.FlowWeights = null;
            CrowdStaticCache.Stations = null;
            CrowdStaticCache.NodeQueryList = null;
            CrowdStaticCache.NodeQuerySet = null;
            if (MissionManager.Instance.AreaManager != null)
            {
                MissionManager.Instance.AreaManager.OnDirtyFlagSet -= m_instance.UpdateRestrictedAreas;    
            }
            foreach (var cb in CrowdBehaviors)
            {
                Destroy(cb.gameObject);
            }
            // Clearing the singleton makes the next Instance access look up or add the component
            // again.
            m_instance = null;
            MissionManager.Instance.OnMissionStateChanged -= OnMissionChanged;
        }
        
        /// <summary>
        /// If the player can currently be noticed by agents
        /// </summary>
        public bool IsPlayerNoticeable;

        /// <summary>
        /// Last camera position that was used for LOS calculations
        /// </summary>
        public Vector3 LastCameraPosition;
        
        /// <summary>
        /// Last camera frustum that was used for visibility calculations
        /// </summary>
        public Plane[] LastCameraFrustum;

        private static float m_crowdQuality = 0f;
        private static Crowd m_instance;

        /// <summary>
        /// Describes if too few agents are on active nodes
        /// </summary>
        public double MissingCrowd;

        /// <summary>
        /// How many agents should be on active nodes
        /// </summary>
        public double DesiredCrowd;

        /// <summary>
        /// How many agents are on active nodes now
        /// </summary>
        public double CurrentCrowd;

        /// <summary>
        /// Takes over the node list of the graph and restarts the update cycles
        /// </summary>
        private void InitCrowdNodes()
        {
            RefCrowdNodes = CrowdGraph.Instance.CrowdNodes;
            m_lastDynamicWeightUpdateIndex = -1;
            m_lastRelevantNodeUpdateIndex = -1;
            m_newRelevantNodes.Clear();
        }

        /// <summary>
        /// Resets the graph, makes stations available, adapts node configuration
        /// </summary>
        public void RebuildNodeIndex()
        {
            //copy node data from graph
            var tempNodeRefList = RefCrowdNodes;
            CrowdNodes.Clear();
            NavMeshHit navMeshHit;
            for (var i = 0; i < tempNodeRefList.Count; i++)
            {
                var node = tempNodeRefList[i];
                //reset all weights
                node.DynamicWeight = 0f;

                var nodeData = new CrowdNodeData
                {
                    NodeId = i,
                    Node = node,
                    IsOnNavMesh = NavMesh.SamplePosition(node.CenterPosition, out navMeshHit, node.Radius, NavMeshLayers.GroundSurfaceLayerMask),
                };
                CrowdNodes.Add(nodeData);
            }

            CrowdNodeIndex = null;
            if (CrowdNodes.Count > 0)
            {
                //create octree for node 
                CrowdNodeIndex = new Octree<CrowdNodeData>(CrowdGraph.Instance.SceneBounds.size.magnitude, 1f, 4, CrowdGraph.Instance.SceneBounds.center);

                for (var i = 0; i < CrowdNodes.Count; i++)
                {
                    var nodeData = CrowdNodes[i];
                    var graphNode = nodeData.Node;
                    CrowdNodeIndex.Add(nodeData, graphNode.CenterPosition, graphNode.Radius);
                }

                // Fixate is called only after all nodes are added.
                CrowdNodeIndex.Fixate();
            }

            //make all agents find new paths
            for (var i = 0; i < CrowdBehaviors.Count; i++)
            {
                // Agents drop their paths because they refer to the replaced node data.
                CrowdBehaviors[i].CrowdFollowCrowdGraph.Reset(null, null);
            }
        }

        /// <summary>
        /// Resets the graph, makes stations available, adapts node configuration
        /// </summary>
        public void RebuildStationIndex()
        {
            //create octree for node 
            CrowdStationIndex = null;
            CrowdStations.Clear();
            // Agents leave their stations before the station list is cleared.
            for (var i = 0; i < CrowdBehaviors.Count; i++)
            {
                CrowdBehaviors[i].CrowdStopAtStation.LeaveStation();
            }
            
            var stations = FindObjectsOfType<CrowdStation>();
            MaxStationRadius = 0f;
            // Without a node index, no stations are listed and CrowdStationIndex stays null.
            if (stations.Length > 0 && CrowdNodeIndex != null)
            {
                CrowdStationIndex = new Octree<CrowdStationData>(CrowdGraph.Instance.SceneBounds.size.magnitude, 1f, 4, CrowdGraph.Instance.SceneBounds.center);
                for (var i = 0; i < stations.Length; i++)
                {
                    var station = stations[i];
                    var closestNode = GetClosestNode(station.CachedPosition, true);
                    // StationId is the position in the array FindObjectsOfType returned.
                    var stationData = new CrowdStationData {Station = station, StationId = i, NodeData = closestNode};
                    CrowdStations.Add(stationData);
                    CrowdStationIndex.Add(stationData, station.CachedPosition, station.AttractRadius);
                    MaxStationRadius = Mathf.Max(MaxStationRadius, station.AttractRadius);
                }

                CrowdStationIndex.Fixate();
            }
        }

        /// <summary>
        /// Caches hotspots in scene
        /// </summary>
        public void RegisterHotspots()
        {
            for (var i = 0; i < CrowdHotspots.Count; i++)
            {
                var hotspot = CrowdHotspots[i];
                // Handlers of previously registered hotspots are detached so rescanning does not
                // subscribe them twice.
                hotspot.OnTrigger -= AddHotspot;
            }
            CrowdHotspots.Clear();
            var hotspots = FindObjectsOfType<CrowdHotspot>();
            for (var i = 0; i < hotspots.Length; i++)
            {
                var hotspot = hotspots[i];
                hotspot.OnTrigger += AddHotspot;
                CrowdHotspots.Add(hotspot);
            }
        }

        /// <summary>
        ///  Adds hotspot data for simulation
        /// </summary>
        public void AddHotspot(CrowdHotspotData hotspot)
        {
            //bandaid to avoid crashes when ai hasnt been created yet when aio reactions are synced
            if (CrowdNodes.Count > 0 && CrowdBehaviors.Count > 0)
                CrowdHotspotDatas.Add(hotspot);
        }

        /// <summary>
        /// Finds the closest node for the given position. Optional parameter which expands search radius if no nodes are in the original radius given by the graph.
        /// </summary>
        public CrowdNodeData GetClosestNode(Vector3 position, bool expandSearchRadius = false)
        {
            if (CrowdNodeIndex == null)
            {
                return null;
            }

            // Uses a shared static list, so calls must not overlap.
            CrowdStaticCache.NodeQueryList.Clear();
            // A zero radius returns only nodes whose bounds contain the position.
            CrowdNodeIndex.GetObjects(CrowdStaticCache.NodeQueryList, position, .0f);
            if (expandSearchRadius)
            {
                // The search radius doubles from 2 up to the scene diagonal and stops at the first
                // non-empty result. Nothing found returns null.
                var searchRadius = 2f;
                while (CrowdStaticCache.NodeQueryList.Count <= 0 && searchRadius < CrowdGraph.Instance.SceneBounds.size.magnitude)
                {
                    CrowdNodeIndex.GetObjects(CrowdStaticCache.NodeQueryList, position, searchRadius);
                    searchRadius *= 2f;
                }
            }

            if (CrowdStaticCache.NodeQueryList.Count == 1)
                return CrowdStaticCache.NodeQueryList[0];
            if (CrowdStaticCache.NodeQueryList.Count > 1)
            {
                CrowdNodeData closestNodeData = null;
                var minDist = float.MaxValue;
                for (var i = 0; i < CrowdStaticCache.NodeQueryList.Count; i++)
                {
                    var queriedNode = CrowdStaticCache.NodeQueryList[i];
                    var dist = Vector3.Distance(position, queriedNode.Node.CenterPosition);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        closestNodeData = queriedNode;
                    }
                }

                return closestNodeData;
            }

            return null;
        }

        #endregion
        #region Node Behavior

        /// <summary>
        /// Registers a behavior with the crowd manager
        /// </summary>
        public void AddCrowdBehavior(CrowdBehavior crowdBehavior)
        {
            CrowdBehaviors.Add(crowdBehavior);
        }

        /// <summary>
        /// Removes a behavior from the crowd manager
        /// </summary>
        public void RemoveCrowdBehavior(CrowdBehavior crowdBehavior)
        {
            CrowdBehaviors.Remove(crowdBehavior);
        }

        /// <summary>
        /// Disables all behaviors
        /// </summary>
        public void DisableCrowd()
        {
            foreach (var script in gameObject.GetComponentsInChildren<CrowdBehavior>(true))
            {
                script.Disable();
            }
        }

        #endregion

        /// <summary>
        /// Parks all agents and let the mechanism decide again
        /// </summary>
        public void RepositionCrowd()
        {
            var behaviors = gameObject.GetComponentsInChildren<CrowdBehavior>(true);
            foreach (var script in behaviors)
            {
                var didFindPosition = false;
                var attemptsLeft = CrowdNodes.Count;
                // Keeps drawing until a node accepts the agent or one draw per node has been made,
                // then warps the agent in place. The roulette weights are
                // NormalizedDensity × NormalizedArea.
                while (!didFindPosition)
                {
                    var rand = UnityEngine.Random.value;
                    var w = 0d;
                    // With no nodes, or after one draw per node, the agent is warped in place and no
                    // draw is made.
                    if (CrowdNodes.Count == 0 || attemptsLeft-- == 0)
                    {
                        //spawn on exact character position if there is no crowdgraph
                        script.Warp(null, null, script.transform.position);
                        break;
                    }
                    for (var i = 0; i < CrowdNodes.Count; i++)
                    {
                        var nodeData = CrowdNodes[i];
                        var node = nodeData.Node;
                        w += node.NormalizedDensity * node.NormalizedArea;
                        if (rand < w)
                        {
                            didFindPosition = RepositionOnNode(script, nodeData);
                            break;
                        }
                    }
                }
            }
        }

        private bool RepositionOnNode(CrowdBehavior crowdBehavior, CrowdNodeData nodeData)
        {
            var node = nodeData.Node;
            //get node position
            var origin = node.CenterPosition;
            // Random direction and a distance uniform in 0..Radius around the centre.
            var randPos = origin + Quaternion.Euler(0f, UnityEngine.Random.value * 360f, 0f) * Vector3.forward * UnityEngine.Random.value * node.Radius;

            var hit = new NavMeshHit();
            // If the navmesh ray from the centre is cut, the point is pulled back to the hit while
            // keeping the centre's height.
            if (NavigationHelper.SafeRaycast(origin, randPos, ref hit, NavMeshLayers.GroundSurfaceLayerMask))
            {
                randPos = hit.position;
                randPos.y = origin.y;
            }

            //find waypoint on navmesh
            if (NavigationHelper.CascadingSamplePosition(randPos, out hit, NavMeshLayers.GroundSurfaceLayerMask))
            {
                randPos = hit.position;
            }
            else
            {
                // No navmesh point near the candidate means the placement fails and the caller may
                // try again.
                return false;
            }

            //check LOS with the player, fail if character can be seen by player
            var randCamPos = randPos + Vector3.up * NodeRaycastHeight;
            var camPos = LastCameraPosition;
            var vecCamToRand = randCamPos - camPos;

            //perform LOS query
            var nodeInFrustum = GeometryUtility.TestPlanesAABB(LastCameraFrustum, new Bounds(randCamPos, Vector3.one));
            var didHit = Physics.Raycast(camPos, vecCamToRand.normalized, vecCamToRand.magnitude, (int)Layers.StaticCollidersLayersMaskPreset);
            var inLOS = nodeInFrustum && !didHit;
            if (DoNotSpawnInLOS && inLOS)
            {
                return false;
            }

            //choose spawn flow
            var flowRand = UnityEngine.Random.value;
            var flowW = 0d;
            CrowdGraph.CrowdNode.Flow flow = null;
            for (var i = 0; i < node.Flows.Count; i++)
            {
                var tflow = node.Flows[i];
                flowW += tflow.NormalizedWeight;
                if (flowRand < flowW)
                {
                    flow = tflow;
                    break;
                }
            }
            
            crowdBehavior.Warp(nodeData, flow, randPos);
            return true;
        }

        public void PreloadCrowdPrefab(GameID _id)
        {
            if (GameID.IsValid(_id))
            {
                var def = Main.SafeGameDb.GetItem<AnimatorDef>(_id);
                GameObject go;
                // Each prefab is loaded once and cached under its id. Invalid ids are ignored.
                if (!HumanoidFactoryHelpers.TryGetCachedGo(def.GameID, out go))
                {
                    go = def.AnimatorPrefab.GetObject<GameObject>();
                    HumanoidFactoryHelpers.AddGoToCache(def.GameID, go);
                }
            }
        }
        
        public void PreloadCrowd() 
        {
            Singleton<GlobalGameIDs>.Initialize();
            Singleton<GlobalGameIDs>.Instance.InitializeIDs(Main.SafeGameDb);
            var safeGameDb = Main.SafeGameDb;
            HumanoidFactoryHelpers.PreloadEditorData();
            foreach (var template in CrowdSettings.GuidList)
            {
                var t = safeGameDb.FindGameIdFromGuid(template);
                Singleton<HumanoidFactory>.Instance.PreCacheHumanoidFromDB(t);
            }
        }
        
        public List<GameObject> SpawnCrowd(int count) 
        {
            var safeGameDb = Main.SafeGameDb;
            // Both body prefabs are cached before any character is built.
            PreloadCrowdPrefab(safeGameDb.FindGameIdFromGuid(CrowdSettings.FemalePrefabGuid));
            PreloadCrowdPrefab(safeGameDb.FindGameIdFromGuid(CrowdSettings.MalePrefabGuid));
            var result = new List<GameObject>();
            for (var i = 0; i < count; i++)
            {
                result.Add(SpawnCrowdCharacter());
            }

            return result;
        }
        
        private GameObject SpawnCrowdCharacter()
        {
            // The upper bound is exclusive and grows with quality. Example: 20 templates at
            // quality 0.5 give floor(10.9) = 10, so indices 0..9. At quality 0 the bound is 0, and
            // Unity's Range returns 0, so only the first template is used.
            var crowdIndex = UnityEngine.Random.Range(0, Mathf.FloorToInt(CrowdSettings.GuidList.Length * CrowdQuality+.9f));
            var guid = CrowdSettings.GuidList[crowdIndex];
            var safeGameDb = Main.SafeGameDb;
            var template = safeGameDb.FindGameIdFromGuid(guid);
            var characterAppearance = new CharacterAppearance();
            var def = safeGameDb.GetItem<HumanoidDef>(template);
            GameID prefabId;
            if (def.CharType == HumanoidDef.ECharType.Female)
            {
                prefabId = safeGameDb.FindGameIdFromGuid(CrowdSettings.FemalePrefabGuid);
            }
            else
            {
                prefabId = safeGameDb.FindGameIdFromGuid(CrowdSettings.MalePrefabGuid);  
            }
            
            // Precaching runs before the appearance is randomized and the humanoid created from
            // the same definition and prefab.
            Singleton<HumanoidFactory>.Instance.PreCacheHumanoidFromDB(template, prefabId);
            Singleton<HumanoidFactory>.Instance.RandomizeHumanoid(def, characterAppearance);
            var inst = Singleton<HumanoidFactory>.Instance.CreateHumanoidFromDefinition(def, false, characterAppearance, null, prefabId);
            var behavior = inst.AddComponent<CrowdBehavior>();
            behavior.GameID = template;
            behavior.BehaviorTreeXMLPath = "AI/BehaviorTrees/Crowd/CrowdBehavior";
            // Parenting under the crowd object lets DisableCrowd, RepositionCrowd and ClearCrowd
            // find the agent through GetComponentsInChildren.
            inst.transform.parent = transform;
            return inst;
        }

        public void ClearCrowd()
        {
            var behaviors = gameObject.GetComponentsInChildren<CrowdBehavior>(true);
            foreach (var behavior in behaviors)
            {
                Singleton<HumanoidFactory>.Instance.DestroyHumanoid(behavior.gameObject);
            }
        }
    }
}
