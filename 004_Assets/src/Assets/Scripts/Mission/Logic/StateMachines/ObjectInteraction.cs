/*
 * Tracks whether an interactable object can be used, with Enabled and Disabled states.
 * Collectibles start Disabled and every other category starts Enabled. The initial state sets head
 * icon visibility directly, and after that each state's update shows the icon only while the
 * player can interact with the object. Entering Disabled hides the icon, marks the object
 * triggered and clears its map icon.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class ObjectInteraction : StateMachineBase<InteractableObject, ObjectInteraction>
    {
        public ObjectInteraction(InteractableObject _entity) : base (_entity)
        {
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.ObjectInteraction; }
        }

        /// <summary>
        /// Both transitions are declared, so an object can be re-enabled. AddControlling links
        /// Disabled to the PlayerMain machine's ObjectInteraction state.
        /// </summary>
        public static void InitObjectInteraction()
        {
            InitStateMachineBase();

            AddState(EStateType.Object_Enabled, null, null, OnUpdateEnabled);
            AddState(EStateType.Object_Disabled, OnEnterDisabled, null, OnUpdateDisabled);

            AddTransition(EStateType.Object_Enabled, EStateType.Object_Disabled);
            AddTransition(EStateType.Object_Disabled, EStateType.Object_Enabled);

            AddControlling(EStateType.Object_Disabled, EStateMachineType.PlayerMain, EStateType.PlayerMain_ObjectInteraction);
        }

        public bool RequiresLockPick
        {
            get; set;
        }

        public override EStateType InitialState
        {
            get
            {
                switch (Entity.InteractableObjectDefinition.Definition.Category)
                {
                    case EObjectCategory.Collectible:
                        return EStateType.Object_Disabled;

                    default:
                        return EStateType.Object_Enabled;
                }
            }
        }

        protected override void InitState(EStateType _initStateType)
        {
            base.InitState(_initStateType);

            // The icon starts visible only for objects that begin Enabled; later visibility comes
            // from the update handlers.
            Entity.HeadIcon.IsVisible = _initStateType == EStateType.Object_Enabled;
        }

        private static void OnEnterDisabled(IStateMachine<InteractableObject> stateMachine, IPayload payload, IState<InteractableObject> prevState,
                                                        IState<InteractableObject> currentState)
        {
            IHeadIconCarrier headIconCarrier = (IHeadIconCarrier)stateMachine.Entity;
            if (headIconCarrier != null)
            {
                // Hidden on entry; OnUpdateDisabled then recomputes it on each update.
                headIconCarrier.HeadIcon.IsVisible = false;
            }
            // Marks the object as triggered and removes its map marker by writing the invalid icon
            // type.
            stateMachine.Entity.InteractableObjectStats.Set_bool(EStatType.Interaction_Triggered, true);
            stateMachine.Entity.InteractableObjectStats.Set_int(EStatType.Entity_MapIconType, (int)EMapIconType.Invalid_EMapIconType);
        }

        private static void OnUpdateDisabled(IStateMachine<InteractableObject> _stateMachine, IPayload _payload,
                                                        IState<InteractableObject> _currentState)
        {
            IHeadIconCarrier headIconCarrier = (IHeadIconCarrier)_stateMachine.Entity;
            if (headIconCarrier != null)
            {
                // Even while Disabled, the icon follows CanInteractWithInteractableObject, exactly
                // as it does in Enabled.
                headIconCarrier.HeadIcon.IsVisible = PlayerHelper.AssassinInteraction.CanInteractWithInteractableObject(_stateMachine.Entity.Id);
            }
        }

        private static void OnUpdateEnabled(IStateMachine<InteractableObject> stateMachine, IPayload payload,
                                                       IState<InteractableObject> currentState)
        {
            IHeadIconCarrier headIconCarrier = (IHeadIconCarrier)stateMachine.Entity;
            if (headIconCarrier != null)
            {
                headIconCarrier.HeadIcon.IsVisible = PlayerHelper.AssassinInteraction.CanInteractWithInteractableObject(stateMachine.Entity.Id);
            }
        }
    }
}
