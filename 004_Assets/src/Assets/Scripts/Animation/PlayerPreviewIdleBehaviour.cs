/*
 * Drives idle variations and a weapon-unsheath action for a player preview character by setting
 * animator parameters. While enabled, it listens for state entries from the controller's state
 * machine and schedules a RandomTrait idle 6 to 14 seconds ahead, which Update applies once that
 * time has passed. Entering either base idle state reschedules the change, while entering any
 * other first-pass layer-0 state sets the LowProfile idle type. The weapon handler, added in Awake
 * if missing, is registered as an animator event listener while the component is enabled.
 */
using Assets.Scripts.Animation;
using SolraDor.Utils.Extensions;
using UnityEngine;


namespace Assets.Scripts.Animation
{
    /// <summary>
    /// Guarantees the AnimationController that Awake fetches.
    /// </summary>
    [RequireComponent(typeof(AnimationController))]
    public class PlayerPreviewIdleBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Hashes of the animator state paths that OnStateEntered compares against.
        /// </summary>
        private readonly AnimatorStateMachineStatic.StateHashValue PlayerIdleLeft = new AnimatorStateMachineStatic.StateHashValue("Base.Player_IdleTypes.PlayerIdle_base_animus_footl");
        private readonly AnimatorStateMachineStatic.StateHashValue PlayerIdleRight = new AnimatorStateMachineStatic.StateHashValue("Base.Player_IdleTypes.PlayerIdle_base_animus_footr");
        private readonly AnimatorStateMachineStatic.StateHashValue PlayerIdleUnsheathWeapon = new AnimatorStateMachineStatic.StateHashValue("Base.Player_IdleTypes.Idle_Unsheath_weapon");

        private float m_idleTimeMin = 6.0f;
        private float m_idleTimeMax = 14.0f;

        /// <summary>
        /// The Time.time at which m_nextIdleType gets applied.
        /// </summary>
        private float m_nextIdleChange;
        /// <summary>
        /// Invalid means nothing is pending, and Update checks this before looking at the time.
        /// </summary>
        private IdleType m_nextIdleType = IdleType.Invalid;

        private bool m_isPlayingWeaponEquipAnimation;

        private AnimationController m_animationController;

        public WeaponHandler WeaponHandler { get; private set; }

        #region Action methods

        /// <summary>
        /// Equip sword to start weapon equip animation.
        /// </summary>
        public void EquipSword()
        {
            m_animationController.Animator.SetCurrentActionType(ActionType.AnimusUnsheathWeapon);
            // CancelSwordAnimation reads this flag but leaves it unchanged; only the setter clears
            // it.
            IsPlayingWeaponEquipAnimation = true;
        }

        public bool IsPlayingWeaponEquipAnimation
        {
            get
            {
                return m_isPlayingWeaponEquipAnimation;
            }
            set
            {
                m_isPlayingWeaponEquipAnimation = value;
            }
        }

        /// <summary>
        /// Provokes a stop of the current sword animation, e.g. Animation::UnsheatheWeapon.
        /// </summary>
        public void CancelSwordAnimation()
        {
            if (IsPlayingWeaponEquipAnimation)
            {
                m_animationController.Animator.SetCurrentActionType(ActionType.Default);
                m_animationController.Animator.SetCurrentStopAction(true);
            }
        }

        #endregion


        #region Unity Methods

        private void Awake()
        {
            m_animationController = GetComponent<AnimationController>();
            this.WeaponHandler = gameObject.AddComponentIfNotExist<WeaponHandler>();
        }

        void OnEnable()
        {
            m_animationController.StateMachine.StateEntered += OnStateEntered;
            this.WeaponHandler.GetComponent<AnimatorDataController>().RegisterEventListener(this.WeaponHandler);

            // Schedules the first idle change. Awake has already cached the controller at this
            // point.
            OnEnterBaseIdle();
        }

        private void OnDisable()
        {
            m_animationController.StateMachine.StateEntered -= OnStateEntered;
            this.WeaponHandler.GetComponent<AnimatorDataController>().UnregisterEventListener(this.WeaponHandler);
        }
        #endregion


        private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _args)
        {
            // Only entries on layer 0 with LoopCount 0 are handled; all other entries are ignored.
            if (_args.Layer == 0 && _args.LoopCount == 0)
            {
                if (_args.State.CompareNameHash(PlayerIdleUnsheathWeapon))
                {
                    // Clears the action type that EquipSword set.
                    m_animationController.Animator.SetCurrentActionType(ActionType.Invalid);
                }

                // The unsheath idle also falls through to the special-idle branch.
                if (!_args.State.CompareNameHash(PlayerIdleLeft) && !_args.State.CompareNameHash(PlayerIdleRight))
                {
                    OnEnterSpecialIdle();
                }
                else
                {
                    OnEnterBaseIdle();
                }
            }
        }

        private void OnEnterSpecialIdle()
        {
            // A pending change is not cleared here, so a scheduled RandomTrait can still be
            // applied later.
            m_animationController.Animator.SetCurrentIdleType(IdleType.LowProfile);
        }

        private void OnEnterBaseIdle()
        {
            // Random.Range with float arguments is inclusive at both ends. For example, entering
            // at time 100 schedules the change somewhere between 106 and 114.
            m_nextIdleChange = Time.time + Random.Range(m_idleTimeMin, m_idleTimeMax);
            m_nextIdleType = IdleType.RandomTrait;
        }

        private void Update()
        {
            if (m_nextIdleType != IdleType.Invalid && Time.time >= m_nextIdleChange)
            {
                m_animationController.Animator.SetCurrentIdleType(m_nextIdleType);
                // Clearing the pending type makes the change one-shot until the next base idle
                // entry reschedules it.
                m_nextIdleType = IdleType.Invalid;
            }
        }
    }
}
