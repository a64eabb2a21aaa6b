/*
 * Wires one crowd agent's behaviour-tree node names to methods that drive that agent. Each node
 * category has an array of delegates indexed by its enum value, and node names are turned into
 * indexes with Enum.Parse. The constructor fills these arrays, but Prepare must be called to set
 * CrowdBehavior before any agent-driven delegate runs, because those methods dereference it
 * without a null check. Stateful actions treat any incoming code other than Running as a fresh
 * start and call their component's Init first, then Update on each tick. The nested
 * ParameterHelper publishes static name tables, and the parameterized methods cast their
 * containers to the types listed in those tables.
 */
namespace Assets.Scripts.Crowd
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Mission.AI.BehaviorLibrary.Components;
    using Mission.AI.BehaviorLibrary.Components.Actions;
    using Mission.AI.BehaviorLibrary.Components.Conditionals;

    /// <summary>
    /// One instance serves one agent at a time: delegates are bound to this instance, and the agent
    /// they act on is whatever Prepare last set.
    /// </summary>
    class CrowdDelegateHolder : IDelegateHolder
    {
        #region Members

        /// <summary>
        /// Every delegate array is sized to its enum's value count and indexed by the enum value
        /// cast to int. Slots that are never assigned stay null, and the getters return that null
        /// unchanged.
        /// </summary>
        private BehaviorAction.DelegateType[] m_actionDelegates;
        private BehaviorAction.CancelDelegateType[] m_actionCancelDelegates;
        private BehaviorAction.AttachDelegateType[] m_actionAttachDelegates;

        private BehaviorActionParameterized.DelegateType[] m_actionParameterizedDelegates;
        private BehaviorActionParameterized.CancelDelegateType[] m_actionParameterizedCancelDelegates;
        private BehaviorActionParameterized.AttachDelegateType[] m_actionParameterizedAttachDelegates;

        private Conditional.DelegateType[] m_conditionalDelegates;
        private ConditionalParameterized.DelegateType[] m_conditionalParameterizedDelegates;

        #endregion

        #region Constructors

        /// <summary>
        /// Each Create method fills only its own arrays, so their order does not matter.
        /// </summary>
        public CrowdDelegateHolder()
        {
            // Create.
            CreateActionDelegates();
            CreateActionParameterizedDelegates();
            CreateConditionalDelegates();
            CreateConditionalParameterizedDelegates();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until Prepare is called, and set back to null when Prepare receives null.
        /// </summary>
        private CrowdBehavior CrowdBehavior { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Prepares the behavior tree data for execution.
        /// </summary>
        /// <param name="_runtimeData">Behavior tree data.</param>
        public void Prepare(CrowdBehaviorRuntimeData _runtimeData)
        {
            // Replace old runtime data.
            CrowdBehavior = _runtimeData != null ? _runtimeData.CrowdBehavior : null;
        }

        #region Actions behavior

        /// <summary>
        /// Finishes in a single tick: the agent is halted and the result is Success whatever the
        /// previous code was.
        /// </summary>
        public BehaviorReturnCode Stop(BehaviorReturnCode _lastReturnCode)
        {
            CrowdBehavior.Agent.Stop();
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// A previous code of Running means this node is still in progress, so Init runs only on
        /// the first tick or on re-entry.
        /// </summary>
        public BehaviorReturnCode FollowCrowdGraph(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode != BehaviorReturnCode.Running)
            {
                CrowdBehavior.CrowdFollowCrowdGraph.FollowCrowdGraphInit();
            }

            // Running by default; either a failed update or a stuck agent turns the result into
            // Failure.
            _lastReturnCode = BehaviorReturnCode.Running;
            if (!CrowdBehavior.CrowdFollowCrowdGraph.FollowCrowdGraphUpdate())
            {
                _lastReturnCode = BehaviorReturnCode.Failure;
            }

            // Checked after the update, so being stuck overrides a successful update.
            if (CrowdBehavior.CrowdDetectIsStuck.IsStuck)
            {
                _lastReturnCode = BehaviorReturnCode.Failure;
            }

            return _lastReturnCode;
        }

        /// <summary>
        /// Starts the path-follow component on entry, then reports progress from the NavMeshAgent's
        /// own path state.
        /// </summary>
        public BehaviorReturnCode FollowPath(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode != BehaviorReturnCode.Running)
            {
                CrowdBehavior.CrowdFollowPath.FollowPathInit();
            }

            // Arrival means the remaining distance is within the stopping distance, e.g. 0.3 left
            // with a 0.5 stopping distance counts as arrived.
            bool remainingDistanceOk = CrowdBehavior.Agent.remainingDistance <= CrowdBehavior.Agent.stoppingDistance;
            // Steering updates only while a path exists and the agent has not yet arrived; only
            // that branch can fail because of being stuck.
            if (CrowdBehavior.Agent.hasPath && !remainingDistanceOk)
            {
                _lastReturnCode = BehaviorReturnCode.Running;
                CrowdBehavior.CrowdFollowPath.FollowPathUpdate();

                if (CrowdBehavior.CrowdDetectIsStuck.IsStuck)
                {
                    _lastReturnCode = BehaviorReturnCode.Failure;
                }
            }
            else
            {
                // With no usable path or on arrival, a path still being computed keeps the node
                // Running, arrival gives Success, and anything else gives Failure.
                _lastReturnCode = CrowdBehavior.Agent.pathPending ? BehaviorReturnCode.Running : remainingDistanceOk ? BehaviorReturnCode.Success : BehaviorReturnCode.Failure;
            }

            return _lastReturnCode;
        }

        /// <summary>
        /// Init runs first so that it can pick the hotspot that is tested right after it.
        /// </summary>
        public BehaviorReturnCode ReactToHotspot(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode != BehaviorReturnCode.Running)
            {
                CrowdBehavior.CrowdReactToHotspot.PlayHotspotReactionInit();
            }

            // Without a hotspot the action fails immediately; otherwise it keeps Running until the
            // reaction update returns false, then succeeds.
            _lastReturnCode = BehaviorReturnCode.Failure;
            if (CrowdBehavior.CrowdReactToHotspot.Hotspot != null)
            {
                if (CrowdBehavior.CrowdReactToHotspot.PlayHotspotReactionUpdate())
                {
                    _lastReturnCode = BehaviorReturnCode.Running;
                }
                else
                {
                    _lastReturnCode = BehaviorReturnCode.Success;
                }
            }

            return _lastReturnCode;
        }

        /// <summary>
        /// Registered as the cancel delegate of ReactToHotspot and resets the reaction component
        /// when the node is interrupted.
        /// </summary>
        public void CancelReactToHotspot()
        {
            CrowdBehavior.CrowdReactToHotspot.Reset();
        }

        /// <summary>
        /// Follows the same pattern as ReactToHotspot: Failure without station data, Running while
        /// the update returns true, then Success.
        /// </summary>
        public BehaviorReturnCode StopAtStation(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode != BehaviorReturnCode.Running)
            {
                CrowdBehavior.CrowdStopAtStation.StopAtStationInit();
            }

            _lastReturnCode = BehaviorReturnCode.Failure;
            if (CrowdBehavior.CrowdStopAtStation.StationData != null)
            {
                if (CrowdBehavior.CrowdStopAtStation.StopAtStationUpdate())
                {
                    _lastReturnCode = BehaviorReturnCode.Running;
                }
                else
                {
                    _lastReturnCode = BehaviorReturnCode.Success;
                }
            }

            return _lastReturnCode;
        }
        
        /// <summary>
        /// Registered as the cancel delegate of StopAtStation so that an interrupted stop still
        /// leaves the station.
        /// </summary>
        public void CancelStopAtStation()
        {
            CrowdBehavior.CrowdStopAtStation.LeaveStation();
        }

        public BehaviorReturnCode SetDestinationToNextNode(BehaviorReturnCode _lastReturnCode)
        {
            return CrowdBehavior.SetDestinationToNextNode() ? BehaviorReturnCode.Success : BehaviorReturnCode.Failure;
        }

        public BehaviorReturnCode SetDestinationToRandomPoint(BehaviorReturnCode _lastReturnCode)
        {
            var agent = CrowdBehavior.Agent;
            // A null path means no destination was found; the agent is left untouched and the node
            // fails.
            var path = CrowdGraph.Instance.GetPathToRandomDestination(agent);
            if (path == null)
            {
                return BehaviorReturnCode.Failure;
            }

            // The path is set before Resume, so a previously stopped agent moves again along the
            // new path.
            agent.SetPath(path);
            agent.Resume();
            
            return BehaviorReturnCode.Success;
        }

        public BehaviorReturnCode SetDestinationToRandomStation(BehaviorReturnCode _lastReturnCode)
        {
            var agent = CrowdBehavior.Agent;
            // Same flow as SetDestinationToRandomPoint, but the path comes from the crowd-station
            // query.
            var path = CrowdGraph.Instance.GetPathToRandomCrowdStation(agent);
            if (path == null)
            {
                return BehaviorReturnCode.Failure;
            }

            agent.SetPath(path);
            agent.Resume();
            
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Expects a FloatParameters container, as ParameterHelper pairs it with SetSpeed; any
        /// other type makes the 'as' cast yield null and the Value read throw.
        /// </summary>
        public BehaviorReturnCode SetSpeed(IParameterContainer _parameter, BehaviorReturnCode _lastReturnCode)
        {
            // Retrieve parameters.
            FloatParameters parameter = _parameter as FloatParameters;

            // Negative values are clamped, e.g. -2 gives a speed of 0.
            CrowdBehavior.Agent.speed = Mathf.Max(0, parameter.Value);

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Expects a RandomFloatParameters container; the resulting value is clamped to zero or
        /// more just as in SetSpeed.
        /// </summary>
        public BehaviorReturnCode SetRandomSpeed(IParameterContainer _parameter, BehaviorReturnCode _lastReturnCode)
        {
            // Retrieve parameters.
            RandomFloatParameters parameter = _parameter as RandomFloatParameters;

            CrowdBehavior.Agent.speed = Mathf.Max(0, parameter.Value);

            return BehaviorReturnCode.Success;
        }

        public BehaviorReturnCode Disable(BehaviorReturnCode _lastReturnCode)
        {
            CrowdBehavior.Disable();
            return BehaviorReturnCode.Success;
        }

        #endregion

        #region Conditionals

        public bool HasDestination()
        {
            // A path that is still being computed already counts as a destination.
            return CrowdBehavior.Agent.hasPath || CrowdBehavior.Agent.pathPending;
        }

        /// <summary>
        /// Measures the straight-line distance to the agent's current steering target and reports 0
        /// when there is no path.
        /// </summary>
        public bool DistanceToNextPathCorner(IParameterContainer _parameter)
        {
            float distance = 0;

            if (CrowdBehavior.Agent.hasPath)
            {
                distance = (CrowdBehavior.Agent.steeringTarget - CrowdBehavior.Position).magnitude;
            }

            CompareFloatParameters parameter = _parameter as CompareFloatParameters;
            return parameter.Evaluate(distance);
        }

        public bool DistanceToNavMeshEdge(IParameterContainer _parameter)
        {
            // Without a recorded navmesh edge hit the distance is float.MaxValue, so the edge is
            // treated as infinitely far away.
            float distance = CrowdBehavior.HasNavMeshEdgeHit ? CrowdBehavior.NavMeshEdgeHit.distance : float.MaxValue;
            
            CompareFloatParameters parameter = _parameter as CompareFloatParameters;
            return parameter.Evaluate(distance);
        }

        public bool RandomChance(IParameterContainer _parameter)
        {
            // The sample is uniform in [0, 1], and the configured comparison decides whether the
            // chance passes.
            float value = UnityEngine.Random.value;
            CompareFloatParameters parameter = _parameter as CompareFloatParameters;
            return parameter.Evaluate(value);
        }

        /// <summary>
        /// Finds the nearest neighbour in front, weighting each distance by its angle off the
        /// forward axis; with no qualifying neighbour the result stays float.MaxValue.
        /// </summary>
        public bool DistanceToClosestNeighbor(IParameterContainer _parameter)
        {
            var neighbors = CrowdBehavior.CrowdAvoidance.Neighbors;
            var result = float.MaxValue;
            for(int k = 0; k < neighbors.Count; ++k)
            {
                var neighbor = neighbors[k];
                if (neighbor.CrowdBehavior == CrowdBehavior)
                {
                    continue;
                }

                var dt = neighbor.Position - CrowdBehavior.Position;
                var d = dt.magnitude;
                // Dividing by the distance turns the dot product into the cosine of the angle
                // between the agent's forward axis and the neighbour's direction.
                var dot = Vector3.Dot(dt, CrowdBehavior.Rotation * Vector3.forward) / d;
                // Neighbours beside or behind the agent (cosine 0 or less) are ignored; a
                // neighbour at exactly the same position gives NaN here, passes this test and then
                // never wins the comparison below.
                if (dot <= 0)
                {
                    continue;
                }

                // Off-axis neighbours count as farther away: straight ahead (cosine 1) keeps the
                // distance, while 3 units away at 60 degrees (cosine 0.5) becomes 3 × 1.5 = 4.5.
                d *= 2 - Mathf.Abs(dot);

                if (d < result)
                {
                    result = d;
                }
            }

            var parameter = _parameter as CompareFloatParameters;
            return parameter.Evaluate(result);
        }

        /// <summary>
        /// Compares the path's remaining distance, or 0 when the agent has no path.
        /// </summary>
        public bool DistanceToDestination(IParameterContainer _parameter)
        {
            float distance = 0;

            if (CrowdBehavior.Agent.hasPath)
            {
                distance = CrowdBehavior.Agent.remainingDistance;
            }

            CompareFloatParameters parameter = _parameter as CompareFloatParameters;

            return parameter.Evaluate(distance);
        }

        #endregion

        /// <summary>
        /// Names are parsed case-sensitively against the enum; an unknown name throws
        /// ArgumentException and a null name throws ArgumentNullException.
        /// </summary>
        public BehaviorAction.DelegateType GetActionDelegate(string _name)
        {
            return m_actionDelegates[ConvertActionStringToIndex(_name)];
        }

        public BehaviorAction.CancelDelegateType GetActionCancelDelegate(string _name)
        {
            return m_actionCancelDelegates[ConvertActionStringToIndex(_name)];
        }

        public BehaviorAction.AttachDelegateType GetActionAttachDelegate(string _name)
        {
            return m_actionAttachDelegates[ConvertActionStringToIndex(_name)];
        }

        public BehaviorActionParameterized.DelegateType GetActionParameterizedDelegate(string _name)
        {
            return m_actionParameterizedDelegates[ConvertActionParameterizedStringToIndex(_name)];
        }

        public BehaviorActionParameterized.CancelDelegateType GetActionParameterizedCancelDelegate(string _name)
        {
            return m_actionParameterizedCancelDelegates[ConvertActionParameterizedStringToIndex(_name)];
        }

        public BehaviorActionParameterized.AttachDelegateType GetActionParameterizedAttachDelegate(string _name)
        {
            return m_actionParameterizedAttachDelegates[ConvertActionParameterizedStringToIndex(_name)];
        }

        public Conditional.DelegateType GetConditionalDelegate(string _name)
        {
            return m_conditionalDelegates[ConvertConditionalStringToIndex(_name)];
        }

        public ConditionalParameterized.DelegateType GetConditionalParameterizedDelegate(string _name)
        {
            return m_conditionalParameterizedDelegates[ConvertConditionalParameterizedStringToIndex(_name)];
        }

        /// <summary>
        /// The index selects a parameter-type name from ParameterMap, and that name is then parsed
        /// back into EParametersType; a slot that was never filled holds null and makes the parse
        /// throw.
        /// </summary>
        public IParameterContainer CreateActionParameterContainer(int _index)
        {
            string[] parameterList = ParameterHelper.ParameterMap[(int)EBehaviorType.BehaviorActionParameterized];
            return CreateParameterContainer(parameterList[_index]);
        }

        public IParameterContainer CreateConditionalParameterContainer(int _index)
        {
            string[] parameterList = ParameterHelper.ParameterMap[(int)EBehaviorType.ConditionalParameterized];
            return CreateParameterContainer(parameterList[_index]);
        }

        public IParameterContainer CreateParameterContainer(string _parameterName)
        {
            // The name must match an EParametersType member exactly, or Enum.Parse throws.
            EParametersType parametersType = (EParametersType)Enum.Parse(typeof(EParametersType), _parameterName);

            return ParameterHelper.CreateParameterContainer(parametersType);
        }

        /// <summary>
        /// An index with no matching enum member returns its number as text, e.g. 99 gives "99".
        /// </summary>
        public string ConvertActionIndexToString(int _index)
        {
            return ((EActionType)_index).ToString();
        }

        public string ConvertActionParameterizedIndexToString(int _index)
        {
            return ((EActionParameterizedType)_index).ToString();
        }

        public string ConvertConditionalIndexToString(int _index)
        {
            return ((EConditionalType)_index).ToString();
        }

        public string ConvertConditionalParameterizedIndexToString(int _index)
        {
            return ((EConditionalParameterizedType)_index).ToString();
        }

        public int ConvertActionStringToIndex(string _name)
        {
            return (int)Enum.Parse(typeof(EActionType), _name);
        }

        public int ConvertActionParameterizedStringToIndex(string _name)
        {
            return (int)Enum.Parse(typeof(EActionParameterizedType), _name);
        }

        public int ConvertConditionalStringToIndex(string _name)
        {
            return (int)Enum.Parse(typeof(EConditionalType), _name);
        }

        public int ConvertConditionalParameterizedStringToIndex(string _name)
        {
            return (int)Enum.Parse(typeof(EConditionalParameterizedType), _name);
        }

        public string[] GetParameterTypeNames()
        {
            return ParameterHelper.ParameterTypeNames;
        }

        /// <summary>
        /// Returns every enum name of the category, whether or not a delegate was assigned to it,
        /// and returns null for categories that are not in the map.
        /// </summary>
        public string[] GetDelegateNames(EBehaviorType _behaviorType)
        {
            if (ParameterHelper.DelegateMap.ContainsKey((int)_behaviorType))
            {
                return ParameterHelper.DelegateMap[(int)_behaviorType];
            }
            else
            {
                // No delegate names found.
                return null;
            }
        }

        /// <summary>
        /// Only the two parameterized categories have entries, so the other categories return null.
        /// </summary>
        public string[] GetParameterNames(EBehaviorType _behaviorType)
        {
            if (ParameterHelper.ParameterMap.ContainsKey((int)_behaviorType))
            {
                return ParameterHelper.ParameterMap[(int)_behaviorType];
            }
            else
            {
                // No parameter names found.
                return null;
            }
        }

        public BehaviorAction.AttachDelegateType GetDefaultAttachDelegate()
        {
            return m_actionAttachDelegates[(int)EActionType.Stop];
        }
         
        #endregion

        #region Private methods

        #region Helper methods

        private void CreateActionDelegates()
        {
            // Indexing by enum value relies on the values running from 0 to count minus 1; any
            // larger value would throw IndexOutOfRangeException.
            m_actionDelegates = new BehaviorAction.DelegateType[Enum.GetValues(typeof(EActionType)).Length];
            m_actionCancelDelegates = new BehaviorAction.CancelDelegateType[Enum.GetValues(typeof(EActionType)).Length];
            m_actionAttachDelegates = new BehaviorAction.AttachDelegateType[Enum.GetValues(typeof(EActionType)).Length];

            {
                var index = (int)EActionType.FollowPath;
                m_actionDelegates[index] = FollowPath;
            }

            {
                var index = (int)EActionType.Stop;
                m_actionDelegates[index] = Stop;
            }

            {
                var index = (int)EActionType.FollowCrowdGraph;
                m_actionDelegates[index] = FollowCrowdGraph;
            }
            
            {
                var index = (int)EActionType.Disable;
                m_actionDelegates[index] = Disable;
            }

            {
                var index = (int)EActionType.SetDestinationToRandomPoint;
                m_actionDelegates[index] = SetDestinationToRandomPoint;
            }

            {
                var index = (int)EActionType.SetDestinationToNextNode;
                m_actionDelegates[index] = SetDestinationToNextNode;
            }

            {
                var index = (int)EActionType.SetDestinationToRandomStation;
                m_actionDelegates[index] = SetDestinationToRandomStation;
            }

            {
                var index = (int)EActionType.StopAtStation;
                m_actionDelegates[index] = StopAtStation;
            }

            {
                var index = (int)EActionType.ReactToHotspot;
                m_actionDelegates[index] = ReactToHotspot;
            }

            {
                // Only StopAtStation and ReactToHotspot get cancel delegates, because they are the
                // only actions here that hold component state to undo.
                var index = (int)EActionType.StopAtStation;
                m_actionCancelDelegates[index] = CancelStopAtStation;
            }

            {
                var index = (int)EActionType.ReactToHotspot;
                m_actionCancelDelegates[index] = CancelReactToHotspot;
            }
        }

        private void CreateActionParameterizedDelegates()
        {
            // Only the main delegates are assigned below, so both the cancel array and the attach
            // array stay all null.
            m_actionParameterizedDelegates = new BehaviorActionParameterized.DelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];
            m_actionParameterizedCancelDelegates = new BehaviorActionParameterized.CancelDelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];
            m_actionParameterizedAttachDelegates = new BehaviorActionParameterized.AttachDelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];

            {
                var index = (int)EActionParameterizedType.SetSpeed;
                m_actionParameterizedDelegates[index] = SetSpeed;
            }

            {
                var index = (int)EActionParameterizedType.SetRandomSpeed;
                m_actionParameterizedDelegates[index] = SetRandomSpeed;
            }
        }

        private void CreateConditionalDelegates()
        {
            // HasDestination is the only non-parameterized conditional that is bound.
            m_conditionalDelegates = new Conditional.DelegateType[Enum.GetValues(typeof(EConditionalType)).Length];

            {
                var index = (int)EConditionalType.HasDestination;
                m_conditionalDelegates[index] = HasDestination;
            }
        }

        private void CreateConditionalParameterizedDelegates()
        {
            // Each method bound here must agree with the container type that ParameterHelper lists
            // for the same index.
            m_conditionalParameterizedDelegates = new ConditionalParameterized.DelegateType[Enum.GetValues(typeof(EConditionalParameterizedType)).Length];
            
            {
                var index = (int)EConditionalParameterizedType.RandomChance;
                m_conditionalParameterizedDelegates[index] = RandomChance;
            }

            {
                var index = (int)EConditionalParameterizedType.DistanceToNextPathCorner;
                m_conditionalParameterizedDelegates[index] = DistanceToNextPathCorner;
            }

            {
                var index = (int)EConditionalParameterizedType.DistanceToNavMeshEdge;
                m_conditionalParameterizedDelegates[index] = DistanceToNavMeshEdge;
            }

            {
                var index = (int)EConditionalParameterizedType.DistanceToDestination;
                m_conditionalParameterizedDelegates[index] = DistanceToDestination;
            }

            {
                var index = (int)EConditionalParameterizedType.DistanceToClosestNeighbor;
                m_conditionalParameterizedDelegates[index] = DistanceToClosestNeighbor;
            }
        }

        #endregion

        #endregion

        #region Helper classes

        /// <summary>
        /// Parameter helping tools.
        /// </summary>
        public static class ParameterHelper
        {
            #region Members

            // Helping members.
            public static readonly string[] ParameterTypeNames;
            /// <summary>
            /// Maps an EBehaviorType value to the full list of delegate names in that category.
            /// </summary>
            public static readonly Dictionary<int, string[]> DelegateMap;
            /// <summary>
            /// Maps each parameterized category to an array indexed by delegate enum value, giving
            /// the EParametersType name of the container that delegate expects.
            /// </summary>
            public static readonly Dictionary<int, string[]> ParameterMap;

            private static readonly string[] m_actionParameters;
            private static readonly string[] m_conditionalParameters;

            #endregion

            /// <summary>
            /// Runs once before the first use of the class; the parameter arrays are filled before
            /// the maps, which store the same array references.
            /// </summary>
            static ParameterHelper()
            {
                // Setup action default parameter list.
                {
                    // Every entry must match the cast in its method: SetSpeed reads
                    // FloatParameters and SetRandomSpeed reads RandomFloatParameters, so changing
                    // one side requires changing the other.
                    int actions = Enum.GetValues(typeof(EActionParameterizedType)).Length;
                    m_actionParameters = new string[actions];
                    m_actionParameters[(int)EActionParameterizedType.SetSpeed] = EParametersType.FloatParameters.ToString();
                    m_actionParameters[(int)EActionParameterizedType.SetRandomSpeed] = EParametersType.RandomFloatParameters.ToString();
                    // Setup conditional parameter list.
                    int conditions = Enum.GetValues(typeof(EConditionalParameterizedType)).Length;
                    m_conditionalParameters = new string[conditions];
                    // All five parameterized conditionals compare a float, so each of them expects
                    // a CompareFloatParameters container.
                    m_conditionalParameters[(int)EConditionalParameterizedType.RandomChance] = EParametersType.CompareFloatParameters.ToString();
                    m_conditionalParameters[(int)EConditionalParameterizedType.DistanceToNextPathCorner] = EParametersType.CompareFloatParameters.ToString();
                    m_conditionalParameters[(int)EConditionalParameterizedType.DistanceToNavMeshEdge] = EParametersType.CompareFloatParameters.ToString();
                    m_conditionalParameters[(int)EConditionalParameterizedType.DistanceToDestination] = EParametersType.CompareFloatParameters.ToString();
                    m_conditionalParameters[(int)EConditionalParameterizedType.DistanceToClosestNeighbor] = EParametersType.CompareFloatParameters.ToString();
                }

                // Parameter types.
                ParameterTypeNames = Enum.GetNames(typeof(EParametersType));

                // Parameter map.
                ParameterMap = new Dictionary<int, string[]>()
                {
                    { (int)EBehaviorType.BehaviorActionParameterized, m_actionParameters },
                    { (int)EBehaviorType.ConditionalParameterized, m_conditionalParameters }
                };

                // Delegate map.
                DelegateMap = new Dictionary<int, string[]>()
                {
                    { (int)EBehaviorType.BehaviorAction, Enum.GetNames(typeof(EActionType)) },
                    { (int)EBehaviorType.BehaviorActionParameterized, Enum.GetNames(typeof(EActionParameterizedType)) },
                    { (int)EBehaviorType.Conditional, Enum.GetNames(typeof(EConditionalType)) },
                    { (int)EBehaviorType.ConditionalParameterized, Enum.GetNames(typeof(EConditionalParameterizedType)) },
                };
            }

            /// <summary>
            /// Creates a new parameter container based on parameter type given.
            /// </summary>
            /// <param name="parametersType">The parameter type.</param>
            /// <returns>Parameter container instance.</returns>
            public static IParameterContainer CreateParameterContainer(EParametersType parametersType)
            {
                // Builds a fresh container each time; a type not listed here returns null.
                switch (parametersType)
                {
                    case EParametersType.CompareFloatParameters:
                        return new CompareFloatParameters();
                    case EParametersType.CompareIntParameters:
                        return new CompareIntParameters();
                    case EParametersType.FloatParameters:
                        return new FloatParameters();
                    case EParametersType.IntParameters:
                        return new IntParameters();
                    case EParametersType.RandomFloatParameters:
                        return new RandomFloatParameters();
                    case EParametersType.StringParameters:
                        return new StringParameters();
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
