/*
 * Base behaviour for in-mission skill buttons. It keeps the skill type, the enabled and selected
 * flags, and a status of None, Activated, CoolDown, ActivatedCooldown or Removed. Pressing selects
 * the button, while releasing or dragging deselects it; TriggerSkillButton asks OnTriggerSkill and
 * plays an accept or deny sound depending on the answer. SetSkillState tears down the old status
 * and then sets up the new one, and UpdateButtonState fills the cooldown indicator from the
 * current game turn. Subclasses hook in through the protected virtual methods.
 */
using System;
using UnityEngine;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Ingame.Behaviours.Skills
{
    //-----------------------------------------------------------------
    public class UISkillButtonBaseBehaviour : MonoBehaviour
    {
        //-----------------------------------------------------------------
        public enum ESkillStatus
        {
            None,
            Activated,
            CoolDown,
            ActivatedCooldown,
            Removed
        }
        
        //-----------------------------------------------------------------
        protected Enum<SkillTypes> m_skillType = SkillTypes.Invalid;
        /// <summary>
        /// The cooldown start turn and duration are only meaningful in CoolDown and
        /// ActivatedCooldown, and they are zeroed when leaving either status.
        /// </summary>
        protected ESkillStatus m_currentSkillStatus;
        protected Int32 m_cooldownGameTurnDuration;
        protected Int32 m_cooldownStartGameTurn;

        //-----------------------------------------------------------------
        public UISprite CooldownIndicator;
        public UISprite CooldownDecal;
        public UISprite CanBeAbortedIcon;

        //-----------------------------------------------------------------
        public ESkillEventType LastLogicSubType { get; set; }
        public ESkillStatus CurrentSkillStatus { get { return m_currentSkillStatus; } }
        public Boolean CachedSkillAvailable { get; set; }

        //-----------------------------------------------------------------
        public virtual Enum<SkillTypes> SkillType
        {
            get
            {
                return m_skillType;
            }
            protected set
            {
                if (value == SkillTypes.Invalid)
                {
                    m_skillType = SkillTypes.Invalid;
                    return;
                }
                m_skillType = value;
            }
        }
        
        private bool m_isSelected = false;
        /// <summary>
        /// The private setter does nothing when the value is unchanged. An actual change redraws
        /// the layout and calls OnUpdateSkill.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            private set
            {
                if (m_isSelected == value)
                {
                    return;
                }
                m_isSelected = value;
                UpdateSkillLayout();
                OnUpdateSkill();
            }
        }
      
        private bool m_isSkillEnabled = false;
        /// <summary>
        /// A change redraws the layout but, unlike IsSelected, does not call OnUpdateSkill.
        /// </summary>
        public bool IsSkillEnabled 
        { 
            get 
            {
                return m_isSkillEnabled;
            }
            set 
            {
                if (m_isSkillEnabled == value)
                {
                    return;
                }
                m_isSkillEnabled = value;
                UpdateSkillLayout();
            } 
        }
        
        /// <summary>
        /// Resets selection and sets the status to None with zero turns. It is also called from
        /// SetSkillState when the status is Removed, which makes that call nested.
        /// </summary>
        public void Init(Enum<SkillTypes> _skillType, Boolean _isEnabled = true)
        {
            SkillType = _skillType;
            IsSkillEnabled = _isEnabled;            
            IsSelected = false;
            SetSkillState(ESkillStatus.None, 0, 0);
            CooldownIndicator.gameObject.SetActive(false);
            OnUpdateSkill();
        }

        /// <summary>
        /// An invalid skill cannot be selected. OnSelected fires only on a fresh selection, never
        /// on a repeated press.
        /// </summary>
        public virtual void Select()
        {
            if (m_skillType == SkillTypes.Invalid || IsSelected)
            {
                return;
            }

            IsSelected = true;
            OnSelected();
        }        
        
        public virtual void Deselect()
        {
            IsSelected = false;
        }

        #region Button Interface
        public virtual void OnPressed()
        {
            Select();
        }

        public virtual void OnReleased()
        {
            Deselect();
        }
        
        /// <summary>
        /// Dragging cancels the selection just like a release does.
        /// </summary>
        public virtual void OnDrag()
        {			
            Deselect();
        }

        //-----------------------------------------------------------------
        public delegate Boolean TriggerSkill(UISkillButtonBaseBehaviour _selectedSkill);
        /// <summary>
        /// A single delegate: returning true means the skill was accepted (accept sound) and false
        /// means it was refused (deny sound).
        /// </summary>
        public TriggerSkill OnTriggerSkill;

        //-----------------------------------------------------------------
        public void TriggerSkillButton()
        {
            // With no handler assigned, nothing happens and no sound plays.
            if (OnTriggerSkill != null)
            {
                if (OnTriggerSkill(this))
                {
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_menu_global_subaccept);
                }
                else
                {
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_menu_global_deny);
                }
            }
        }

        #endregion

        public virtual void SetSkillState(ESkillStatus _status, Int32 _gameTurnDuration, Int32 _startGameTurn)
        {
            // Teardown runs only when the status changes. Leaving CoolDown also raises
            // OnCoolDownCompleted, but leaving ActivatedCooldown does not.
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

            // Setup runs even when the status is unchanged, so calling again with CoolDown
            // restarts the fill at 0 using the new turns.
            switch (_status)
            {
                case ESkillStatus.Activated:
                    break;

                case ESkillStatus.CoolDown:
                case ESkillStatus.ActivatedCooldown:
                    m_cooldownStartGameTurn = _startGameTurn;
                    m_cooldownGameTurnDuration = _gameTurnDuration;
                    CooldownIndicator.gameObject.SetActive(true);
                    CooldownIndicator.fillAmount = 0.0f;
                    break;

                case ESkillStatus.Removed:
                    // Init calls this method with None, which sets the status to None. That nested
                    // call then returns here, and the status is set to Removed below, so Removed
                    // is the final status.
                    Init(SkillTypes.Invalid, false);
                    break;
            }
            m_currentSkillStatus = _status;
            UpdateSkillLayout();
        }

        public void UpdateButtonState(Int32 _gameTurn, Single _gameTurnProgress, Boolean _canBeAborted)
        {
            switch (m_currentSkillStatus)
            {
                case ESkillStatus.Activated:
                    break;

                case ESkillStatus.CoolDown:
                case ESkillStatus.ActivatedCooldown:                    
                    Single prevFillAmount = CooldownIndicator.fillAmount;
                    // The target fill is elapsed turns divided by duration, clamped to 0..1. For
                    // example, a start of 10, a duration of 4 and turn 12 give 0.5.
                    Single newFillAmount = Mathf.Clamp01((Single)(_gameTurn - m_cooldownStartGameTurn) / (Single)m_cooldownGameTurnDuration);
                    // Moves the shown fill toward the target by the turn progress. For example, a
                    // previous fill of 0.25, a target of 0.5 and a progress of 0.5 give 0.375.
                    prevFillAmount += (newFillAmount - prevFillAmount) * _gameTurnProgress;
                    CooldownIndicator.fillAmount = prevFillAmount;
                    break;
            }

            // The abort icon follows the flag in every status.
            CanBeAbortedIcon.gameObject.SetActive(_canBeAborted);
        }

        protected virtual void OnSelected()
        {

        }

        protected virtual void OnUpdateSkill()
        {

        }

        protected virtual void OnDestroy()
        {

        }

        protected virtual void OnCoolDownCompleted()
        {

        }

        /// <summary>
        /// The cooldown decal is shown only in ActivatedCooldown and only while the button is not
        /// selected, so selecting it hides the decal.
        /// </summary>
        protected virtual void UpdateSkillLayout()
        {
            Boolean _isCooldown = false;

            switch (m_currentSkillStatus)
            {
                case ESkillStatus.ActivatedCooldown:
                    _isCooldown = !IsSelected;
                break;
            }

            CooldownDecal.gameObject.SetActive(_isCooldown);
        }

        /// <summary>
        /// A disabled skill gets 0.5 and an enabled one 1. The status then overrides this:
        /// ActivatedCooldown forces 1 even when disabled, and CoolDown forces 0.5 even when
        /// enabled.
        /// </summary>
        public Single GetSkillStatusAlpha()
        {
            Single alpha = 1.0f;

            if (!m_isSkillEnabled)
            {
                alpha = 0.5f;
            }

            switch (m_currentSkillStatus)
            {
                case ESkillStatus.ActivatedCooldown:
                    alpha = 1.0f;
                    break;

                case ESkillStatus.CoolDown:
                    alpha = 0.5f;
                    break;
            }

            return alpha;
        }
    }
}
