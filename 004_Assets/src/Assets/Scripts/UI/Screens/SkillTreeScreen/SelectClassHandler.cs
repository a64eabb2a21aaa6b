/*
 * Drives one selectable class card: class image, name, three description lines or a locked label,
 * and scale and highlight tweens for activation. A click on its trigger stores this card in the
 * static CurrentActivated, runs the onActivate listeners and clears it, so listeners can identify
 * the clicked card only during that call. Data changes hide the card when its type is the primary
 * class and re-read its locked state; a locked card loses its collider and shows the locked label
 * in place of the descriptions. Click listening is added and removed with Visible and with enable
 * and disable.
 */
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Localization;
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.Helpers;
using System.Collections.Generic;


namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{

    //  ==========================================================================
    public class SelectClassHandler : MonoBehaviour
    {
        #region Event Handling
        public List<EventDelegate> onActivate = new List<EventDelegate>();
        #endregion

        /// <summary>
        /// Not null only while OnTabActivate runs the onActivate listeners.
        /// </summary>
        public static SelectClassHandler CurrentActivated = null;


        #region Methods

        /// <summary>
        /// Refreshes at once, then follows later data changes until Clear.
        /// </summary>
        public void Init(SkillTreeData _data)
        {
            m_data = _data;
            OnDataUpdated();
            EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
        }

        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Click listening follows visibility, so hidden cards ignore clicks.
        /// </summary>
        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    EnableListeners();
                }
                else
                {
                    DisableListeners();
                }
            }
        }

        public EClassTypeId Type { get { return m_type; } }
        /// <summary>
        /// Stays false for a locked card even after Activate.
        /// </summary>
        public bool Activated { get; private set; }
        #endregion

        #region SerializeFields
        [SerializeField]
        private UIExtendedLabel m_heading;

        [SerializeField]
        private UIExtendedLabel m_description1;
        [SerializeField]
        private UIExtendedLabel m_description2;
        [SerializeField]
        private UIExtendedLabel m_description3;

        [SerializeField]
        private UIExtendedLabel m_comingSoonLabel;

        [SerializeField]
        private UISprite m_classImage;
        [SerializeField]
        private EClassTypeId m_type;
        [SerializeField]
        private TweenScale m_scaleTween;
        [SerializeField]
        private TweenAlpha m_highLight;
        [SerializeField]
        private BoxCollider m_boxCollider;
        [SerializeField]
        private UIEventTrigger m_activationTrigger;
        #endregion

        #region Fields

        private UIExtendedLabel[] m_descriptions;
        private SkillTreeData m_data;

        bool m_isLocked;
        #endregion

        /// <summary>
        /// The array order matches DescriptionId indices 0 to 2 used by SetDesc.
        /// </summary>
        private void Awake()
        {
            m_descriptions = new[] { m_description1, m_description2, m_description3 };
        }

        /// <summary>
        /// Image, name and descriptions come from the class description at the index of m_type,
        /// which must exist for every card's type.
        /// </summary>
        private void Start()
        {
            m_classImage.spriteName = Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)m_type].AvatarCreation;
            m_heading.LocalizationKey = Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)m_type].NameId;
            SetDesc();

            ClassEntitlementDescription descriptions;
            m_isLocked = ClassLockedStateHelper.GetClassTypeLocked(m_type, out descriptions);

            UpdateLockedStatus();
        }

        /// <summary>
        /// Runs on each enable, including the off-and-on toggle done by SecondClassHandler, so
        /// listeners and locked state are refreshed then.
        /// </summary>
        private void OnEnable()
        {
            EnableListeners();
            OnDataUpdated();
        }

        private void OnDisable()
        {
            DisableListeners();
        }

        private void OnDestroy()
        {
            Clear();
            DisableListeners();
        }

        private void SetDesc()
        {
            for (int i = 0; i < m_descriptions.Length; ++i)
            {
                m_descriptions[i].LocalizationKey = (StringId) Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int) m_type].DescriptionId[i];
            }
        }

        /// <summary>
        /// Does nothing until Init has set the data. Setting Visible may disable the card, which
        /// also removes its click listener.
        /// </summary>
        private void OnDataUpdated()
        {
            if (m_data != null)
            {
                Visible = m_data.PrimaryClass != m_type;

                ClassEntitlementDescription descriptions;
                m_isLocked = ClassLockedStateHelper.GetClassTypeLocked(m_type, out descriptions);
                m_boxCollider.enabled = !m_isLocked;
                m_comingSoonLabel.text = LocalizationManager.Instance.Get(descriptions.DescriptionUnlocked);
                UpdateLockedStatus();
            }
        }

        private void EnableListeners()
        {
            EventDelegate.Add(m_activationTrigger.onClick, OnTabActivate);
        }

        private void DisableListeners()
        {
            EventDelegate.Remove(m_activationTrigger.onClick, OnTabActivate);
        }

        private void OnTabActivate()
        {
            CurrentActivated = this;
            EventDelegate.Execute(onActivate);
            CurrentActivated = null;
        }

        /// <summary>
        /// Sets the highlight to run from 0 to 1. When animating, the scale tweens from 1 to 1.1
        /// over 0.4 seconds; otherwise the card snaps to scale 1.1 with full highlight.
        /// </summary>
        public void Activate(bool _animate)
        {
            m_highLight.from = 0.0f;
            m_highLight.to = 1.0f;
            if (_animate)
            {
                m_scaleTween.from = Vector3.one;
                m_scaleTween.to = new Vector3(1.1f, 1.1f, 1.1f);
                m_scaleTween.duration = 0.4f;
                m_scaleTween.ResetToBeginning();
                m_scaleTween.PlayForward();

                m_highLight.ResetToBeginning();
                m_highLight.PlayForward();
            }
            else
            {
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                m_highLight.value = 1.0f;
            }
            Activated = !m_isLocked;
        }

        /// <summary>
        /// The reverse of Activate, from 1.1 back to 1. It also restores the collider for unlocked
        /// cards and always clears Activated.
        /// </summary>
        public void Deactivate(bool _animate)
        {
            m_highLight.from = 1.0f;
            m_highLight.to = 0.0f;
            if (_animate)
            {
                m_scaleTween.from = new Vector3(1.1f, 1.1f, 1.1f);
                m_scaleTween.to = Vector3.one;
                m_scaleTween.duration = 0.4f;
                m_scaleTween.ResetToBeginning();
                m_scaleTween.PlayForward();

                m_highLight.ResetToBeginning();
                m_highLight.PlayForward();
            }
            else
            {
                transform.localScale = Vector3.one;
                m_highLight.value = 0.0f;
            }

            m_boxCollider.enabled = !m_isLocked;
            Activated = false;
        }

        /// <summary>
        /// Shows either the locked label or the three descriptions, never both.
        /// </summary>
        public void UpdateLockedStatus()
        {
            m_comingSoonLabel.gameObject.SetActive(m_isLocked);
            m_description1.gameObject.SetActive(!m_isLocked);
            m_description2.gameObject.SetActive(!m_isLocked);
            m_description3.gameObject.SetActive(!m_isLocked);
        }
    }
    //  ==========================================================================
}
