/*
 * Draws one skill slot of a tree tier. Init fixes which tier and skill type the slot stands for.
 * UpdateHandler resets every visual and then shows the background, highlight and glow that fit the
 * skill's lock state and level, while the icon texture is looked up and shown one frame later in
 * Update. While enabled, the slot listens to its toggle: turning it on lights the glow, runs
 * onSelected and stores the skill as the tree's selected skill; turning it off runs onDeSelected.
 */
using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class IconHandler : MonoBehaviour
    {

        [SerializeField] private UISprite m_BackgroundNormal;

        [SerializeField] private UISprite m_BackgroundFull;

        [SerializeField] private UISprite m_Highlight;

        [SerializeField] private UITexture m_icon;

        [SerializeField] private UISprite m_Glow;

        [SerializeField] private UIToggle m_Toggle;

        [SerializeField] private UIWidget m_colliderWidget;

        /// <summary>
        /// Both lists run from OnToggleChange before the tree's selected skill is written, so a
        /// listener still sees the previous selection.
        /// </summary>
        public List<EventDelegate> onSelected = new List<EventDelegate>();

        public List<EventDelegate> onDeSelected = new List<EventDelegate>();

        private SkillTreeData m_data;

        private int m_tierIndex;

        private AssassinSkillInTraining.SkillType m_type;

        private SkillData m_skillData;

        private bool m_updateTexturesOnUpdate;

        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public bool Highlighted
        {
            get { return m_Glow.gameObject.activeSelf; }
            set { m_Glow.gameObject.SetActive(value); }
        }

        public void Init(SkillTreeData _data, int _tierIndex, AssassinSkillInTraining.SkillType _type)
        {
            m_data = _data;
            m_tierIndex = _tierIndex;
            m_type = _type;
            m_colliderWidget.ResizeCollider();
        }

        /// <summary>
        /// When no skill is passed, the slot looks up its own skill by primary selection, tier and
        /// type. If that also yields null, everything stays hidden and no texture load is queued.
        /// </summary>
        public void UpdateHandler(SkillData _skillData = null)
        {
            DisableAll();

            m_skillData = _skillData;

            if (m_skillData == null)//if there is no skill data passed in its becasue it is a skill that hasnt been allocated yet or a skill not selected in the second class selection screen
            {
                m_skillData = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);
            }

            if (m_skillData != null)
            {
                m_updateTexturesOnUpdate = true;

                // The three backgrounds work as follows: an unlocked skill below max shows only
                // the highlight, a maxed skill shows the full background, and a locked skill below
                // max shows the normal background.
                m_Highlight.gameObject.SetActive(!m_skillData.Locked && m_skillData.Level < UIConstants.MAX_SKILL_LEVEL);
                m_BackgroundFull.gameObject.SetActive(m_skillData.Level == UIConstants.MAX_SKILL_LEVEL);
                m_BackgroundNormal.gameObject.SetActive(m_skillData.Level < UIConstants.MAX_SKILL_LEVEL && m_skillData.Locked);
                // The icon stays hidden until Update has assigned the texture on the next frame.
                m_icon.gameObject.SetActive(false);
                m_Glow.gameObject.SetActive(m_data.SelectedSkill == m_skillData.SkillId);
            }
        }

        private void Awake()
        {
            DisableAll();
        }

        private void OnDestroy()
        {
            m_data = null;
        }

        private void OnEnable()
        {
            // The slot listens only while enabled, so a disabled slot ignores toggle changes;
            // OnDisable also clears all visuals.
            EventDelegate.Add(m_Toggle.onChange, OnToggleChange);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_Toggle.onChange, OnToggleChange);
            DisableAll();
        }

        private void DisableAll()
        {
            if (m_Toggle != null)
            {
                // Allowing none around the reset lets a grouped toggle be switched off; the group
                // rule is then restored.
                m_Toggle.optionCanBeNone = true;
                m_Toggle.value = false;
                m_Toggle.optionCanBeNone = false;
            }
            if (m_BackgroundNormal != null) m_BackgroundNormal.gameObject.SetActive(false);
            if (m_BackgroundFull != null)   m_BackgroundFull.gameObject.SetActive(false);
            if (m_Highlight != null)        m_Highlight.gameObject.SetActive(false);
            if (m_icon != null)             m_icon.gameObject.SetActive(false);
            if (m_Glow != null) m_Glow.gameObject.SetActive(false);
        }

        private void Update()
        {
            //We wait until the frame after to set the texture because there seems to be a race condition where
            //the texture can become null at maybe 1/10 occasions.
            if (m_updateTexturesOnUpdate)
            {
                m_updateTexturesOnUpdate = false;

                //Update the textures
                var gameDb = global::Main.Instance.GameDB;
                // Maps the skill's id to a game id, fetches its definition and uses its IconUp
                // texture.
                var skillDef = gameDb.GetItem<SkillDefinition>(gameDb.FindGameIdFromGuid(m_skillData.SkillId));

                m_icon.mainTexture = skillDef.IconUp.AccessObject<Texture2D>();

                m_icon.gameObject.SetActive(true);
            }
        }

        private void OnToggleChange()
        {
            Highlighted = m_Toggle.value;

            EventDelegate.Execute(m_Toggle.value ? onSelected : onDeSelected);

            if (m_Toggle.value)//selected
            {
                var selectedSkill = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);

                m_data.SelectedSkill = selectedSkill.SkillId;
            }
        }
    }
}
