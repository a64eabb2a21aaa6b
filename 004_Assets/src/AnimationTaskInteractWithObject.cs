/*
 * Plays a character interacting with an interactable object, such as looting a chest. The
 * constructor freezes agent position and rotation updates and sets link and movement state. It
 * reads the object's category and subcategory, and swaps the chosen locator when it does not match
 * the foot in front. It then adds an AnimationStateLootChest with the loop count. OnEnter
 * registers for animator events and OnDispose unregisters. An InteractWithObject event opens the
 * chest model, and a cancelled exit closes it again.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Animation;
using SolraDor.Utils.Extensions;
using static Assets.Scripts.Engine.Helpers;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Network.Missions.Mission.Enums;
using StateMachineHashes =Assets.Scripts.Animation.AnimationStateMachineHashes;
using UnityEngine;
using Locator = Assets.Scripts.Mission.Logic.Components.InteractionLocators.Locator;
using Assets.Scripts.Mission.Logic;

// Interactable object is a chest or hiding spot or ...
public class AnimationTaskInteractWithObject : AnimationTaskBase, IAnimatorEventListener
{
    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.InteractableObject) { }
        public EntityId Id { get; set; }
        public Locator SelectedLocator { get; set; }
        public int LoopCount { get; set; }
    }

    public const AnimationTaskType sTaskType = AnimationTaskType.InteractableObject;
    
	private readonly EObjectCategory m_ObjectCategory;
    private readonly EObjectSubCategory m_objectSubCategory;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	public AnimationTaskInteractWithObject() : this(ParametersTemplate) {}

	public AnimationTaskInteractWithObject (Parameters _parameters) : base(_parameters) {
        
		InteractableObjectId = _parameters.Id;

        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.Animator.SetCurrentLinkType(eLinkType.NORMAL);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

        var interacatbleObject = InteractableObjectId.GetEntity<InteractableObject>();
	    m_ObjectCategory = interacatbleObject.InteractableObjectDefinition.Definition.Category;
	    m_objectSubCategory = interacatbleObject.InteractableObjectDefinition.Definition.SubCategory;

        var selectedLocator = _parameters.SelectedLocator;
        var rightFootFront = AnimationController.Animator.IsCurrentRightFootFront();
        
        // Use the other locator if the selected one does not match the foot in front
        if((rightFootFront && selectedLocator.Position.name == "Front_locator_footl") ||
            (!rightFootFront && selectedLocator.Position.name != "Front_locator_footl")){
            var locators = interacatbleObject.InteractionLocators.Locators;
            // On a mismatch, the first locator that differs from the selected one is used; with a
            // single locator the selection stays.
            for (var i = 0; i < locators.Count; i++){
                if (selectedLocator != locators[i]){
                    selectedLocator = locators[i];
                    break;
                }
            }
        }

        // The state gets the possibly swapped locator, not the one in the parameters.
        OnAddState<AnimationStateLootChest>(new AnimationStateLootChest(_parameters.AnimationController, m_ObjectCategory, m_objectSubCategory, selectedLocator, _parameters.LoopCount));
    }

    public override AnimationTaskType TaskType { get { return AnimationTaskType.InteractableObject; } }

	public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    /// <summary>
    /// The unity object of the interactable object
    /// </summary>
    private GameObject TargetGameObject {
        get {
            // Looks up the entity on every access.
            return InteractableObjectId.GetEntity<IGameEntity>().GameObject;
        }
    }

    /// <summary>
    /// Entity id of Interactable Object
    /// </summary>
    public EntityId InteractableObjectId { get; private set; }

    public override bool CanCancel()
    {
        return true;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        AnimationController.GetComponent<AnimationController>().DataController.RegisterEventListener(this);
    }

    public override void OnExit(bool _isCanceled) {
        base.OnExit(_isCanceled);

        // A cancelled interaction closes the chest again.
        if (_isCanceled) {
            SetChestOpened(false);
        }
    }

    public override void OnDispose()
    {
        base.OnDispose();

        AnimationController.GetComponent<AnimationController>().DataController.UnregisterEventListener(this);
    }

    public bool OnAnimatorEvent(AnimatorEvent _event) {
        switch(_event.Type){
            case AnimatorEventType.InteractWithObject:
                OnInteractWithObjectEvent();
                break;
        }
        return false;
    }

    private void OnInteractWithObjectEvent() {
        SetChestOpened(true);
    }

    private void SetChestOpened(bool _opened) {
        // Does nothing if the entity has no game object or no child named "Chest_Loot_Ground".
        if (TargetGameObject != null) {
            var chestModel = TargetGameObject.transform.FindChildRecursive("Chest_Loot_Ground");

            if (chestModel != null) {
                // Defaults to the plain ground chest; a destructible chest becomes wooden if the
                // wooden flag is set, and golden otherwise.
                ChestType chestType = ChestType.OpenChestGround;

                switch (m_ObjectCategory) {
                    case EObjectCategory.OBJECTCATEGORY_CHEST:
                        if (m_objectSubCategory.HasFlag(EObjectSubCategory.OBJECTSUBCATEGORY_DESTRUCTIBLE)) {
                            chestType = m_objectSubCategory.HasFlag(EObjectSubCategory.OBJECTSUBCATEGORY_DESTRUCTIBLE_WOODEN) ? ChestType.OpenChestGroundWooden : ChestType.OpenChestGroundGolden;
                        }
                        break;
                    default:
                        break;
                }

                var chestAnimator = chestModel.GetComponent<Animator>();

                // Drives the chest model's own animator through its "OpenChest" bool and
                // "ChestType" integer.
                chestAnimator.SetBool("OpenChest", _opened);
                chestAnimator.SetInteger("ChestType", (int) chestType);

                if (!_opened) {
                    // On closing, the chest also crossfades back to its idle state over 0.1.
                    chestAnimator.CrossFade(AnimationStateHashes.State_ChestIdle.NameHash, 0.1f);
                }
            }
        }
    }
}
