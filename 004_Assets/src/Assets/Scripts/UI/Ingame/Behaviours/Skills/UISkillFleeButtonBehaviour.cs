/*
 * Flee button variant of the skill button. It tears down the old status like the base class does,
 * but it only starts a cooldown when the status actually changes, so repeated CoolDown updates
 * keep the running fill and the original start turn. It also keeps the cooldown decal hidden at
 * all times and does nothing in OnUpdateSkill.
 */
using System;
using UnityEngine;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.NGUIExtensions;

namespace Assets.Scripts.UI.Ingame.Behaviours.Skills
{
    //-----------------------------------------------------------------
	public class UISkillFleeButtonBehaviour : UISkillButtonBaseBehaviour
    {
        //-----------------------------------------------------------------
	    public override void SetSkillState(ESkillStatus _status, Int32 _gameTurnDuration, Int32 _startGameTurn)
        {
            if (m_currentSkillStatus != _status)
            {
                switch (m_currentSkillStatus)
                {
                    case ESkillStatus.Activated:
                        break;

                    case ESkillStatus.ActivatedCooldown:
                        m_cooldownStartGameTurn = 0;
                        m_cooldownGameTurnDuration = 0;
                        CooldownIndicator.gameObject.SetActive(false);
                        break;

                    case ESkillStatus.CoolDown:
                        m_cooldownStartGameTurn = 0;
                        m_cooldownGameTurnDuration = 0;
                        CooldownIndicator.gameObject.SetActive(false);
                        OnCoolDownCompleted();
                        break;

                    case ESkillStatus.Removed:
                        break;
                }
            }

            switch (_status)
            {
                case ESkillStatus.CoolDown:
                case ESkillStatus.ActivatedCooldown:
                    // Unlike the base class, a repeated call with the same cooldown status neither
                    // restarts the fill at 0 nor replaces the start turn and duration.
                    if (m_currentSkillStatus != _status)
                    {
                        m_cooldownStartGameTurn = _startGameTurn;
                        m_cooldownGameTurnDuration = _gameTurnDuration;
                        CooldownIndicator.gameObject.SetActive(true);
                        CooldownIndicator.fillAmount = 0.0f;
                    }
                    break;

                case ESkillStatus.Removed:
                    Init(SkillTypes.Invalid, false);
                    break;
            }
            m_currentSkillStatus = _status;
            UpdateSkillLayout();
        }

        /// <summary>
        /// The decal stays hidden in every status, selected or not.
        /// </summary>
        protected override void UpdateSkillLayout()
        {
            CooldownDecal.gameObject.SetActive(false);
        }
        
	    /// <summary>
	    /// Empty on purpose, so no layout refresh follows selection changes or Init.
	    /// </summary>
	    protected override void OnUpdateSkill()
        {
            
        }
    }
}
