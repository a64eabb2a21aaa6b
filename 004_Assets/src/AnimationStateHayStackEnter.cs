/*
 * Enters a haystack hideout. The jump-off point slides sideways from the step locator onto the
 * line from the character through the haystack center, by at most MaxSlideDistance either way. The
 * character turns to face that center. When an enter animator state ends, the haystack is told to
 * play its jump-in animation.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using System;
using UnityEngine;


public class AnimationStateHayStackEnter : AnimationStateHideoutEnterBase
{
    public AnimationStateHayStackEnter(AnimationController _animationController, HideoutObject _hideoutObject, Locator _selectedLocator) :
        base(AnimationStateType.HayStackEnter, _animationController, _hideoutObject, _selectedLocator) {
        
        Vector3 hayLocatorPos = m_hideoutObject.InteractionLocators.Center.transform.position;
        Vector3 jumpLocatorPos = _selectedLocator.Step.transform.position;
        Vector3 npcpos = AnimationController.NextPosition;

        m_CurrentMatchTarget = Slide(jumpLocatorPos, hayLocatorPos, npcpos, MaxSlideDistance);


        m_faceDirection = hayLocatorPos - npcpos;
        m_faceDirection.y = 0f;
        m_faceDirection.Normalize();
    }

    public static float MaxSlideDistance = 1;


    protected override Vector3 GetHideoutCenter() {
        return m_hideoutObject.InteractionLocators.Center.transform.position;
    }

    protected override void OnStartJump() {
        // The hideout must be a Haystack, otherwise this cast throws InvalidCastException.
        Haystack haystack = (Haystack)m_hideoutObject;
        haystack.TriggerJumpInAnimation();
    }



}
