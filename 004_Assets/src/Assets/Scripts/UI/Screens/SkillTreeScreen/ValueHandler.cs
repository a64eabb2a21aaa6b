/*
 * Shows a skill level as a colored number over a background frame. Setting Value rebuilds the
 * label and the sprite and makes the badge visible. Setting Locked changes only the sprite. Level
 * 5 gets the max-level color from SkillTreeData and the max frame, so Init must supply the data
 * before a Value of 5 is set.
 */
using Assets.Scripts.UI.Localization;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class ValueHandler : MonoBehaviour
    {
        #region Private serialized fields

        [SerializeField]
        private UIExtendedLabel m_valueLabel;

        [SerializeField]
        private UISprite m_backgroundSprite;

        #endregion


        #region Interface

        public void Init(SkillTreeData _data)
        {
            m_data = _data;
        }

        public int Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                UpdateLabel();
            }
        }

        public bool Locked
        {
            get { return m_locked; }
            set
            {
                m_locked = value;
                UpdateSprite();
            }
        }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                // The background sprite's object is switched together with this object, so hiding
                // the badge hides the frame as well.
                gameObject.SetActive(m_visible);
                m_backgroundSprite.gameObject.SetActive(m_visible);
            }
        }        

        #endregion

        #region MonoBehaviour implementation

        /// <summary>
        /// Awake applies the serialized visibility and stores the label's starting color. That
        /// color is used for every level except 5.
        /// </summary>
        void Awake()
        {
            m_valueLabel.supportEncoding = true;
            Visible = m_visible;            
            m_color = m_valueLabel.color;
        }

        #endregion

        #region Private methods and members

        /// <summary>
        /// Changing the value always forces the badge visible. This can undo an earlier Visible =
        /// false set by a caller.
        /// </summary>
        private void UpdateLabel()
        {
            m_valueLabel.supportEncoding = true;
            // The NGUI color tag is placed in front of the localized number and closed with [-].
            // For example, level 3 shows in the stored color, and level 5 shows in
            // data.MaxLevelColor.
            m_valueLabel.text = string.Format("{0}{1}[-]", 
                Value == 5 ? m_data.MaxLevelColor.ToNGUIColorString(): m_color.ToNGUIColorString(), 
                LocalizationManager.Instance.GetInteger(Value));            

            UpdateSprite();

            Visible = true;                
        }

        /// <summary>
        /// Locked takes priority over the level: a locked badge always uses the zero frame,
        /// whatever Value is.
        /// </summary>
        private void UpdateSprite()
        {
            if (m_locked)
            {
                m_backgroundSprite.spriteName = "aUI_fra_skillRank_zero";
            }
            else
            {
                m_backgroundSprite.spriteName = (Value == 5) ? "aUI_fra_skillRank_max" : "aUI_fra_skillRank";
            }
        }

        private SkillTreeData m_data;
        private Color m_color;
        private int m_value;
        private bool m_locked;
        private bool m_visible;

        #endregion


    }
}
