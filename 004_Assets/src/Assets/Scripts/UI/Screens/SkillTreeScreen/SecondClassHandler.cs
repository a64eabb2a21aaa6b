/*
 * Lets the player preview a secondary class by picking one of several SelectClassHandler cards,
 * leaving out the card of the current primary class, and mirrors the pick into
 * SkillTreeData.PreviewClass and a half-transparent preview sprite. Init hands the data to each
 * card and subscribes to data changes. Becoming visible or a data change runs UpdateItems, which
 * activates the card matching the preview class, or the first eligible card, and deactivates the
 * rest. A card click arrives through onActivate, and the clicked card is read from the static
 * SelectClassHandler.CurrentActivated during that dispatch. Disabling or clearing puts the sprite
 * back to the committed secondary class.
 */
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.UI.Utils.Extensions;
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.Helpers;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{

    //  ==========================================================================
    public class SecondClassHandler : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Showing rebuilds the card states; hiding only deactivates the object, which runs
        /// OnDisable.
        /// </summary>
        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    UpdateItems();
                }
            }
        }

        public EClassTypeId SelectedType { get; private set; }

        #endregion

        #region SerializeFields

        [SerializeField]
        private SelectClassHandler[] m_classes;
        [SerializeField]
        private UITable m_table;
        [SerializeField]
        private UISprite m_previewImage;

        #endregion

        #region Fields

        private SkillTreeData m_data;
        /// <summary>
        /// The card last activated here; it is deactivated when another card is chosen, and it
        /// decides whether activation animates.
        /// </summary>
        private SelectClassHandler m_prevSelected;
        #endregion

        #region Methods
        /// <summary>
        /// Starts hidden; the data listener stays registered until Clear.
        /// </summary>
        public void Init(SkillTreeData _data)
        {
            Visible = false;
            m_data = _data;
            for (int i = 0; i < m_classes.Length; ++i)
            {
                m_classes[i].Init(_data);
            }
            EventDelegate.Add(m_data.onDataChanged, OnDataChanged);
            m_table.Reposition();
        }

        /// <summary>
        /// Unsubscribes from the data and the cards, and shows the committed secondary class image,
        /// or the empty image when no data was set.
        /// </summary>
        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataChanged);
                SetPreviewImage(m_data.SecondaryClass);
            }
            else
            {
                SetPreviewImage(EClassTypeId.EClassTypeId_None);
            }
            DisableListeners();
        }
        #endregion

        private void Awake()
        {
         
        }

        private void OnDestroy()
        {
            m_prevSelected = null;
        }

        /// <summary>
        /// Card click listening follows this object's enabled state.
        /// </summary>
        private void OnEnable()
        {
            EnableListeners();
        }

        /// <summary>
        /// Leaving the screen drops the uncommitted preview picture in favour of the committed
        /// secondary class.
        /// </summary>
        private void OnDisable()
        {
            SetPreviewImage(m_data != null ? m_data.SecondaryClass : EClassTypeId.EClassTypeId_None);
            DisableListeners();
        }

        /// <summary>
        /// On a plain refresh (_dataUpdate false), the previous card is deactivated without
        /// animation and forgotten, so the next activation animates. On a data update it is kept,
        /// so an already active card returns early in OnActivateInternal and is not replayed.
        /// </summary>
        private void UpdateItems(bool _dataUpdate = false)
        {
            if (!Visible)
            {
                return;
            }

            EClassTypeId primaryClass = m_data.PrimaryClass;
            EClassTypeId secondClass  = m_data.PreviewClass;
            // A preview equal to the primary class is treated as no preview, so the first eligible
            // card gets picked.
            if (secondClass == primaryClass)
            {
                secondClass = EClassTypeId.EClassTypeId_None;
            }

            if (!_dataUpdate && m_prevSelected != null)
            {
                m_prevSelected.Deactivate(false);
                m_prevSelected = null;
            }

            for (int i = 0; i < m_classes.Length; ++i)
            {
                EClassTypeId type = m_classes[i].Type;
                if (type == primaryClass)
                {
                    continue;
                }
                // Cards are checked in array order. Example: primary Thief, no preview, cards
                // Berserker, ShadowBlade, Trickster, Thief. Berserker is activated and becomes
                // secondClass, ShadowBlade and Trickster are deactivated, and Thief is skipped.
                if (type == secondClass || secondClass == EClassTypeId.EClassTypeId_None)
                {
                    OnActivateInternal(m_classes[i]);
                    secondClass = type;
                }
                else
                {
                    m_classes[i].Deactivate(false);
                }
            }

            // A card's Visible setter also adds or removes its click listener.
            for (int i = 0; i < m_classes.Length; ++i)
            {
                m_classes[i].Visible = m_classes[i].Type != primaryClass;
            }

            m_table.Reposition();

            // Switching each shown card off and on runs its OnDisable and OnEnable, which
            // re-register its click listener and refresh its locked state.
            for (int i = 0; i < m_classes.Length; ++i)
            {
                if (m_classes[i].Type != primaryClass)
                {
                    GameObject go = m_classes[i].gameObject;
                    go.SetActive(false);
                    go.SetActive(true);
                }
            }
        }

        private void EnableListeners()
        {
            for (int i = 0; i < m_classes.Length; ++i)
            {
                EventDelegate.Add(m_classes[i].onActivate, OnActivate);
            }
        }

        private void DisableListeners()
        {
            for (int i = 0; i < m_classes.Length; ++i)
            {
                EventDelegate.Remove(m_classes[i].onActivate, OnActivate);
            }
        }

        /// <summary>
        /// SelectClassHandler.CurrentActivated is set only while a card dispatches onActivate, so
        /// it must be read here, synchronously.
        /// </summary>
        private void OnActivate()
        {
            bool reposition = m_prevSelected.Type != m_data.PreviewClass;
            OnActivateInternal(SelectClassHandler.CurrentActivated);
            if (reposition)
            {
                m_table.Reposition();
            }
        }

        /// <summary>
        /// Returns early for a card that is already active. A locked card never counts as active
        /// after Activate, so it passes this check again on each click.
        /// </summary>
        private void OnActivateInternal(SelectClassHandler _selectClass)
        {
            if (_selectClass.Activated)
            {
                return;
            }

            if (m_prevSelected != null && m_prevSelected != _selectClass)
            {
                m_prevSelected.Deactivate(true);
            }

            // Animates in only when switching to a different card; re-activating the same card
            // snaps to the selected look.
            _selectClass.Activate(m_prevSelected != _selectClass);
            SetPreviewImage(_selectClass.Type);
            // Half alpha marks the sprite as a preview rather than the committed class.
            m_previewImage.alpha = 0.5f;

            m_data.PreviewClass = _selectClass.Type;
            m_prevSelected = _selectClass;
        }

        private void OnDataChanged()
        {
            UpdateItems(true);
        }

        /// <summary>
        /// Unknown classes fall back to the same empty image as no class.
        /// </summary>
        private void SetPreviewImage(EClassTypeId _classTypeId)
        {
            switch (_classTypeId)
            {
                case EClassTypeId.EClassTypeId_None:
                    m_previewImage.spriteName = "aUI_img_chrDual_empty";
                    break;
                case EClassTypeId.EClassTypeId_Berserker:
                    m_previewImage.spriteName = "aUI_img_chrDual_baserker";
                    break;
                case EClassTypeId.EClassTypeId_ShadowBlade:
                    m_previewImage.spriteName = "aUI_img_chrDual_shadowblade";
                    break;
                case EClassTypeId.EClassTypeId_Trickster:
                    m_previewImage.spriteName = "aUI_img_chrDual_trickster";
                    break;
                case EClassTypeId.EClassTypeId_Thief:
                    m_previewImage.spriteName = "aUI_img_chrDual_thief";
                    break;
                default:
                    m_previewImage.spriteName = "aUI_img_chrDual_empty";
                    break;
            }
        }

    }
    //  ==========================================================================
}
