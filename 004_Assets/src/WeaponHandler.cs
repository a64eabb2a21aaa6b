/*
 * Manages the weapon model carried by a character. Initialize picks a per-weapon-type descriptor
 * from a static table, instantiates the item and parents it to the hide bone. WeaponDrawn moves
 * the weapon between the hide and draw bones, driven by DrawWeapon/HideWeapon animator events once
 * StartListenForAnimatorEvents has registered the handler. ShowWeapon and ForceAttach control
 * visibility. DropToFloor unparents the weapon and picks a landing pose, and LateUpdate animates
 * the fall each frame. Initialize must run before the members that use the weapon model.
 */
using System;
using UnityEngine;

using SolraDor.Utils;
using SolraDor.Utils.Extensions;

using Assets.Scripts.Audio;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using Helpers = Assets.Scripts.Engine.Helpers;

/// <summary>
/// Handler responsible for Item rendering and interactions (Sheath/unsheath, deattach, etc ...).
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AnimatorDataController))]
public class WeaponHandler : MonoBehaviour, IAnimatorEventListener
{
    /// <summary>The drop state transition duration</summary>
    private const float DropStateTransitionDuration = 0.1f;

    /// <summary>A delegate notified with a weapon description.</summary>
    /// <param name="_desc">The weapon description.</param>
    public delegate void WeaponDescDelegate(WeaponDesc _desc);

    /// <summary>
    /// Descriptor for a specific weapon
    /// </summary>
    public class WeaponDesc
    {
        /// <summary>
        /// A null animator state or state machine means the weapon has none; DropToFloor checks
        /// DropStateWeapon, UnsheathedAnimStateMachine and DropState for null before using them.
        /// </summary>
        public WeaponDesc(
            ItemDef.EWeaponTypes _type,
            EWeaponCategory _category,
            EAudioWeaponType _audioType,
            string _drawBone,
            string _hideBone,
            string _hideOffsetBone,
            Vector3 _rotation,
            AnimatorStateMachineStatic.StateMachineHashValue _unsheathedAnimStateMachine,
            AnimatorStateMachineStatic.StateHashValue _dropState,
            AnimatorStateMachineStatic.StateHashValue _dropStateWeapon,
            AnimatorStateMachineStatic.StateHashValue _aimState,
            AnimatorStateMachineStatic.StateHashValue _aimStateWeapon,
            AnimatorStateMachineStatic.StateHashValue _shootState)
        {
            Type = _type;
            Category = _category;
            AudioType = _audioType;
            DrawBone = _drawBone;
            HideBone = _hideBone;
            HideOffsetBone = _hideOffsetBone;
            Rotation = _rotation;
            UnsheathedAnimStateMachine = _unsheathedAnimStateMachine;
            DropState = _dropState;
            DropStateWeapon = _dropStateWeapon;
            AimState = _aimState;
            AimStateWeapon = _aimStateWeapon;
            ShootState = _shootState;
        }

        public ItemDef.EWeaponTypes Type { get; private set; }
        public EWeaponCategory Category { get; private set; }
        public EAudioWeaponType AudioType { get; private set; }
        /// <summary>
        /// DrawBone and HideBone name children of the character; if no child is found, Initialize
        /// falls back to the character's own object.
        /// </summary>
        public string DrawBone { get; private set; }
        public string HideBone { get; private set; }
        /// <summary>
        /// Child of the weapon model, not the character; only the crossbow entry sets one.
        /// </summary>
        public string HideOffsetBone { get; private set; }
        /// <summary>
        /// Local Euler rotation applied only while drawn, e.g. the dagger is flipped -180 degrees
        /// on X in the hand.
        /// </summary>
        public Vector3 Rotation { get; private set; }
        public AnimatorStateMachineStatic.StateMachineHashValue UnsheathedAnimStateMachine { get; private set; }
        public AnimatorStateMachineStatic.StateHashValue DropState { get; private set; }
        public AnimatorStateMachineStatic.StateHashValue DropStateWeapon { get; private set; }
        public AnimatorStateMachineStatic.StateHashValue AimState { get; private set; }
        public AnimatorStateMachineStatic.StateHashValue AimStateWeapon { get; private set; }
        public AnimatorStateMachineStatic.StateHashValue ShootState { get; private set; }
    }

    /// <summary>A the description of each weapon</summary>
    private static readonly BBDictionary<int, WeaponDesc> WeaponDescs = new BBDictionary<int, WeaponDesc>
    {
        {
            (int)ItemDef.EWeaponTypes.Dagger,
            new WeaponDesc(ItemDef.EWeaponTypes.Dagger, EWeaponCategory.Melee, EAudioWeaponType.Stab, "RightHand_Weapon_Ref_Jnt", "P_Dagger_Tag_Jnt", null, new Vector3(-180,0,0), null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.Bow,
            new WeaponDesc(ItemDef.EWeaponTypes.Bow, EWeaponCategory.Ranged, EAudioWeaponType.Arrow, "LeftHand_Weapon_Ref_Jnt", "Bow_Tag_Jnt", null, Vector3.zero,
                           AnimationStateMachineHashes.StateMachine_CombatRangeBow, AnimationStateHashes.State_LowProfile_Idle_Footm, AnimationStateHashes.State_Bow_Idle, AnimationStateHashes.State_AimLoopBow,
                           AnimationStateHashes.BowAnimationStateHashes.State_AimLoopBow, AnimationStateHashes.State_ShootBow
                )
        },
        {
            (int)ItemDef.EWeaponTypes.Crossbow,
            new WeaponDesc(ItemDef.EWeaponTypes.Crossbow, EWeaponCategory.Ranged, EAudioWeaponType.Arrow, "RightHand_Weapon_Ref_Jnt", "crossbow_Tag_Jnt", "offset", Vector3.zero,
                                                                            null, null, null, AnimationStateHashes.State_AimLoopCrossbow, AnimationStateHashes.CrossbowAnimationStateHashes.State_LoadedCrossbow, AnimationStateHashes.State_ShootCrossbow)
        },
        {
            (int)ItemDef.EWeaponTypes.Sword,
            new WeaponDesc(ItemDef.EWeaponTypes.Sword, EWeaponCategory.Melee, EAudioWeaponType.Slash, "RightHand_Weapon_Ref_Jnt", "P_LeftWaist_Tag_Jnt", null, Vector3.zero, null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.TwoHand,
            new WeaponDesc(ItemDef.EWeaponTypes.TwoHand, EWeaponCategory.Melee, EAudioWeaponType.Slash, "RightHand_Weapon_Ref_Jnt", "P_LeftWaist_Tag_Jnt", null, Vector3.zero, null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.Quiver,
            new WeaponDesc(ItemDef.EWeaponTypes.Quiver, EWeaponCategory.Ranged, EAudioWeaponType.Arrow, "Quiver_Tag_Jnt", "Quiver_Tag_Jnt", null, Vector3.zero, null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.Arrow,
            new WeaponDesc(ItemDef.EWeaponTypes.Arrow, EWeaponCategory.Ranged, EAudioWeaponType.Arrow, string.Empty, string.Empty, null, Vector3.zero, null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.Bolt,
            new WeaponDesc(ItemDef.EWeaponTypes.Bolt, EWeaponCategory.Ranged, EAudioWeaponType.Arrow, string.Empty, string.Empty, null, Vector3.zero, null, null, null, null, null, null)
        },
        {
            (int)ItemDef.EWeaponTypes.Polearm,
            new WeaponDesc(ItemDef.EWeaponTypes.Polearm, EWeaponCategory.Melee, EAudioWeaponType.Stab, "RightHand_Weapon_Ref_Jnt", string.Empty, null, Vector3.zero, null, null, null, null, null, null)
        }
    };

    /// <summary>The weapon attached to the hand.</summary>
    private GameObject m_goWeapon;

    /// <summary>The bone the weapon's is hide status is relative to</summary>
    private GameObject m_hideBone;

    /// <summary>The bone the weapon's is drawn status is relative to</summary>
    private GameObject m_drawBone;

    /// <summary>The offset between the hide bone and the weapon's position when hidden</summary>
    private Vector3 m_hideOffset;

    /// <summary>The current weapon descriptor.</summary>
    private WeaponDesc m_weaponDesc;

    /// <summary>Should stay attached to the hand</summary>
    private bool m_attached = true;

    /// <summary>The weapon drawn state.</summary>
    private bool m_weaponDrawn = false;

    /// <summary>Is the weapon shown (in the player hand)</summary>
    private bool m_shown = true;

    // Fall animation variables
    private Quaternion m_fallStartRotation;
    /// <summary>
    /// Landing rotation, computed by DropToFloor.
    /// </summary>
    private Quaternion m_fallEndRotation;
    private Vector3 m_fallStartPosition;
    /// <summary>
    /// Landing point in world space, never higher than m_fallStartPosition.
    /// </summary>
    private Vector3 m_fallEndPosition;
    /// <summary>
    /// Measured on LogicMain.CurrentTime, the same clock LateUpdate reads.
    /// </summary>
    private float m_fallStartTime;
    /// <summary>
    /// True while LateUpdate is animating the fall.
    /// </summary>
    private bool m_falling = false;

    /// <summary>Raised when the current weapon changes</summary>
    public event WeaponDescDelegate OnCurrentWeaponChanged;

    /// <summary>Converts the weapon types to the respective weapon type</summary>
    /// <param name="_types">The item weapon types.</param>
    /// <returns>The matching weapon type, or Invalid.</returns>
    public static EWeaponType WeaponTypesToType(ItemDef.EWeaponTypes _types)
    {
        // Only Bow and Crossbow have a matching type; every other value returns Invalid.
        EWeaponType type = EWeaponType.Invalid;

        switch (_types)
        {
            case ItemDef.EWeaponTypes.Bow:
                type = EWeaponType.Bow;
                break;

            case ItemDef.EWeaponTypes.Crossbow:
                type = EWeaponType.Crossbow;
                break;

            default:
                break;
        }

        return type;
    }

    /// <summary>The current weapon descriptor.</summary>
    public WeaponDesc CurrentWeaponDesc
    {
        get
        {
            return m_weaponDesc;
        }

        // The event fires on every assignment, even when the value is unchanged. Listeners receive
        // the descriptor being replaced and must read CurrentWeaponDesc for the new one.
        private set
        {
            WeaponDesc old = m_weaponDesc;

            m_weaponDesc = value;

            if (OnCurrentWeaponChanged != null)
            {
                OnCurrentWeaponChanged(old);
            }
        }
    }

    /// <summary>
    /// The weapon model's Animator, set at the end of Initialize; null if the model has none.
    /// </summary>
    public Animator Animator { get; private set; }

    private void Start()
    {
    }

    /// <summary>Initializes the specified type.</summary>
    /// <param name="_def">The type.</param>
    public void Initialize(Database.ItemDef _def)
    {
        // A non-weapon item is swapped for the game's fallback weapon, so a weapon model is always
        // built.
        if ((_def.ItemType != Database.ItemDef.EItemType.Weapon))
        {
            _def = Main.Instance.GameDB.GetItem<Database.ItemDef>(GlobalGameIDs.Instance.m_fallbackWeapon);
        }

        // The descriptor is chosen by the item's weapon type; e.g. a Bow item gets the left-hand
        // draw bone and the bow animator states.
        CurrentWeaponDesc = WeaponDescs[(int)_def.WeaponType];

        m_goWeapon = Database.ItemHelper.CreateItem(_def, null);

        // The Arrow, Bolt and Polearm entries have an empty hide bone name; whenever no bone is
        // found, the weapon is parented to the character's root.
        m_hideBone = gameObject.FindChildByName(CurrentWeaponDesc.HideBone);
        if (m_hideBone == null)
        {
            m_hideBone = gameObject;
        }

        m_drawBone = gameObject.FindChildByName(CurrentWeaponDesc.DrawBone);
        if (m_drawBone == null)
        {
            m_drawBone = gameObject;
        }


        // Only descriptors that name an offset bone compute an offset; otherwise m_hideOffset
        // keeps its current value, zero on a fresh component.
        GameObject offsetBone = (CurrentWeaponDesc.HideOffsetBone == null) ? null : m_goWeapon.FindChildByName(CurrentWeaponDesc.HideOffsetBone);
        if (offsetBone != null)
        {
            // The offset is negated so the offset bone, not the model origin, lands on the hide
            // bone. E.g. an offset bone at local (0, 0.1, 0) places the weapon at (0, -0.1, 0).
            m_hideOffset = -offsetBone.transform.localPosition;
        }



        // The weapon starts sheathed, matching m_weaponDrawn being false.
        m_goWeapon.transform.parent = m_hideBone.transform;
        m_goWeapon.transform.localPosition = Vector3.zero;
        m_goWeapon.transform.localRotation = Quaternion.Euler(Vector3.zero);
        
        Renderer[] renderers = m_goWeapon.GetComponentsInChildren<Renderer>();
        Rendering.ConfigureLightProbes(m_goWeapon);


        Animator = m_goWeapon.GetComponent<Animator>();
    }


    /// <summary>Receives all animator events (does not consume)</summary>
    /// <param name="_event">The event data.</param>
    /// <returns>True to consume, false otherwise.</returns>
    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Always returns false, so other listeners still receive the event.
        if ((CurrentWeaponDesc == null) || (m_goWeapon == null))
        {
            return false;
        }

        switch (_event.Type)
        {
            case AnimatorEventType.DrawWeapon:
                WeaponDrawn = true;
                break;

            case AnimatorEventType.HideWeapon:
                WeaponDrawn = false;
                
                // A hide event also ends the preview's equip animation flag, when that component
                // is present.
                PlayerPreviewIdleBehaviour playerPreviewBehaviour = GetComponent<PlayerPreviewIdleBehaviour>();
                if (playerPreviewBehaviour != null)
                {
                    playerPreviewBehaviour.IsPlayingWeaponEquipAnimation = false;
                }
                break;

        }

        return false;
    }

    /// <summary>Make sure the weapon is always hidden.</summary>
    public void Detach()
    {
        // Unregistering first means no later DrawWeapon event can put the weapon back in the hand.
        StopListenForAnimatorEvents();
        WeaponDrawn = false;
    }

    /// <summary>Registers this class as listening to animator events</summary>
    public void StartListenForAnimatorEvents()
    {
        // AnimatorDataController is guaranteed by the RequireComponent attribute on this class.
        gameObject.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    public void StopListenForAnimatorEvents()
    {
        gameObject.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    public void ShowWeapon(bool _show)
    {
        // SetActive toggles the whole model; the renderer pass below additionally keeps a detached
        // weapon invisible even when shown.
        m_goWeapon.SetActive(_show);

        // Passing true includes renderers on inactive children, so every renderer is updated.
        Renderer[] renderers = m_goWeapon.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; ++i)
        {
            renderers[i].enabled = _show && m_attached;
        }

        // Records the requested state, not whether anything is visibly rendered; ForceAttach
        // relies on this.
        m_shown = _show;
    }

    /// <summary>Sets or gets if the weapon is drawn.</summary>
    /// <value>if set to <c>true</c> [weapon drawn].</value>
    public bool WeaponDrawn
    {
        get { return m_weaponDrawn; }
        set
        {

            // Setting the same value does nothing. Before Initialize there is no weapon, so Verify
            // fails and the state is left unchanged.
            if (m_weaponDrawn != value && Assets.Scripts.Engine.Helpers.Verify(m_goWeapon != null, "Invalid usage - WeaponHandler has no Weapon to Draw/Hide"))
            {
                GameObject bone = value ? m_drawBone : m_hideBone;
                m_goWeapon.transform.parent = bone.transform;
                // Drawn means the draw bone's origin with the descriptor rotation. Hidden means
                // the hide bone with the hide offset and no rotation.
                m_goWeapon.transform.localPosition = value ? Vector3.zero : m_hideOffset;
                m_goWeapon.transform.localRotation = Quaternion.Euler(value ? CurrentWeaponDesc.Rotation : Vector3.zero);
                m_weaponDrawn = value; 
            }
        }
    }
    
    /// <summary>
    /// Set the weapon to stay attached to the drawn/sheathed bone or to fall independantly
    /// </summary>
    /// <param name="_attach">True to keep the weapon attached.</param>
    public void ForceAttach(bool _attach)
    {
        m_attached = _attach;
        // Detaching keeps m_shown, so a later ForceAttach(true) restores the previous shown state.
        bool shown = m_shown;
        // The local copy and the write-back below are needed because ShowWeapon overwrites
        // m_shown.
        ShowWeapon(_attach && shown);
        m_shown = shown;
    }

    /// <summary>
    /// Make the weapon drop to the floor.
    /// </summary>
    /// <param name="_owner">The owner of the weapon.</param>
    public void DropToFloor(Character _owner)
    {
        // The weapon only falls when the character has a NavMeshAgent. The animator state changes
        // below run either way.
        NavMeshAgent agent = gameObject.GetComponent<NavMeshAgent>();

        if (agent)
        {
            Vector3 agentPosition = agent.transform.position;
            Vector3 weaponPosition = m_goWeapon.transform.position;

            // offset the position by moving away from the character
            Vector3 dt = weaponPosition - agentPosition;
            // Flattening keeps the push horizontal; if the weapon is directly above the agent,
            // normalized yields zero and no push is applied.
            dt.y = 0;
            Vector3 newDirection = dt.normalized;

            // Pushes the target 0.1 units outward at the agent's height. E.g. weapon at (1, 1.2,
            // 0) and agent at the origin gives direction (1, 0, 0) and target (1.1, 0, 0).
            Vector3 targetPosition = new Vector3(weaponPosition.x, agentPosition.y, weaponPosition.z) + newDirection * DropStateTransitionDuration;
            NavMeshHit hitInfo;
            // The target snaps to the nearest nav mesh point when one is found.
            if (NavigationHelper.CascadingSamplePosition(targetPosition, out hitInfo))
            {
                targetPosition = hitInfo.position;
            }

            // compute a new rotation
            Vector3 currentRotation = m_goWeapon.transform.forward;
            // Blends the weapon's facing 20% toward the outward direction. If the nav mesh has a
            // distinct point 0.1 further along that heading, the weapon faces that point instead.
            Vector3 newRotation = Vector3.Lerp(currentRotation, newDirection, 0.2f);
            if (NavigationHelper.CascadingSamplePosition(targetPosition + newRotation * DropStateTransitionDuration, out hitInfo))
            {
                Vector3 delta = (hitInfo.position - targetPosition).normalized;
                if (delta.sqrMagnitude > float.Epsilon)
                {
                    newRotation = delta;
                }
            }
            // compute a new position
            RaycastHit raycastHit;
            // Probes from 0.3 above the target to 0.3 below it, so the weapon rests on nearby
            // geometry.
            if (Physics.Raycast(targetPosition + Vector3.up * 0.3f, Vector3.down, out raycastHit, 0.6f))
      
            {

                targetPosition = raycastHit.point;
            }

            m_fallStartPosition = weaponPosition;
            m_fallEndPosition = targetPosition;
            // Clamping keeps the fall downward or level.
            if (m_fallEndPosition.y > m_fallStartPosition.y)
            {
                m_fallEndPosition.y = m_fallStartPosition.y;
            }

            m_fallStartRotation = m_goWeapon.transform.rotation;
            // Faces the chosen direction and rolls 90 degrees onto one side, picking the side by
            // the sign of the weapon's right vector's Y.
            m_fallEndRotation = Quaternion.LookRotation(newRotation, Vector3.up) *
                                Quaternion.Euler(0, 0, 90 * Mathf.Sign(m_goWeapon.transform.right.y));

            m_fallStartTime = LogicMain.CurrentTime;
            // Unparenting makes the local position and rotation written in LateUpdate world
            // values.
            m_goWeapon.transform.parent = null;
            m_falling = true;
            // Renderers are not updated here; m_attached only takes effect at the next ShowWeapon
            // or ForceAttach call.
            m_attached = false;
        }

        // Plays the weapon's own drop state, when the descriptor has one.
        AnimatorStateMachineStatic.StateHashValue weaponDropStateWeapon = CurrentWeaponDesc.DropStateWeapon;
        if (weaponDropStateWeapon != null)
        {
            Animator.Play(weaponDropStateWeapon.NameHash);
            Animator.SetCurrentStopAction(true);
        }


        AnimatorStateMachineStatic.StateMachineHashValue unsheathedAnimStateMachine = CurrentWeaponDesc.UnsheathedAnimStateMachine;
        // The character crossfades to the drop state over 0.1 seconds, only when its base layer is
        // in the weapon's unsheathed state machine.
        if (unsheathedAnimStateMachine != null && CurrentWeaponDesc.DropState != null)
        {
            AnimationController ctrl = gameObject.GetComponent<AnimationController>();
            AnimatorStateMachineStatic.StateMachine currentStateMachine = ctrl.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base);
            if (currentStateMachine.CompareNameHash(unsheathedAnimStateMachine))
            {
                ctrl.Animator.CrossFade(CurrentWeaponDesc.DropState.NameHash, DropStateTransitionDuration);
                Animator.SetCurrentStopAction(true);
            }

        }
    }

    /// <summary>
    /// Runs after animation each frame. Progress follows free fall: h = -4.905 t², divided by the
    /// (negative) height drop. E.g. a 1.2 drop gives 0.3675 at t = 0.3 and reaches 1 near t =
    /// 0.495.
    /// </summary>
    private void LateUpdate()
    {
        if (m_falling)
        {
            float t = LogicMain.CurrentTime - m_fallStartTime;
            float h = -9.81f * Mathf.Pow(t, 2) * 0.5f; // note : the fall duration is already taken into account
            float intensity = Mathf.Clamp01(h / (m_fallEndPosition.y - m_fallStartPosition.y));
            m_goWeapon.transform.localRotation = Quaternion.Slerp(m_fallStartRotation, m_fallEndRotation, intensity);
            m_goWeapon.transform.localPosition = Vector3.Lerp(m_fallStartPosition, m_fallEndPosition, intensity);

            // The fall ends at full progress; the weapon stays unparented at its landing pose.
            if (intensity >= 1.0f)
            {
                m_falling = false;
            }
        }
    }
}
