/*
 * Drives one skill slot in a tier of the skill tree. It shows either the active or the passive
 * icon next to a value display, fades the slot when the skill or its tier is locked, and plays a
 * one-shot upgrade effect when the selected skill is trained. InitScreen creates the effect
 * objects once, and Init then binds the slot to a SkillTreeData, a tier index and a skill type,
 * subscribes to the data's events and refreshes. Every data event except training leads back to
 * UpdateHandler, which re-reads the skill for whichever class is currently selected. Disabling the
 * component unsubscribes it from the data, so it stays silent until Init is called again.
 */
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class SkillButtonHandler : MonoBehaviour
    {
        [SerializeField]
        private IconHandler m_activeHandler;
        [SerializeField]
        private IconHandler m_passiveHandler;
        [SerializeField]
        private SkillValueHandler m_ValueHandler;
        [SerializeField]
        private UIWidget m_widget;
        [SerializeField]
        private GameObject m_SkillUpgradePrefabActive;
        [SerializeField]
        private GameObject m_SkillUpgradePrefabPassive;
        [SerializeField]
        private GameObject m_SkillUpgradePrefabActiveToMax;
        [SerializeField]
        private GameObject m_SkillUpgradePrefabPassiveToMax;
        [SerializeField]
        private UIWidget m_transparencyContainer;

        /// <summary>
        /// Upgrade effect instances that InitScreen creates as children of this slot; the Max one
        /// is used for high levels. Both stay hidden except while an effect plays.
        /// </summary>
        private GameObject m_selectedPrefab;
        private GameObject m_selectedPrefabMax;
        private SkillTreeData m_data;
        /// <summary>
        /// Slot position: UpdateHandler uses the skill type's integer value as the skill index
        /// inside the tier row picked by m_tierIndex.
        /// </summary>
        private AssassinSkillInTraining.SkillType m_type;
        private int m_tierIndex;

        /// <summary>
        /// Raised when either icon reports a selection, right after the value animation starts.
        /// </summary>
        public List<EventDelegate> onSelect = new List<EventDelegate>();


        /// <summary>
        /// The getter reads true when a visible icon is highlighted, and UpdateHandler leaves only
        /// one icon visible. The setter writes to the active icon if it is visible, otherwise to
        /// the passive one, and does nothing if neither is visible.
        /// </summary>
        public bool Highlighted
        {
            get
            {
                return (m_activeHandler.Visible && m_activeHandler.Highlighted) || (m_passiveHandler.Visible && m_passiveHandler.Highlighted);
            }           
            set
            {
                if (m_activeHandler.Visible)
                    m_activeHandler.Highlighted = value;
                else if(m_passiveHandler.Visible)
                    m_passiveHandler.Highlighted = value;
            }
        }
        
       
        /// <summary>
        /// Creates the normal and max upgrade effects only on the first call, picking the active or
        /// passive pair from _type. Later calls reuse them even if _type differs. Both start
        /// hidden, and OnSkillTrained needs them to exist before it can show an effect.
        /// </summary>
        public void InitScreen(AssassinSkillInTraining.SkillType _type)
        {
            if (m_selectedPrefab == null)
            {
                if (_type == AssassinSkillInTraining.SkillType.ACTIVE)
                {
                    m_selectedPrefab = NGUITools.AddChild(gameObject, m_SkillUpgradePrefabActive);
                    m_selectedPrefabMax = NGUITools.AddChild(gameObject, m_SkillUpgradePrefabActiveToMax);
                }
                else
                {
                    m_selectedPrefab = NGUITools.AddChild(gameObject, m_SkillUpgradePrefabPassive);
                    m_selectedPrefabMax = NGUITools.AddChild(gameObject, m_SkillUpgradePrefabPassiveToMax);
                }

                m_selectedPrefabMax.SetActive(false);
                m_selectedPrefab.SetActive(false);
            }
            m_ValueHandler.InitScreen();
        }

        public void Init(SkillTreeData _data, int _tierIndex, AssassinSkillInTraining.SkillType _type)
        {
            // Hides any effect still showing from a previous binding; the null checks cover a call
            // made before InitScreen.
            if (m_selectedPrefab != null && m_selectedPrefabMax != null)
            {
                m_selectedPrefab.SetActive(false);
                m_selectedPrefabMax.SetActive(false);
            }

            m_data = _data;
            m_type = _type;
            m_tierIndex = _tierIndex;
            // Three of these events lead to UpdateHandler; onSkillTrained plays the upgrade effect
            // instead.
            EventDelegate.Add(m_data.onClassSelectionChanged, OnClassSelectionChange);
            EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
            EventDelegate.Add(m_data.onSkillTrained, OnSkillTrained);
            EventDelegate.Add(m_data.onSkillSelectionChange, OnSkillSelectionChange);

            m_ValueHandler.Init(_data, _tierIndex, _type);
            m_activeHandler.Init(_data, _tierIndex, _type);
            m_passiveHandler.Init(_data, _tierIndex, _type);
            // Refreshes immediately so the slot is correct without waiting for a data event.
            UpdateHandler();
        }

        /// <summary>
        /// Unsubscribes from the bound data and forgets it; a second call finds m_data null and
        /// does nothing.
        /// </summary>
        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onClassSelectionChanged, OnClassSelectionChange);
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onSkillTrained, OnSkillTrained);
                EventDelegate.Remove(m_data.onSkillSelectionChange, OnSkillSelectionChange);
            }
            m_data = null;
        }


        #region Events

        void OnDestroy()
        {
            m_data = null;
            m_selectedPrefab = null;
            m_selectedPrefabMax = null;
        }

        void OnEnable()
        {
            EventDelegate.Add(m_activeHandler.onSelected, OnSelected);
            EventDelegate.Add(m_passiveHandler.onSelected, OnSelected);
        }
        /// <summary>
        /// Icon listeners come back on enable, but the data subscriptions removed by Clear return
        /// only through another Init.
        /// </summary>
        void OnDisable()
        {
            EventDelegate.Remove(m_activeHandler.onSelected, OnSelected);
            EventDelegate.Remove(m_passiveHandler.onSelected, OnSelected);
            Clear();
        }

        void OnDataUpdated()
        {
            UpdateHandler();
        }

        void OnClassSelectionChange()
        {
            UpdateHandler();
        }

        void OnSkillSelectionChange()
        {
            UpdateHandler();
        }

        void OnSelected()
        {
            m_ValueHandler.StartAnimationExternally();
            EventDelegate.Execute(onSelect);
        }

       
        #endregion
        
        
        /// <summary>
        /// Looks up the skill at (selected class, tier, type as skill index) and passes it to all
        /// three displays. Exactly one icon stays visible: the active icon for ACTIVE and the
        /// passive icon for any other type. The slot fades to alpha 0.3 if the skill or its whole
        /// tier is locked, and is 1 otherwise.
        /// </summary>
        void UpdateHandler()
        {
            var skillData = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);
            m_ValueHandler.UpdateHandler(skillData);
            m_ValueHandler.Visible = true;
            
            m_activeHandler.UpdateHandler(skillData);
            m_activeHandler.Visible = m_type == AssassinSkillInTraining.SkillType.ACTIVE;

            m_passiveHandler.UpdateHandler(skillData);
            m_passiveHandler.Visible = !(m_type == AssassinSkillInTraining.SkillType.ACTIVE);

            var tier = m_data.GetTierByIndex(m_tierIndex);
            
            m_transparencyContainer.alpha = skillData.Locked || tier.Locked() ? 0.3f : 1;
        }

        /// <summary>
        /// Only the slot holding the currently selected skill reacts. A level above 4, so 5 or
        /// more, picks the max effect, otherwise the normal one. The clip plays once, and
        /// CheckAnimation hides it after the clip's length.
        /// </summary>
        void OnSkillTrained()
        {
            var data = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);
            if (data.SkillId == m_data.SelectedSkill)
            {
                var prefabToShow = data.Level > 4 ? m_selectedPrefabMax : m_selectedPrefab;
                var animation = prefabToShow.GetComponent<UnityEngine.Animation>();
                prefabToShow.SetActive(true);
                animation.wrapMode = WrapMode.Once;
                animation.Play();
                StartCoroutine(CheckAnimation(animation.clip.length));
            }
        }

        /// <summary>
        /// Adds each frame's time to a counter until it passes _time, then waits one more end of
        /// frame and hides both effects. Example: a 1 s clip at 60 fps, with deltaTime about
        /// 0.0167, passes the threshold after roughly 61 frames.
        /// </summary>
        IEnumerator CheckAnimation(float _time)
        {
            var counter = 0f;

            while (true)
            {
                counter += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                if (counter > _time)
                {
                    yield return new WaitForEndOfFrame();
                    m_selectedPrefab.SetActive(false);
                    m_selectedPrefabMax.SetActive(false);
                    yield break;
                }
            }
        }
    }
}
