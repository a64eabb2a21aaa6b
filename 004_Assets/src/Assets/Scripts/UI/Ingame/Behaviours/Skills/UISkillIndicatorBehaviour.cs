/*
 * HUD indicator beside a skill button. UpdateStatus maps the button's type, status and enabled
 * flag to its own status, and when that status changes it swaps the background sprite and alpha,
 * shows or hides the cooldown arc, and hides itself when there is no skill. A glow tween plays
 * forward when a skill becomes active and in reverse when it stops. Leaving cooldown plays a
 * replenished sound and a glow flash that fades out through OnFadeOUtGlow.
 */
using System;
using UnityEngine;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.Audio;


namespace Assets.Scripts.UI.Ingame.Behaviours.Skills
{
    public class UISkillIndicatorBehaviour : MonoBehaviour
    {
        public enum EStatus
        {
            Invalid,
            SkillActive,
            SkillCooldown,
            SkillAvailable,
            SkillNotAvailable,
            NoSkill
        }
        [SerializeField] private UISkillButtonBehaviour.EDirection m_direction;
        [SerializeField] BBTweenAlpha m_alphaGlowTween;
        [SerializeField] UISprite m_glow;
        [SerializeField] UISprite m_cooldownIndicator;
        [SerializeField] UISprite m_backgroundIndicator;    

        public UISkillButtonBehaviour.EDirection Direction
        {
            get
            {
                return m_direction;
            }
        }

        public Boolean IsVisible { get; set; }
        /// <summary>
        /// Indicator arcs are scaled to this fraction of a full circle; a button fill of 0.5 gives
        /// an arc of 0.08.
        /// </summary>
        static float s_maxFill = 0.16f;

        void Awake()
        {
            m_backgroundIndicator.fillAmount = s_maxFill;
            m_glow.gameObject.SetActive(true);
            m_alphaGlowTween.SetTweenToBeginning();
        }

        /// <summary>
        /// Starting at Invalid makes the first UpdateStatus always apply the layout, and it keeps
        /// an already active skill from flashing on that first update.
        /// </summary>
        private UISkillIndicatorBehaviour.EStatus m_status = EStatus.Invalid;

        public void UpdateStatus(UISkillButtonBehaviour _button)
        {
            EStatus previousStatus = m_status;
            
            // The checks run in order: a missing skill first, then the active statuses, then
            // cooldown, then the enabled flag. A disabled skill in cooldown therefore shows as
            // cooldown, and None or Removed with the skill enabled shows as available.
            if (_button.SkillType == SkillTypes.Invalid)
            {
                m_status = EStatus.NoSkill;
            }
            else if (_button.CurrentSkillStatus == UISkillButtonBaseBehaviour.ESkillStatus.ActivatedCooldown ||
                _button.CurrentSkillStatus == UISkillButtonBaseBehaviour.ESkillStatus.Activated)
            {
                m_status = EStatus.SkillActive;
            }
            else if (_button.CurrentSkillStatus == UISkillButtonBaseBehaviour.ESkillStatus.CoolDown)
            {
                m_status = EStatus.SkillCooldown;
                // Refreshed on every call during cooldown, not only when the status changes.
                m_cooldownIndicator.fillAmount = s_maxFill*_button.CooldownIndicator.fillAmount;
            }
            else if (!_button.IsSkillEnabled)
            {
                m_status = EStatus.SkillNotAvailable;
            }
            else
            {
                m_status = EStatus.SkillAvailable;
            }

            if (m_status != previousStatus)
            {
                bool isActive = true;
                bool coolDownVisible = false;
                float bgrAlpha = 1.0f;
                string spriteState = string.Empty;

                switch (m_status)
                {
                    case EStatus.SkillActive:
                        spriteState = "hud_skills_indicator_active";
                        break;
                    case EStatus.SkillAvailable:
                        spriteState = "hud_btn_frame_up";
                        break;
                    case EStatus.SkillCooldown:
                        coolDownVisible = true;
                        bgrAlpha = 0.0f;
                        break;
                    case EStatus.SkillNotAvailable:
                        spriteState = "hud_btn_frame_up";
                        bgrAlpha = 0.3f;
                        break;
                    // Reached for NoSkill, and it hides the whole indicator.
                    default:
                        isActive = false;
                        break;
                }

                m_cooldownIndicator.gameObject.SetActive(coolDownVisible);
                m_backgroundIndicator.alpha = bgrAlpha;
                m_backgroundIndicator.spriteName = spriteState;
                this.gameObject.SetActive(isActive);
            }

            //Update glow effect
            if (m_status == EStatus.SkillActive && previousStatus != EStatus.SkillActive && previousStatus != EStatus.Invalid)
            {
                // Dropping the fade-out callback keeps the glow lit while the skill is active,
                // instead of letting a pending flash fade it.
                EventDelegate.Remove(m_alphaGlowTween.onFinished, new EventDelegate.Callback(OnFadeOUtGlow));                
                m_alphaGlowTween.StartTweenPlayForward();
            }
            else if (m_status != EStatus.SkillActive && previousStatus == EStatus.SkillActive)
            {
                m_alphaGlowTween.StartTweenPlayReverse();
            }
            else if (m_status != EStatus.SkillCooldown && previousStatus == EStatus.SkillCooldown)
            {                
               if (IsVisible && m_status != EStatus.NoSkill)
               {
                   AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_ability_replenished);
               }
               // The flash is skipped while the glow is already fading in reverse. The callback is
               // added as one-shot, so it fires once when the forward tween finishes.
               if (!m_alphaGlowTween.enabled || m_alphaGlowTween.direction != AnimationOrTween.Direction.Reverse)
               {
                   EventDelegate.Add(m_alphaGlowTween.onFinished, new EventDelegate.Callback(OnFadeOUtGlow), true);
                   m_alphaGlowTween.StartTweenPlayForward();
               }
            }
        }
        /// <summary>
        /// Fades the glow back out after the replenish flash, unless the skill has become active in
        /// the meantime.
        /// </summary>
        private void OnFadeOUtGlow()
        {
            if (m_status != EStatus.SkillActive)
            {
                m_alphaGlowTween.StartTweenPlayReverse();
            }
        }        
    }
}
