/*
 * One button on the skills wheel. Setting SkillType loads the skill's definition and its pressed
 * and released icon textures. NGUI press, drag and release then select, deselect or trigger the
 * skill, except while the wheel is swiping, and every release closes the wheel. UpdateSkillLayout
 * extends the base layout: it picks the icon texture, background sprite, alpha and selection glow
 * from selection and enablement, and the current skill status then overrides some of these.
 */
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SolraDor.Utils;
using UnityEngine;
using Enum = Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UISkillButtonBehaviour : UISkillButtonBaseBehaviour
    {
        /// <summary>
        /// Slots are numbered counter-clockwise from the top, from 0 to 5.
        /// </summary>
        public enum EDirection
        {
            TopMiddle = 0,
            TopLeft = 1,
            BottomLeft = 2,
            BottomMiddle = 3,
            BottomRight = 4,
            TopRight = 5,
        }

        [SerializeField]
        private GameObject m_iconContainer;

        [SerializeField]
        private UITexture m_skillIconTexture;

        [SerializeField]
        private UISprite m_skillBackground;

        [SerializeField]
        private UISprite m_selectedDecal;
        
        [SerializeField]
        private TweenAlpha m_selectionDecalTween;
        
        [SerializeField]
        private UIExtendedLabel m_skillName;

        [SerializeField]
        private UISkillsWheelBehaviour m_skillsWheel;

        public EDirection Direction;

        public ISkillDefinition SkillDefinition { get { return m_skillDescription; } }

        private Texture2D m_skillPressed;
        private Texture2D m_skillReleased;
        /// <summary>
        /// Null when the skill type is Invalid or the logic interface returns no valid GameID.
        /// OnUpdateSkill checks for null before reading the name.
        /// </summary>
        private ISkillDefinition m_skillDescription;

        public override Enum SkillType
        {
            get
            {
                return m_skillType;
            }

            // Invalid hides the icon and clears the textures and definition. Otherwise the
            // definition is cleared and then reloaded, together with both textures, only for a
            // valid GameID.
            protected set
            {
                base.SkillType = value;
                if (value == SkillTypes.Invalid)
                {
                    m_iconContainer.SetActive(false);
                    m_skillPressed = null;
                    m_skillReleased = null;
                    m_skillDescription = null;
                }
                else
                {
                    m_skillDescription = null;
                    // These lookups read m_skillType rather than value, so they rely on the base
                    // setter above having stored it first.
                    GameID skillGameId = Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.LogicInterface.GetGameID(m_skillType);
                    
                    if (global::Database.GameID.IsValid(skillGameId))
                    {
                        m_skillDescription = Assets.Scripts.Mission.Logic.Helpers.GetDefinition(m_skillType);
                        m_skillPressed = m_skillDescription.IconDown.GetObject<Texture2D>();
                        m_skillReleased = m_skillDescription.IconUp.GetObject<Texture2D>();
                    }
                    m_iconContainer.SetActive(m_skillType != SkillTypes.Invalid);
                }
            }
        }

        /// <summary>
        /// Returns the released (up) icon, which is null for an Invalid skill.
        /// </summary>
        public Texture2D GetSkillTexture()
        {
            return m_skillReleased;
        }

        /// <summary>
        /// Presses during a wheel swipe are ignored, so swiping across buttons does not select
        /// them.
        /// </summary>
        public override void OnPressed()
        {
            if (!m_skillsWheel.IsSwipping)
                Select();
        }

        /// <summary>
        /// The skill triggers only if released over the icon texture. The wheel closes on every
        /// release, swipe or not.
        /// </summary>
        public override void OnReleased()
        {
            if (!m_skillsWheel.IsSwipping)
            {
                Deselect();
                if (UICamera.hoveredObject == m_skillIconTexture.gameObject)
                    TriggerSkillButton();
            }
            m_skillsWheel.CloseWheel();
        }

        /// <summary>
        /// Dragging off the icon deselects the button and dragging back reselects it, so the
        /// selection shown always matches where a release would trigger.
        /// </summary>
        public override void OnDrag()
        {
            if (!m_skillsWheel.IsSwipping)
            {
                if (UICamera.hoveredObject == m_skillIconTexture.gameObject)
                    Select();
                else
                    Deselect();
            }
        }

        protected override void OnDestroy()
        {
            m_skillPressed = null;
            m_skillReleased = null;
        }

        /// <summary>
        /// Restarts the glow fade from its beginning on each selection.
        /// </summary>
        protected override void OnSelected()
        {
            m_selectionDecalTween.ResetToBeginning();
            m_selectionDecalTween.PlayForward();
        }

        /// <summary>
        /// The name label is shown only while selected and a definition exists. A name key of -1
        /// shows a fixed placeholder text instead.
        /// </summary>
        protected override void OnUpdateSkill()
        {
            bool lShowName = false;
            if(IsSelected && SkillDefinition != null)
            {
                if(SkillDefinition.NameLocaKey.Key == -1)
                {
                    m_skillName.text = "No valid name found";
                }
                else
                {
                    m_skillName.text = LocalizationManager.Instance.Get((StringId)SkillDefinition.NameLocaKey.Key);
                }
                lShowName = true;
            }
            m_skillName.gameObject.SetActive(lShowName);
        }

        /// <summary>
        /// Replays the scale tween on the icon's GameObject as a pulse, only while the button is
        /// active in the hierarchy.
        /// </summary>
        protected override void OnCoolDownCompleted()
        {
            if (gameObject.activeInHierarchy)
            {       
                TweenScale lTweenScale = m_skillIconTexture.GetComponent<TweenScale>();
                lTweenScale.ResetToBeginning();
                lTweenScale.PlayForward();
            }
        }

        /// <summary>
        /// Selection sets the first values: selected and enabled gives a down background with glow
        /// depth 8, while selected and disabled keeps "active" and uses the _negative glow at depth
        /// 10. The status then overrides them: Activated forces "down", CoolDown forces the
        /// released texture with "active", and ActivatedCooldown forces the pressed texture with
        /// "down". For example, unselected during ActivatedCooldown gives skillwheel_btn_down, the
        /// pressed texture and a hidden glow.
        /// </summary>
        protected override void UpdateSkillLayout()
        {
            base.UpdateSkillLayout();

            bool lIsReleased = !IsSelected;
            string lStatusString = "active";

            string lSpriteString = string.Empty;
            int lDepth = 0;
            
            if (IsSelected)
            {
                if (!IsSkillEnabled)
                {
                    lDepth = 10;
                    lSpriteString = "_negative";
                }
                else
                {
                    lDepth = 8;
                    lStatusString = "down";
                }
            }

            switch (CurrentSkillStatus)
            {
                case ESkillStatus.Activated:
                    lStatusString = "down";
                    break;
                case ESkillStatus.CoolDown:
                    lIsReleased = true;
                    lStatusString = "active";
                    break;
                case ESkillStatus.ActivatedCooldown:
                    lIsReleased = false;
                    lStatusString = "down";
                    break;
                case ESkillStatus.None:
                default:
                    break;
            }
            
            m_skillIconTexture.mainTexture = (lIsReleased) ? m_skillReleased : m_skillPressed;
            m_skillBackground.spriteName = "skillwheel_btn_" + lStatusString;

            float lAlpha = GetSkillStatusAlpha();
            m_skillIconTexture.alpha = lAlpha;
            m_skillBackground.alpha = lAlpha;

            // When not selected, the glow still receives depth 0 and the sprite without a suffix,
            // but it is hidden.
            m_selectedDecal.depth = lDepth;
            m_selectedDecal.spriteName = "btn_glow_skillbtn" + lSpriteString;
            m_selectedDecal.gameObject.SetActive(IsSelected);
        }
    }
}
