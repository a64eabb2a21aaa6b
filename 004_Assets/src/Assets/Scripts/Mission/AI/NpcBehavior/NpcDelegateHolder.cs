/*
 * Builds, for one NPC, tables that turn behavior-tree node names into bound delegates and fresh
 * parameter objects. The constructor first creates knowledge parts and an actions container from
 * the tree holder. It then fills eight delegate arrays, each indexed by the integer value of one
 * of four enums. Each public getter parses a name with Enum.Parse into that same index and reads
 * the array slot, so a slot that was never assigned reads back as null. A nested static helper,
 * shared by every instance, maps each parameterized action or conditional index to the name of a
 * parameter type. CreateParameterContainer turns that name into a new object.
 */
using Assets.Scripts.Mission.AI.Actions;
using Assets.Scripts.Mission.AI.Actions.Parameters;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals;
using Assets.Scripts.Mission.AI.Knowledge;
using SharedBaseLib.Core;
using System;
using IParameterContainer = Assets.Scripts.Mission.AI.BehaviorLibrary.Components.IParameterContainer;

namespace Assets.Scripts.Mission.AI.NpcBehavior
{
    /// <summary>
    /// Each instance binds its delegates to the knowledge parts and the ActionsContainer it creates
    /// in its own constructor. Only the ParameterHelper tables are static and common to all
    /// instances.
    /// </summary>
    public class NpcDelegateHolder : IDelegateHolder, INpcDelegateHolder
    {
        #region Fields

        /// <summary>
        /// Indexed by (int)EActionType and sized to the number of enum members, so this scheme
        /// holds only while the member values run from 0 to count-1. Slots without a bound method
        /// stay null.
        /// </summary>
        private BehaviorAction.DelegateType[] m_actionDelegates;
        /// <summary>
        /// Only some actions have a cancel entry. Patrol_ReturnToPatrol gets action and attach
        /// delegates but no cancel, so GetActionCancelDelegate("Patrol_ReturnToPatrol") returns
        /// null and callers must accept null.
        /// </summary>
        private BehaviorAction.CancelDelegateType[] m_actionCancelDelegates;
        /// <summary>
        /// Shares the action index. Chase_LookLeftOftLastKnownRotationY and
        /// Chase_LookRightOftLastKnownRotationY point at the same attach method, and also at the
        /// same cancel method.
        /// </summary>
        private BehaviorAction.AttachDelegateType[] m_actionAttachDelegates;

        /// <summary>
        /// Indexed by (int)EActionParameterizedType. The same index selects the parameter type name
        /// in ParameterHelper's action array, and that index is the only link between a delegate
        /// and the kind of parameters object built for it.
        /// </summary>
        private BehaviorActionParameterized.DelegateType[] m_actionParameterizedDelegates;
        /// <summary>
        /// CreateActionParameterizedDelegates assigns no cancel delegate, so every slot of this
        /// array stays null.
        /// </summary>
        private BehaviorActionParameterized.CancelDelegateType[] m_actionParameterizedCancelDelegates;
        /// <summary>
        /// Only the Misc_Idle slot is assigned (to MiscActions.AttachIdle); every other slot stays
        /// null.
        /// </summary>
        private BehaviorActionParameterized.AttachDelegateType[] m_actionParameterizedAttachDelegates;

        /// <summary>
        /// Indexed by (int)EConditionalType. The Common, Combat and Target slots are filled only
        /// when the matching knowledge part is non-null, while the React, Flee, RangedCombat and
        /// Chase slots are filled with no such check.
        /// </summary>
        private Conditional.DelegateType[] m_conditionalDelegates;
        /// <summary>
        /// Indexed by (int)EConditionalParameterizedType. It is filled only from CommonKnowledge
        /// and TargetKnowledge, each behind its own null check.
        /// </summary>
        private ConditionalParameterized.DelegateType[] m_conditionalParameterizedDelegates;

        /// <summary>
        /// Created in the constructor before any delegate table is built, because every action
        /// entry and the unguarded conditional entries read one of its sub-containers.
        /// </summary>
        protected ActionsContainer m_actionsConditions;

        /// <summary>
        /// Initialised inline, so it already exists when the constructor asks it to create its
        /// target, combat and common parts. The conditional builders test each part for null before
        /// binding to it.
        /// </summary>
        protected CharacterKnowledgeContainer m_knowledge = new CharacterKnowledgeContainer();

        #endregion Fields


        #region Properties
        public ActionsContainer ActionsConditions { get { return m_actionsConditions; } }
        public CharacterKnowledgeContainer Knowledge { get { return m_knowledge; } }

        #endregion Properties

        /// <summary>
        /// Static, so its tables are built once, on first use, and shared by every holder. The
        /// arrays it hands out are these same instances, so writing into a returned array changes
        /// what every holder sees.
        /// </summary>
        private static class ParameterHelper
        {
            #region Static Fields
            /// <summary>
            /// Taken from Enum.GetNames, which sorts names by the members' underlying values rather
            /// than by declaration order.
            /// </summary>
            public static readonly string[] ParameterTypeNames = Enum.GetNames(typeof(EParametersType));
            /// <summary>
            /// Keyed by (int)EBehaviorType. Each value lists the member names of the enum that
            /// indexes that kind's delegate array, so position i names the delegate at slot i,
            /// provided the enum values run 0..count-1.
            /// </summary>
            public static readonly BBDictionary<int, String[]> DelegateMap;
            /// <summary>
            /// Holds keys only for the two parameterized behavior kinds. Each value maps a delegate
            /// index to the name of an EParametersType member.
            /// </summary>
            public static readonly BBDictionary<int, String[]> ParameterMap;

            /// <summary>
            /// Field initialisers run before the static constructor body, so this array already
            /// exists, with one null slot per EActionParameterizedType member, when the constructor
            /// fills it.
            /// </summary>
            private static readonly string[] m_actionParameters = new string[Enum.GetValues(typeof(EActionParameterizedType)).Length];
            /// <summary>
            /// Same layout as the action array, but counted over EConditionalParameterizedType.
            /// </summary>
            private static readonly string[] m_conditionalParameters = new string[Enum.GetValues(typeof(EConditionalParameterizedType)).Length];
            #endregion Static Fields

            #region Constructors
            /// <summary>
            /// Fills both name arrays first and only then places them in ParameterMap. The map
            /// holds the same array objects, so a slot left unset here is null there too. A new
            /// parameterized enum member therefore needs an entry here; otherwise the
            /// Create*ParameterContainer methods pass null to Enum.Parse, which throws.
            /// </summary>
            static ParameterHelper()
            {
                // Stores the text "FleeReasonParameters". CreateParameterContainer later parses
                // that text back and returns a new FleeReasonParameters for Flee_UpdateFleeSpeed.
                m_actionParameters[(int)EActionParameterizedType.Flee_UpdateFleeSpeed] = EParametersType.FleeReasonParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Flee_UpdateFleeTimer] = EParametersType.FleeReasonParameters.ToString();
                // One parameter type can serve several members. StateMachineParameters is used
                // here and by two of the conditionals below.
                m_actionParameters[(int)EActionParameterizedType.Misc_SetCharacterAwareness] = EParametersType.StateMachineParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Misc_IncreaseToNotoriety] = EParametersType.FloatParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Misc_SetDisguised] = EParametersType.BoolParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Misc_Idle] = EParametersType.IdleParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Misc_GetKilled] = EParametersType.MeleeParameters.ToString();
                m_actionParameters[(int)EActionParameterizedType.Misc_Turn] = EParametersType.TargetParameters.ToString();

                // Conditional entries go in their own array because the two parameterized enums
                // are numbered independently. The same index value refers to different members in
                // each.
                m_conditionalParameters[(int)EConditionalParameterizedType.Common_IsAffectedBySkill] = EParametersType.SkillParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Common_IsInInteractionCharacterMainState] = EParametersType.StateMachineParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Common_IsVictimType] = EParametersType.VictimParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Common_IsApproachedByAssassin] = EParametersType.InteractionReasonParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Target_PlayingTask] = EParametersType.AnimationTaskParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Target_MaxAngleVertical] = EParametersType.AngleParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Target_InParameterRange] = EParametersType.DetectionRangeParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Target_InParameterDistance] = EParametersType.DistanceParameters.ToString();
                m_conditionalParameters[(int)EConditionalParameterizedType.Target_InParameterMainState] = EParametersType.StateMachineParameters.ToString();

                // Only the parameterized kinds get entries here, so GetParameterNames returns null
                // for BehaviorAction and Conditional.
                ParameterMap = new BBDictionary<int, string[]> {
                                                                {(int)EBehaviorType.BehaviorActionParameterized, m_actionParameters},
                                                                {(int)EBehaviorType.ConditionalParameterized, m_conditionalParameters}
                                                               };
                // Each entry is a separate array from Enum.GetNames. A new member added to any of
                // these four enums therefore appears in the name list without changes here.
                DelegateMap = new BBDictionary<int, string[]> {
                                                               {(int)EBehaviorType.BehaviorAction, Enum.GetNames(typeof(EActionType))},
                                                               {(int)EBehaviorType.BehaviorActionParameterized, Enum.GetNames(typeof(EActionParameterizedType))},
                                                               {(int)EBehaviorType.Conditional, Enum.GetNames(typeof(EConditionalType))},
                                                               {(int)EBehaviorType.ConditionalParameterized, Enum.GetNames(typeof(EConditionalParameterizedType))}
                                                              };
            }
            #endregion Constructors
        }

        #region Constructors

        /// <summary>
        /// Order matters. The knowledge parts must exist before the conditional builders test and
        /// bind them. The actions container must exist before all builders that read its
        /// sub-containers, because binding a method group to a null object fails.
        /// </summary>
        public NpcDelegateHolder(NpcTreeHolder _npcTreeHolder)
        {
            m_knowledge.CreateTargetKnowledge(_npcTreeHolder);
            m_knowledge.CreateCombatKnowledge(_npcTreeHolder);
            m_knowledge.CreateCommonKnowledge(_npcTreeHolder);
            m_actionsConditions = new ActionsContainer(_npcTreeHolder);

            // The four builders do not depend on each other. Each allocates its own arrays before
            // filling them, so every getter works once the constructor returns.
            CreateActionDelegates();
            CreateActionParameterizedDelegates();
            CreateConditionalDelegates();
            CreateConditionalParameterizedDelegates();
        }

        #endregion Constructors

        #region Interface Implementations

        #region Abstraction Functions

        /// <summary>
        /// Gets its result in two steps: Enum.Parse turns the exact member name into its value, and
        /// that value is the array index. An unknown name makes Enum.Parse throw ArgumentException,
        /// and a null name throws ArgumentNullException. A known name with no bound delegate
        /// returns null.
        /// </summary>
        public BehaviorAction.DelegateType GetActionDelegate(string _name)
        {
            int index = ConvertActionStringToIndex(_name);
            return m_actionDelegates[index];
        }

        /// <summary>
        /// Uses the same index as GetActionDelegate, so one name selects the action and its
        /// matching cancel entry. For example, "Chase_InspectHidingSpot" yields
        /// CancelInspectHidingSpot and "Chase_Wait" yields null.
        /// </summary>
        public BehaviorAction.CancelDelegateType GetActionCancelDelegate(string _name)
        {
            int index = ConvertActionStringToIndex(_name);
            return m_actionCancelDelegates[index];
        }

        /// <summary>
        /// For example, "Flee_Flee" yields AttachCrowdFlee. Names without an attach entry yield
        /// null; GetDefaultAttachDelegate supplies a patrol attach delegate through a separate
        /// call.
        /// </summary>
        public BehaviorAction.AttachDelegateType GetActionAttachDelegate(string _name)
        {
            int index = ConvertActionStringToIndex(_name);
            return m_actionAttachDelegates[index];
        }

        /// <summary>
        /// Parses against EActionParameterizedType, not EActionType, so a plain action name such as
        /// "Patrol_Patrol" throws here unless this enum also declares that member.
        /// </summary>
        public BehaviorActionParameterized.DelegateType GetActionParameterizedDelegate(string _name)
        {
            int index = ConvertActionParameterizedStringToIndex(_name);
            return m_actionParameterizedDelegates[index];
        }

        /// <summary>
        /// Returns null for any name that parses, because no parameterized cancel delegate is
        /// assigned in this class.
        /// </summary>
        public BehaviorActionParameterized.CancelDelegateType GetActionParameterizedCancelDelegate(string _name)
        {
            int index = ConvertActionParameterizedStringToIndex(_name);
            return m_actionParameterizedCancelDelegates[index];
        }

        /// <summary>
        /// Returns a non-null result only for "Misc_Idle".
        /// </summary>
        public BehaviorActionParameterized.AttachDelegateType GetActionParameterizedAttachDelegate(string _name)
        {
            int index = ConvertActionParameterizedStringToIndex(_name);
            return m_actionParameterizedAttachDelegates[index];
        }

        /// <summary>
        /// For a Common, Combat or Target name, returns null when the matching knowledge part was
        /// null at construction.
        /// </summary>
        public Conditional.DelegateType GetConditionalDelegate(string _name)
        {
            int index = ConvertConditionalStringToIndex(_name);
            return m_conditionalDelegates[index];
        }

        /// <summary>
        /// Parses against EConditionalParameterizedType, so only Common and Target entries can be
        /// non-null.
        /// </summary>
        public ConditionalParameterized.DelegateType GetConditionalParameterizedDelegate(string _name)
        {
            int index = ConvertConditionalParameterizedStringToIndex(_name);
            return m_conditionalParameterizedDelegates[index];
        }

        /// <summary>
        /// Takes the delegate index, not a name. For example,
        /// (int)EActionParameterizedType.Misc_SetDisguised selects "BoolParameters" and returns a
        /// new BoolParameters. An index past the array end throws IndexOutOfRangeException. An
        /// index whose slot was never set passes null on, and Enum.Parse then throws
        /// ArgumentNullException.
        /// </summary>
        public IParameterContainer CreateActionParameterContainer(int _index)
        {
            string[] actionParameters = ParameterHelper.ParameterMap[(int)EBehaviorType.BehaviorActionParameterized];
            return CreateParameterContainer(actionParameters[_index]);
        }

        /// <summary>
        /// Works the same way over the conditional array. For example,
        /// (int)EConditionalParameterizedType.Target_MaxAngleVertical gives "AngleParameters" and a
        /// new AngleParameters.
        /// </summary>
        public IParameterContainer CreateConditionalParameterContainer(int _index)
        {
            string[] conditionalParameters = ParameterHelper.ParameterMap[(int)EBehaviorType.ConditionalParameterized];
            return CreateParameterContainer(conditionalParameters[_index]);
        }

        /// <summary>
        /// Every call builds a new object, so two nodes never receive the same parameter instance
        /// from this method. Parsing is case-sensitive, and a name that is not an EParametersType
        /// member throws. AlertLevelParameters has a case here even though no ParameterHelper slot
        /// names it, so it is reached only by passing its name directly.
        /// </summary>
        public IParameterContainer CreateParameterContainer(string _parameterName)
        {
            EParametersType parametersType = (EParametersType)Enum.Parse(typeof(EParametersType), _parameterName);
            switch (parametersType)
            {
                case EParametersType.AlertLevelParameters:
                    return new AlertLevelParameters();
                case EParametersType.DetectionRangeParameters:
                    return new DetectionRangeParameters();
                case EParametersType.DistanceParameters:
                    return new DistanceParameters();
                case EParametersType.SkillParameters:
                    return new SkillParameters();
                case EParametersType.StateMachineParameters:
                    return new StateMachineParameters();
                case EParametersType.FleeReasonParameters:
                    return new FleeReasonParameters();
                case EParametersType.FloatParameters:
                    return new FloatParameters();
                case EParametersType.BoolParameters:
                    return new BoolParameters();
                case EParametersType.IdleParameters:
                    return new IdleParameters();
                case EParametersType.MeleeParameters:
                    return new MeleeParameters();
                case EParametersType.TargetParameters:
                    return new TargetParameters();
                case EParametersType.AnimationTaskParameters:
                    return new Actions.Parameters.AnimationTaskParameters();
                case EParametersType.AngleParameters:
                    return new AngleParameters();
                case EParametersType.VictimParameters:
                    return new VictimParameters();
                case EParametersType.InteractionReasonParameters:
                    return new InteractionReasonParameters();
                // Also reached with a numeric string such as "99", which Enum.Parse accepts even
                // when no member has that value. The caller then receives null instead of an
                // exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of ConvertActionStringToIndex. Casting to an enum does not check the range, so
        /// an index with no member, such as 9999, comes back as the text "9999" instead of failing.
        /// </summary>
        public string ConvertActionIndexToString(int _index)
        {
            EActionType type = (EActionType)_index;
            return type.ToString();
        }

        /// <summary>
        /// Same unchecked cast as ConvertActionIndexToString, over EActionParameterizedType.
        /// </summary>
        public string ConvertActionParameterizedIndexToString(int _index)
        {
            EActionParameterizedType type = (EActionParameterizedType)_index;
            return type.ToString();
        }

        /// <summary>
        /// Same unchecked cast, over EConditionalType.
        /// </summary>
        public string ConvertConditionalIndexToString(int _index)
        {
            EConditionalType type = (EConditionalType)_index;
            return type.ToString();
        }

        /// <summary>
        /// Same unchecked cast, over EConditionalParameterizedType.
        /// </summary>
        public string ConvertConditionalParameterizedIndexToString(int _index)
        {
            EConditionalParameterizedType type = (EConditionalParameterizedType)_index;
            return type.ToString();
        }

        /// <summary>
        /// Enum.Parse also accepts the number itself as text. "3" returns 3 whether or not a member
        /// has that value, and a large number then falls outside the arrays read by the Get
        /// methods.
        /// </summary>
        public int ConvertActionStringToIndex(string _name)
        {
            EActionType type = (EActionType)Enum.Parse(typeof(EActionType), _name);
            return (int)type;
        }

        /// <summary>
        /// Same parse as ConvertActionStringToIndex, over EActionParameterizedType. Its result
        /// indexes both the parameterized delegate arrays and ParameterHelper's action array.
        /// </summary>
        public int ConvertActionParameterizedStringToIndex(string _name)
        {
            EActionParameterizedType type = (EActionParameterizedType)Enum.Parse(typeof(EActionParameterizedType), _name);
            return (int)type;
        }

        /// <summary>
        /// Same parse, over EConditionalType.
        /// </summary>
        public int ConvertConditionalStringToIndex(string _name)
        {
            EConditionalType type = (EConditionalType)Enum.Parse(typeof(EConditionalType), _name);
            return (int)type;
        }

        /// <summary>
        /// Same parse, over EConditionalParameterizedType. Its result indexes ParameterHelper's
        /// conditional array as well.
        /// </summary>
        public int ConvertConditionalParameterizedStringToIndex(string _name)
        {
            EConditionalParameterizedType type = (EConditionalParameterizedType)Enum.Parse(typeof(EConditionalParameterizedType), _name);
            return (int)type;
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy.
        /// </summary>
        public string[] GetParameterTypeNames()
        {
            return ParameterHelper.ParameterTypeNames;
        }

        /// <summary>
        /// Tests ContainsKey first, so any EBehaviorType outside the four registered kinds yields
        /// null.
        /// </summary>
        public string[] GetDelegateNames(EBehaviorType _behaviorType)
        {
            return ParameterHelper.DelegateMap.ContainsKey((int)_behaviorType) ? ParameterHelper.DelegateMap[(int)_behaviorType] : null;
        }

        /// <summary>
        /// Non-null only for BehaviorActionParameterized and ConditionalParameterized. Entries
        /// inside the returned array are null for members ParameterHelper did not assign.
        /// </summary>
        public string[] GetParameterNames(EBehaviorType _behaviorType)
        {
            return ParameterHelper.ParameterMap.ContainsKey((int)_behaviorType) ? ParameterHelper.ParameterMap[(int)_behaviorType] : null;
        }

        /// <summary>
        /// Bound to this holder's PatrolActions but stored in no table, so no name lookup can reach
        /// it.
        /// </summary>
        public BehaviorAction.AttachDelegateType GetDefaultAttachDelegate()
        {
            return m_actionsConditions.PatrolActions.AttachDefault;
        }
        #endregion Abstraction Functions

        #endregion Interface Implementations

        #region Methods

        #region Create

        /// <summary>
        /// Allocates all three action arrays at the enum's size, then fills only the slots that
        /// have a method. Patrol_Patrol is the one pattern with all three kinds set. Every source
        /// is a sub-container of m_actionsConditions, so that field must be set before this runs.
        /// </summary>
        private void CreateActionDelegates()
        {
            m_actionDelegates = new BehaviorAction.DelegateType[Enum.GetValues(typeof(EActionType)).Length];
            m_actionCancelDelegates = new BehaviorAction.CancelDelegateType[Enum.GetValues(typeof(EActionType)).Length];
            m_actionAttachDelegates = new BehaviorAction.AttachDelegateType[Enum.GetValues(typeof(EActionType)).Length];

            m_actionDelegates[(int)EActionType.Patrol_Patrol] = m_actionsConditions.PatrolActions.ActionPatrol;
            m_actionCancelDelegates[(int)EActionType.Patrol_Patrol] = m_actionsConditions.PatrolActions.CancelPatrol;
            m_actionAttachDelegates[(int)EActionType.Patrol_Patrol] = m_actionsConditions.PatrolActions.AttachPatrol;

            m_actionDelegates[(int)EActionType.Patrol_ReturnToPatrol] = m_actionsConditions.PatrolActions.ActionReturnToPatrol;
            m_actionAttachDelegates[(int)EActionType.Patrol_ReturnToPatrol] = m_actionsConditions.PatrolActions.AttachReturnToPatrol;

            m_actionDelegates[(int)EActionType.Chase_ApproachTarget] = m_actionsConditions.ChaseActions.ActionApproachTarget;
            m_actionAttachDelegates[(int)EActionType.Chase_ApproachTarget] = m_actionsConditions.ChaseActions.AttachApproachTarget;
            m_actionCancelDelegates[(int)EActionType.Chase_ApproachTarget] = m_actionsConditions.ChaseActions.CancelApproachTarget;

            // Chase_Wait and Chase_TurnInLastKnownRotationY get an action delegate only.
            m_actionDelegates[(int)EActionType.Chase_Wait] = m_actionsConditions.ChaseActions.ActionWait;
            m_actionDelegates[(int)EActionType.Chase_TurnInLastKnownRotationY] = m_actionsConditions.ChaseActions.ActionTurnInLastKnownRotationY;

            // The enum member is spelled LookLeftOft while the method is spelled LookLeftOf.
            // Lookups must use the enum spelling.
            m_actionDelegates[(int)EActionType.Chase_LookLeftOftLastKnownRotationY] = m_actionsConditions.ChaseActions.ActionLookLeftOfLastKnownRotationY;
            m_actionAttachDelegates[(int)EActionType.Chase_LookLeftOftLastKnownRotationY] = m_actionsConditions.ChaseActions.AttachLookAroundLastKnownRotationY;
            m_actionCancelDelegates[(int)EActionType.Chase_LookLeftOftLastKnownRotationY] = m_actionsConditions.ChaseActions.CancelLookAroundLastKnownRotationY;

            // Attaches and cancels through the same methods as the left look, so both directions
            // go through one pair of handlers.
            m_actionDelegates[(int)EActionType.Chase_LookRightOftLastKnownRotationY] = m_actionsConditions.ChaseActions.ActionLookRightOfLastKnownRotationY;
            m_actionAttachDelegates[(int)EActionType.Chase_LookRightOftLastKnownRotationY] = m_actionsConditions.ChaseActions.AttachLookAroundLastKnownRotationY;
            m_actionCancelDelegates[(int)EActionType.Chase_LookRightOftLastKnownRotationY] = m_actionsConditions.ChaseActions.CancelLookAroundLastKnownRotationY;

            m_actionDelegates[(int)EActionType.Chase_Combat] = m_actionsConditions.ChaseActions.ActionCombat;

            m_actionDelegates[(int)EActionType.Chase_UnsheathMelee] = m_actionsConditions.ChaseActions.ActionUnsheathMelee;
            m_actionDelegates[(int)EActionType.Chase_SheathMelee] = m_actionsConditions.ChaseActions.ActionSheathMelee;
            m_actionDelegates[(int)EActionType.Chase_ClearHidingSpots] = m_actionsConditions.ChaseActions.ActionClearHidingSpots;
            m_actionDelegates[(int)EActionType.Chase_CollectHidingSpots] = m_actionsConditions.ChaseActions.ActionCollectHidingSpots;
            m_actionDelegates[(int)EActionType.Chase_ChooseHidingSpot] = m_actionsConditions.ChaseActions.ActionChooseHidingSpot;
            m_actionDelegates[(int)EActionType.Chase_MoveToHidingSpot] = m_actionsConditions.ChaseActions.ActionMoveToHidingSpot;
            m_actionDelegates[(int)EActionType.Chase_InspectHidingSpot] = m_actionsConditions.ChaseActions.ActionInspectHidingSpot;
            // Of the hiding-spot steps, only inspection has a cancel delegate.
            m_actionCancelDelegates[(int)EActionType.Chase_InspectHidingSpot] = m_actionsConditions.ChaseActions.CancelInspectHidingSpot;

            // Unsheathing the ranged weapon has a cancel delegate but no attach delegate; aiming
            // has all three.
            m_actionDelegates[(int)EActionType.RangedCombat_UnsheathRanged] = m_actionsConditions.RangedCombatActions.ActionUnsheathRanged;
            m_actionCancelDelegates[(int)EActionType.RangedCombat_UnsheathRanged] = m_actionsConditions.RangedCombatActions.CancelUnsheathRanged;

            m_actionDelegates[(int)EActionType.RangedCombat_AimWithRanged] = m_actionsConditions.RangedCombatActions.ActionAimWithRanged;
            m_actionAttachDelegates[(int)EActionType.RangedCombat_AimWithRanged] = m_actionsConditions.RangedCombatActions.AttachAimWithRanged;
            m_actionCancelDelegates[(int)EActionType.RangedCombat_AimWithRanged] = m_actionsConditions.RangedCombatActions.CancelAimWithRanged;

            m_actionDelegates[(int)EActionType.RangedCombat_ShootWithRanged] = m_actionsConditions.RangedCombatActions.ActionShootWithRanged;

            m_actionDelegates[(int)EActionType.RangedCombat_ThrowDagger] = m_actionsConditions.RangedCombatActions.ActionThrowDagger;

            m_actionDelegates[(int)EActionType.RangedCombat_Strafe] = m_actionsConditions.RangedCombatActions.ActionStrafe;

            // All React entries are action-only. The React conditionals bound at the end of
            // CreateConditionalDelegates come from the same ReactOnTargetActions object.
            m_actionDelegates[(int)EActionType.React_UpdatePushDelay] = m_actionsConditions.ReactOnTargetActions.ActionUpdatePushDelay;
            m_actionDelegates[(int)EActionType.React_StartApproachTimer] = m_actionsConditions.ReactOnTargetActions.ActionStartApproachTimer;
            m_actionDelegates[(int)EActionType.React_ApproachTargetForPush] = m_actionsConditions.ReactOnTargetActions.ActionApproachTargetForPush;
            m_actionDelegates[(int)EActionType.React_Push] = m_actionsConditions.ReactOnTargetActions.ActionPush;
            m_actionDelegates[(int)EActionType.React_Dismiss] = m_actionsConditions.ReactOnTargetActions.ActionDismiss;
            m_actionDelegates[(int)EActionType.React_StareAtTarget] = m_actionsConditions.ReactOnTargetActions.ActionStareAtTarget;
            m_actionDelegates[(int)EActionType.React_RestartWaitAfterStare] = m_actionsConditions.ReactOnTargetActions.ActionRestartWaitAfterStare;

            m_actionDelegates[(int)EActionType.Sidetracked_SweetMusicLureReaction] = m_actionsConditions.SidetrackedActions.ActionSweetMusicLureReaction;
            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetSweetMusic] = m_actionsConditions.SidetrackedActions.ActionApproachTargetSweetMusic;

            // The enum member ends in LureReaction, while the bound method is
            // ActionJackInTheBoxReaction.
            m_actionDelegates[(int)EActionType.Sidetracked_JackInTheBoxLureReaction] = m_actionsConditions.SidetrackedActions.ActionJackInTheBoxReaction;
            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetJackInTheBox] = m_actionsConditions.SidetrackedActions.ActionApproachTargetJackInTheBox;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_ApproachTargetJackInTheBox] = m_actionsConditions.SidetrackedActions.AttachApproachTargetJackInTheBox;

            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetSeduced] = m_actionsConditions.SidetrackedActions.ActionApproachTargetSeduced;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_ApproachTargetSeduced] = m_actionsConditions.SidetrackedActions.AttachApproachTargetSeduced;
            m_actionDelegates[(int)EActionType.Sidetracked_IdleAtTargetSeduced] = m_actionsConditions.SidetrackedActions.ActionIdleAtTargetSeduced;
            m_actionCancelDelegates[(int)EActionType.Sidetracked_IdleAtTargetSeduced] = m_actionsConditions.SidetrackedActions.CancelIdleAtTargetSeduced;

            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetGreedy] = m_actionsConditions.SidetrackedActions.ActionApproachTargetGreedy;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_ApproachTargetGreedy] = m_actionsConditions.SidetrackedActions.AttachApproachTargetGreedy;
            m_actionDelegates[(int)EActionType.Sidetracked_IdleAtTargetGreedy] = m_actionsConditions.SidetrackedActions.ActionIdleAtTargetGreedy;

            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetStickyBombPanic] = m_actionsConditions.SidetrackedActions.ActionApproachTargetStickyBombPanic;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_ApproachTargetStickyBombPanic] = m_actionsConditions.SidetrackedActions.AttachApproachTargetStickyBombPanic;
            m_actionDelegates[(int)EActionType.Sidetracked_IdleAtTargetStickyBombPanic] = m_actionsConditions.SidetrackedActions.ActionIdleAtTargetStickyBombPanic;

            // The threat-victim approach and idle are the only Sidetracked entries with all three
            // delegate kinds. The idle's attach is set before its action, which does not matter
            // because each slot is independent.
            m_actionDelegates[(int)EActionType.Sidetracked_ShoutAtEscortee] = m_actionsConditions.SidetrackedActions.ActionShoutAtEscortee;
            m_actionDelegates[(int)EActionType.Sidetracked_ApproachTargetThreatVictim] = m_actionsConditions.SidetrackedActions.ActionApproachTargetThreatVictim;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_ApproachTargetThreatVictim] = m_actionsConditions.SidetrackedActions.AttachApproachTargetThreatVictim;
            m_actionCancelDelegates[(int)EActionType.Sidetracked_ApproachTargetThreatVictim] = m_actionsConditions.SidetrackedActions.CancelApproachTargetThreatVictim;
            m_actionAttachDelegates[(int)EActionType.Sidetracked_IdleAtTargetThreatVictim] = m_actionsConditions.SidetrackedActions.AttachIdleAtTargetThreatVictim;
            m_actionDelegates[(int)EActionType.Sidetracked_IdleAtTargetThreatVictim] = m_actionsConditions.SidetrackedActions.ActionIdleAtTargetThreatVictim;
            m_actionCancelDelegates[(int)EActionType.Sidetracked_IdleAtTargetThreatVictim] = m_actionsConditions.SidetrackedActions.CancelIdleAtTargetThreatVictim;
            // These enum members include an Action prefix, so lookup names must read, for example,
            // "Sidetracked_ActionKillEscortee".
            m_actionDelegates[(int)EActionType.Sidetracked_ActionKillEscortee] = m_actionsConditions.SidetrackedActions.ActionKillEscortee;
            m_actionDelegates[(int)EActionType.Sidetracked_ActionKillCaptive] = m_actionsConditions.SidetrackedActions.ActionKillCaptive;
            m_actionDelegates[(int)EActionType.Sidetracked_RegisterVictimDead] = m_actionsConditions.SidetrackedActions.ActionRegisterVictimDead;
            m_actionDelegates[(int)EActionType.Sidetracked_EndThreatening] = m_actionsConditions.SidetrackedActions.ActionEndThreatening;

            m_actionDelegates[(int)EActionType.Mission_ApproachMissionAlertedTarget] = m_actionsConditions.MissionActions.ActionApproachMissionAlertedTarget;
            m_actionAttachDelegates[(int)EActionType.Mission_ApproachMissionAlertedTarget] = m_actionsConditions.MissionActions.AttachApproachMissionAlertedTarget;

            // The enum member is Flee_Flee, while all three bound methods are the CrowdFlee ones.
            m_actionDelegates[(int)EActionType.Flee_Flee] = m_actionsConditions.FleeActions.ActionCrowdFlee;
            m_actionAttachDelegates[(int)EActionType.Flee_Flee] = m_actionsConditions.FleeActions.AttachCrowdFlee;
            m_actionCancelDelegates[(int)EActionType.Flee_Flee] = m_actionsConditions.FleeActions.CancelCrowdFlee;

            m_actionDelegates[(int)EActionType.Flee_EnemyFleeFromCombat] = m_actionsConditions.FleeActions.ActionEnemyFleeFromCombat;
            m_actionDelegates[(int)EActionType.Flee_EnemyWait] = m_actionsConditions.FleeActions.ActionEnemyWait;
            m_actionDelegates[(int)EActionType.Flee_AlarmNearGuards] = m_actionsConditions.FleeActions.ActionAlarmNearGuards;

            // The Courtesan methods lack the Action prefix used elsewhere, and both entries carry
            // cancel delegates.
            m_actionDelegates[(int)EActionType.Courtesan_SeduceWalk] = m_actionsConditions.CourtesanActions.SeduceWalk;
            m_actionCancelDelegates[(int)EActionType.Courtesan_SeduceWalk] = m_actionsConditions.CourtesanActions.CancelSeduceWalk;
            m_actionDelegates[(int)EActionType.Courtesan_SeduceGuards] = m_actionsConditions.CourtesanActions.SeduceGuards;
            m_actionCancelDelegates[(int)EActionType.Courtesan_SeduceGuards] = m_actionsConditions.CourtesanActions.CancelSeduceGuards;

            m_actionDelegates[(int)EActionType.Misc_RestartAlarmedActivity] = m_actionsConditions.MiscActions.ActionRestartAlarmedActivity;

            m_actionDelegates[(int)EActionType.Misc_UpdateLastKnownPosition] = m_actionsConditions.MiscActions.ActionUpdateLastKnownPosition;

            m_actionDelegates[(int)EActionType.Misc_PlayerShouldExitHidingSpot] = m_actionsConditions.MiscActions.ActionPlayerShouldExitHidingSpot;
            m_actionDelegates[(int)EActionType.Misc_GetExecutedOnGround] = m_actionsConditions.MiscActions.ActionGetExecutedOnGround;
        }

        /// <summary>
        /// Uses the same allocate-then-fill pattern, with only the Flee and Misc sub-containers
        /// supplying parameterized actions.
        /// </summary>
        private void CreateActionParameterizedDelegates()
        {
            m_actionParameterizedDelegates = new BehaviorActionParameterized.DelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];
            m_actionParameterizedCancelDelegates = new BehaviorActionParameterized.CancelDelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];
            m_actionParameterizedAttachDelegates = new BehaviorActionParameterized.AttachDelegateType[Enum.GetValues(typeof(EActionParameterizedType)).Length];

            // Each delegate here must be able to read the parameter type ParameterHelper assigns
            // to the same enum member. For example, Flee_UpdateFleeSpeed is given FleeReasonParameters there.
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Flee_UpdateFleeSpeed] = m_actionsConditions.FleeActions.ActionUpdateFleeSpeed;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Flee_UpdateFleeTimer] = m_actionsConditions.FleeActions.ActionUpdateFleeTimer;

            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_SetCharacterAwareness] = m_actionsConditions.MiscActions.ActionSetCharacterAwareness;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_IncreaseToNotoriety] = m_actionsConditions.MiscActions.ActionIncreaseToNotoriety;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_SetDisguised] = m_actionsConditions.MiscActions.ActionSetDisguised;
            m_actionParameterizedAttachDelegates[(int)EActionParameterizedType.Misc_Idle] = m_actionsConditions.MiscActions.AttachIdle;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_Idle] = m_actionsConditions.MiscActions.ActionIdle;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_GetKilled] = m_actionsConditions.MiscActions.ActionGetKilled;
            m_actionParameterizedDelegates[(int)EActionParameterizedType.Misc_Turn] = m_actionsConditions.MiscActions.ActionTurn;
        }

        /// <summary>
        /// Each knowledge-backed group is behind a null check, so a missing part leaves its slots
        /// null instead of failing the constructor. The action-backed groups at the end have no
        /// check and depend on m_actionsConditions and its sub-containers.
        /// </summary>
        private void CreateConditionalDelegates()
        {
            m_conditionalDelegates = new Conditional.DelegateType[Enum.GetValues(typeof(EConditionalType)).Length];

            if (m_knowledge.CommonKnowledge != null)
            {
                m_conditionalDelegates[(int)EConditionalType.Common_IsAttached] = m_knowledge.CommonKnowledge.IsAttached;

                m_conditionalDelegates[(int)EConditionalType.Common_CanActCommon] = m_knowledge.CommonKnowledge.CanActCommon;
                m_conditionalDelegates[(int)EConditionalType.Common_IsDisguised] = m_knowledge.CommonKnowledge.IsDisguised;
                m_conditionalDelegates[(int)EConditionalType.Common_IsEnemy] = m_knowledge.CommonKnowledge.IsEnemy;
                m_conditionalDelegates[(int)EConditionalType.Common_IsDead] = m_knowledge.CommonKnowledge.IsDead;
                m_conditionalDelegates[(int)EConditionalType.Common_IsUnconscious] = m_knowledge.CommonKnowledge.IsUnconscious;
                m_conditionalDelegates[(int)EConditionalType.Common_IsInNormalCondition] = m_knowledge.CommonKnowledge.IsInNormalCondition;
                m_conditionalDelegates[(int)EConditionalType.Common_IsJackBoxed] = m_knowledge.CommonKnowledge.IsJackBoxed;
                m_conditionalDelegates[(int)EConditionalType.Common_IsSeducing] = m_knowledge.CommonKnowledge.IsSeducing;
                m_conditionalDelegates[(int)EConditionalType.Common_IsSeduced] = m_knowledge.CommonKnowledge.IsSeduced;
                m_conditionalDelegates[(int)EConditionalType.Common_IsGreedy] = m_knowledge.CommonKnowledge.IsGreedy;
                m_conditionalDelegates[(int)EConditionalType.Common_IsConfused] = m_knowledge.CommonKnowledge.IsConfused;
                m_conditionalDelegates[(int)EConditionalType.Common_IsLuredBySweetMusic] = m_knowledge.CommonKnowledge.IsLuredBySweetMusic;
                m_conditionalDelegates[(int)EConditionalType.Common_IsStickyBombPaniced] = m_knowledge.CommonKnowledge.IsStickyBombPaniced;
                m_conditionalDelegates[(int)EConditionalType.Common_IsThreateningVictim] = m_knowledge.CommonKnowledge.IsThreateningVictim;
                m_conditionalDelegates[(int)EConditionalType.Common_IsVictimThreatened] = m_knowledge.CommonKnowledge.IsVictimThreatened;
                m_conditionalDelegates[(int)EConditionalType.Common_IsFleeingFromCombat] = m_knowledge.CommonKnowledge.IsFleeingFromCombat;
                m_conditionalDelegates[(int)EConditionalType.Common_IsFleeingFromCombatViral] = m_knowledge.CommonKnowledge.IsFleeingFromCombatViral;
                m_conditionalDelegates[(int)EConditionalType.Common_IsWalkingFromCombat] = m_knowledge.CommonKnowledge.IsWalkingFromCombat;
                m_conditionalDelegates[(int)EConditionalType.Common_IsCaptured] = m_knowledge.CommonKnowledge.IsCaptured;
                m_conditionalDelegates[(int)EConditionalType.Common_IsFleeingFromCapture] = m_knowledge.CommonKnowledge.IsFleeingFromCapture;
                m_conditionalDelegates[(int)EConditionalType.Common_IsSilenced] = m_knowledge.CommonKnowledge.IsSilenced;
                // The enum member ends in Assassinated, while the method ends in Assasinated.
                // Lookups use the enum spelling.
                m_conditionalDelegates[(int)EConditionalType.Common_IsApproachedToBeAssassinated] = m_knowledge.CommonKnowledge.IsApproachedToBeAssasinated;
                m_conditionalDelegates[(int)EConditionalType.Common_AwarenessLow] = m_knowledge.CommonKnowledge.AwarenessLow;
                // The enum member is spelled Common_AwarnessHigh, so that is the name a lookup
                // must pass.
                m_conditionalDelegates[(int)EConditionalType.Common_AwarnessHigh] = m_knowledge.CommonKnowledge.AwarenessHigh;
                m_conditionalDelegates[(int)EConditionalType.Common_Alarmed] = m_knowledge.CommonKnowledge.Alarmed;
                m_conditionalDelegates[(int)EConditionalType.Common_TargetExposedInClosedRange] = m_knowledge.CommonKnowledge.TargetExposedInClosedRange;

                m_conditionalDelegates[(int)EConditionalType.Common_IsWithinExtendedRangeOfPatrolPosition] = m_knowledge.CommonKnowledge.IsWithinExtendedRangeOfPatrolPosition;
                m_conditionalDelegates[(int)EConditionalType.Common_IsInCameraLOS] = m_knowledge.CommonKnowledge.IsInCameraLOS;

                // MISSIONS
                m_conditionalDelegates[(int)EConditionalType.Common_IsVictimAttacked] = m_knowledge.CommonKnowledge.IsVictimAttacked;
                m_conditionalDelegates[(int)EConditionalType.Common_IsThreateningFinalized] = m_knowledge.CommonKnowledge.IsThreateningFinalized;
                m_conditionalDelegates[(int)EConditionalType.Common_IsVictimHit] = m_knowledge.CommonKnowledge.IsVictimHit;
                m_conditionalDelegates[(int)EConditionalType.Common_HasArrivedAtVictim] = m_knowledge.CommonKnowledge.HasArrivedAtVictim;
            }

            // Combat slots stay null when CombatKnowledge is null.
            if (m_knowledge.CombatKnowledge != null)
            {
                m_conditionalDelegates[(int)EConditionalType.Combat_Active] = m_knowledge.CombatKnowledge.CombatActive;

                m_conditionalDelegates[(int)EConditionalType.Combat_InCombat] = m_knowledge.CombatKnowledge.InCombat;
                m_conditionalDelegates[(int)EConditionalType.Combat_HasRangedWeapon] = m_knowledge.CombatKnowledge.HasRangedWeapon;
                m_conditionalDelegates[(int)EConditionalType.Combat_HasBow] = m_knowledge.CombatKnowledge.HasBow;
                m_conditionalDelegates[(int)EConditionalType.Combat_HasCrossbow] = m_knowledge.CombatKnowledge.HasCrossbow;
                m_conditionalDelegates[(int)EConditionalType.Combat_IsRangedSheathed] = m_knowledge.CombatKnowledge.IsRangedSheathed;
                m_conditionalDelegates[(int)EConditionalType.Combat_MeleeWeaponUnsheathedChoosen] = m_knowledge.CombatKnowledge.MeleeWeaponUnsheathedChoosen;

                m_conditionalDelegates[(int)EConditionalType.Combat_DidSeeBombExplosion] = m_knowledge.CombatKnowledge.DidSeeBombExplosion;
                m_conditionalDelegates[(int)EConditionalType.Combat_ConflictCountBelowCap] = m_knowledge.CombatKnowledge.ConflictCountBelowCap;
            }
            // Target slots likewise stay null when TargetKnowledge is null.
            if (m_knowledge.TargetKnowledge != null)
            {
                m_conditionalDelegates[(int)EConditionalType.Target_InAlertedOrExposed] = m_knowledge.TargetKnowledge.TargetInAlertedOrExposed;
                m_conditionalDelegates[(int)EConditionalType.Target_InAlerted] = m_knowledge.TargetKnowledge.TargetInAlerted;
                m_conditionalDelegates[(int)EConditionalType.Target_ChasedByEnemies] = m_knowledge.TargetKnowledge.TargetChasedByEnemies;
                m_conditionalDelegates[(int)EConditionalType.Target_HidingInObject] = m_knowledge.TargetKnowledge.TargetHidingInObject;
                m_conditionalDelegates[(int)EConditionalType.Target_Hiding] = m_knowledge.TargetKnowledge.TargetHiding;
                m_conditionalDelegates[(int)EConditionalType.Target_Running] = m_knowledge.TargetKnowledge.TargetRunning;
                m_conditionalDelegates[(int)EConditionalType.Target_InDisguise] = m_knowledge.TargetKnowledge.TargetInDisguise;
                m_conditionalDelegates[(int)EConditionalType.Target_InRestrictedArea] = m_knowledge.TargetKnowledge.TargetInRestrictedArea;
                m_conditionalDelegates[(int)EConditionalType.Target_Dead] = m_knowledge.TargetKnowledge.TargetDead;
                m_conditionalDelegates[(int)EConditionalType.Target_Attackable] = m_knowledge.TargetKnowledge.TargetAttackable;
                m_conditionalDelegates[(int)EConditionalType.Target_IsPerformingStrikingAssasination] = m_knowledge.TargetKnowledge.TargetIsPerformingStrikingAssasination;
                m_conditionalDelegates[(int)EConditionalType.Target_IsInCombatDistance] = m_knowledge.TargetKnowledge.IsTargetInCombatDistance;
                m_conditionalDelegates[(int)EConditionalType.Target_EagleVisionIsActive] = m_knowledge.TargetKnowledge.TargetEagleVisionIsActive;
                m_conditionalDelegates[(int)EConditionalType.Target_InRangeNotHiding] = m_knowledge.TargetKnowledge.TargetInRangeNotHiding;
            }

            // Bound to the same ReactOnTargetActions instance as the React action delegates built
            // earlier, so the actions and these checks act on one object.
            m_conditionalDelegates[(int)EConditionalType.React_IsPushOrTurnPlaying] = m_actionsConditions.ReactOnTargetActions.IsPushOrTurnPlaying;
            m_conditionalDelegates[(int)EConditionalType.React_IsDismissOrTurnPlaying] = m_actionsConditions.ReactOnTargetActions.IsDismissOrTurnPlaying;
            m_conditionalDelegates[(int)EConditionalType.React_IsPushDelayFinished] = m_actionsConditions.ReactOnTargetActions.IsPushDelayFinished;
            m_conditionalDelegates[(int)EConditionalType.React_IsPushApproachFinished] = m_actionsConditions.ReactOnTargetActions.IsPushApproachFinished;
            m_conditionalDelegates[(int)EConditionalType.React_IsDismissCooldownRunning] = m_actionsConditions.ReactOnTargetActions.IsDismissCooldownRunning;
            m_conditionalDelegates[(int)EConditionalType.React_IsWaitAfterStareRunning] = m_actionsConditions.ReactOnTargetActions.IsWaitAfterStareRunning;

            // Comes from the same FleeActions that supplies the Flee_UpdateFleeTimer parameterized
            // action.
            m_conditionalDelegates[(int)EConditionalType.Flee_IsFleeTimerRunning] = m_actionsConditions.FleeActions.IsFleeTimerRunning;

            // All three charging checks come from the RangedCombatActions object whose aim and
            // shoot actions are bound in CreateActionDelegates.
            m_conditionalDelegates[(int)EConditionalType.RangedCombat_KeepChargingIsRunning] = m_actionsConditions.RangedCombatActions.ConditionKeepChargingIsRunning;
            m_conditionalDelegates[(int)EConditionalType.RangedCombat_ChargingIsFinished] = m_actionsConditions.RangedCombatActions.ConditionChargingIsFinished;
            m_conditionalDelegates[(int)EConditionalType.RangedCombat_ChargingIsRunning] = m_actionsConditions.RangedCombatActions.ConditionChargingIsRunning;

            // Reads the same ChaseActions whose collect, choose and inspect actions are bound in
            // CreateActionDelegates.
            m_conditionalDelegates[(int)EConditionalType.Chase_HasHidingSpotsCollected] = m_actionsConditions.ChaseActions.ConditionHasHidingSpotsCollected;
            m_conditionalDelegates[(int)EConditionalType.Chase_InspectionAtRouseTime] = m_actionsConditions.ChaseActions.ConditionInspectionAtRouseTime;
            m_conditionalDelegates[(int)EConditionalType.Chase_InspectionRouseForced] = m_actionsConditions.ChaseActions.ConditionInspectionRouseForced;
        }

        /// <summary>
        /// Only the knowledge parts supply these delegates; no ActionsContainer method is bound
        /// here. A slot is therefore non-null only when its knowledge part exists.
        /// </summary>
        private void CreateConditionalParameterizedDelegates()
        {
            m_conditionalParameterizedDelegates = new ConditionalParameterized.DelegateType[Enum.GetValues(typeof(EConditionalParameterizedType)).Length];

            // The parameter type each of these reads comes from ParameterHelper through the same
            // enum index, e.g. Common_IsInInteractionCharacterMainState uses StateMachineParameters.
            if (m_knowledge.CommonKnowledge != null)
            {
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Common_IsInInteractionCharacterMainState] = m_knowledge.CommonKnowledge.IsInInteractionCharacterMainState;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Common_IsVictimType] = m_knowledge.CommonKnowledge.IsVictimType;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Common_IsApproachedByAssassin] = m_knowledge.CommonKnowledge.IsApproachedByAssassin;
            }

            // Target_InParameterRange, Target_InParameterDistance and Target_InParameterMainState read DetectionRangeParameters,
            // DistanceParameters and StateMachineParameters, matched through the same index.
            if (m_knowledge.TargetKnowledge != null)
            {
                // Target_PlayingTask pairs with AnimationTaskParameters and
                // Target_MaxAngleVertical with AngleParameters, both through the shared index.
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Target_PlayingTask] = m_knowledge.TargetKnowledge.TargetPlayingTask;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Target_MaxAngleVertical] = m_knowledge.TargetKnowledge.TargetMaxAngleVertical;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Target_InParameterRange] = m_knowledge.TargetKnowledge.IsTargetInParameterRange;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Target_InParameterDistance] = m_knowledge.TargetKnowledge.IsTargetInParameterDistance;
                m_conditionalParameterizedDelegates[(int)EConditionalParameterizedType.Target_InParameterMainState] = m_knowledge.TargetKnowledge.IsTargetInParameterMainState;
            }
        }

        #endregion Create

        #endregion Methods
    }
}
