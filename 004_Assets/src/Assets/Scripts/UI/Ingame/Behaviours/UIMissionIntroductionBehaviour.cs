/*
 * Shows a mission introduction label that can be placed at one of several configured anchors.
 * ShowIntroductionText stores the alignment, offset, colour, size and an optional string ID. It
 * then calls UpdateIntroductionText, which moves the label under the placeholder that matches the
 * alignment, applies the styling and localization key, and shows the tween helper. SetData instead
 * writes text that is already localized. Releasing a tap over this object invokes OnTapScreen.
 */
using System;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    /// <summary>
    /// Pairs an alignment value with the transform the label is moved under when that alignment is
    /// chosen.
    /// </summary>
    [Serializable]
    public class UIMissionIntroductionPlaceHolders
    {
        [SerializeField]
        private Introduction.EUIAlignment m_alignment;
        public Introduction.EUIAlignment UIAlignment { get { return m_alignment; } }

        [SerializeField]
        private Transform m_parent;
        public Transform ParentTransform { get { return m_parent; } }
    }

    public class UIMissionIntroductionBehaviour : UIBaseBehaviour
    {
        public delegate void TapScreen();
        /// <summary>
        /// Invoked on release over this object; it may be null, in which case nothing happens.
        /// </summary>
        public TapScreen OnTapScreen;

        [SerializeField]
        private GameObject m_mainContainer;

        [SerializeField]
        private UITweenHelper m_tweenHelper;

        [SerializeField]
        private UIExtendedLabel m_introductionText;
        [SerializeField]
        private UIMissionIntroductionPlaceHolders[] m_placeHolders;

        /// <summary>
        /// These serialized defaults are what UpdateIntroductionText uses when run from the context
        /// menu without ShowIntroductionText.
        /// </summary>
        [SerializeField]
        private Introduction.EUIAlignment m_uiAlignment = Introduction.EUIAlignment.Center;
        [SerializeField]
        private int m_uiLocaStringID = 0;
        [SerializeField]
        private Vector2 m_uiFontOffset = Vector2.zero;    //with quite dynamic text we want to have some control over the position
        [SerializeField]                        //so position is pulled out in configurator so users can adapt it to the
        private Color m_uiFontColor = Color.white; //we also pull out the color controll as designers might want to adjusteithe
        [SerializeField]
        private int m_uiFontSize = 0;                 //and the size of the text as well.

        public void ShowIntroductionText(int _uiLocaStringID, Introduction.EUIAlignment _uiAlignment, Vector2 _uiFontOffset, Color _uiFontColor, int _uiFontSize)
        {
            // A negative ID keeps the stored one; every other argument overwrites its stored
            // value.
            if(_uiLocaStringID >= 0)
            {
                m_uiLocaStringID = _uiLocaStringID;
            }
            m_uiAlignment = _uiAlignment;
            m_uiFontOffset = _uiFontOffset;
            m_uiFontColor = _uiFontColor;
            m_uiFontSize = _uiFontSize;

            UpdateIntroductionText();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.MissionIntroduction; }
        }

        public void Init()
        {
            m_tweenHelper.gameObject.SetActive(false);
            m_mainContainer.SetActive(true);
        }

        public void SetData(string _localizedLocation)
        {
            // The label's key and the stored ID are both reset before the raw text is written, so
            // no earlier string ID stays stored for UpdateIntroductionText to reapply.
            m_introductionText.LocalizationKey = Localization.StringId.Invalid;
            m_uiLocaStringID = (int)Localization.StringId.Invalid;
            m_introductionText.text = _localizedLocation;
        }

        private void OnPress(bool _isPressed)
        {
            // Fires only when the press ends and the pointer is still over this object, so
            // pressing and then dragging off does nothing.
            if (!_isPressed && UICamera.hoveredObject == gameObject)
            {
                if (OnTapScreen != null)
                    OnTapScreen();
            }
        }

        [ContextMenu("UpdateIntroductionText")]
        private void UpdateIntroductionText()
        {
            // Because of the break, the first placeholder with a matching alignment wins. With no
            // match, the label keeps its parent, colour and size, but the key and visibility below
            // are still applied.
            for (int i = 0; i < m_placeHolders.Length; ++i)
            {
                UIMissionIntroductionPlaceHolders placeHolder = m_placeHolders[i];
                if (placeHolder.UIAlignment == m_uiAlignment)
                {
                    Transform labelTransform = m_introductionText.transform;
                    // The local position is overwritten just after, so the offset is measured from
                    // the new placeholder.
                    labelTransform.parent = placeHolder.ParentTransform;

                    UIWidget placeWidgetHolder = placeHolder.ParentTransform.GetComponent<UIWidget>();
                    m_introductionText.pivot = placeWidgetHolder.pivot;
                    m_introductionText.color = m_uiFontColor;
                    m_introductionText.fontSize = m_uiFontSize;
                    labelTransform.localPosition = m_uiFontOffset;

                    break;
                }
            }

            // Only a positive ID sets a key; the default 0 leaves the current text as it is.
            if (m_uiLocaStringID > 0)
            {
                m_introductionText.LocalizationKey = (Localization.StringId)m_uiLocaStringID;
            }

            m_tweenHelper.SetVisibility(true);
        }
    }
}
