/*
 * Enter-animation state for a rooftop garden, built on the shared hideout-enter base. The
 * constructor sets the base's match target through Slide, using the chosen locator's Step
 * position, the garden's Center and the controller's next position, limited by MaxSlideDistance.
 * It also sets a flat facing from that next position toward the Center. A RooftopClothesEnter
 * animator event makes the garden's clothes play their jump-in for the same locator.
 */
using UnityEngine;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;

    public class AnimationStateRooftopGardenEnter : AnimationStateHideoutEnterBase
    {
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static float MaxSlideDistance = 0.5f;

        protected override Vector3 GetHideoutCenter()
        {
            // The base gets the Rest locator as the hideout center, while the constructor aims the
            // facing at the Center locator.
            return m_hideoutObject.InteractionLocators.Rest.transform.position;
        }

        private RooftopGarden m_rooftopGarden;
        private Locator m_locator;

        public AnimationStateRooftopGardenEnter(AnimationController _animationController, RooftopGarden _rooftopGarden, Locator _selectedLocator) 
            : base(AnimationStateType.RooftopGardenEnter, _animationController, _rooftopGarden, _selectedLocator)
        {
            m_rooftopGarden = _rooftopGarden;
            m_locator = _selectedLocator;
            Vector3 center = m_hideoutObject.InteractionLocators.Center.transform.position;
            Vector3 stepPos = _selectedLocator.Step.transform.position;
            Vector3 nextPos = AnimationController.NextPosition;

            m_CurrentMatchTarget = Slide(stepPos, center, nextPos, MaxSlideDistance);
            m_faceDirection = center - nextPos;
            // Zeroing y before normalizing keeps the facing horizontal with unit length; a center
            // straight above the next position leaves a zero vector.
            m_faceDirection.y = 0;
            m_faceDirection.Normalize();
        }

        public override bool OnAnimatorEvent(AnimatorEvent _event)
        {
            // The base handler runs first; its result is dropped and false is returned.
            base.OnAnimatorEvent(_event);
            switch (_event.Type)
            {
                case AnimatorEventType.RooftopClothesEnter:
                    m_rooftopGarden.RooftopGardenClothes.JumpIn(m_locator);
                break;
            }
            return false;
        }
    }
