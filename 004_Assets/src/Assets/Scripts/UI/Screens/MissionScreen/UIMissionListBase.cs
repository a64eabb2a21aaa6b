/*
 * Base for scrolling mission lists: it connects a wrap container's items to click handling and
 * keeps the selected item, its index and its id in step. OnInit subscribes to the container's
 * creation and update events. Each created item is anchored to m_itemAnchorTarget, and its clicks
 * go to OnItemClicked. A selection change calls OnCurrentSelectedChanged, which by default
 * rebuilds the globe link through the abstract SetupEarthGlobeConnection. Subclasses fill rows in
 * OnWraperItemUpdate, and OnDestroy removes the subscriptions.
 */
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
    public abstract class UIMissionListBase : UIMissionSubMenuBase
    {
        [SerializeField]
        protected UIExtendedWrapContent m_wrapperContainer;
        [SerializeField]
        protected UIRect m_itemAnchorTarget;
        [SerializeField]
        protected UIPanel m_scrollPanel;

        protected UIMissionItemBase m_currentSelected;

        /// <summary>
        /// Holds the index from before the last real change of CurrentSelectedIndex; setting the
        /// same index again leaves it untouched.
        /// </summary>
        int m_previousIndex;
        int m_currentSelectedIndex;
        

        public string CurrentSelectedId { get; set; }
        public int CurrentSelectedIndex
        {
            get { return m_currentSelectedIndex; }
            set
            {
                if (CurrentSelectedIndex != value)
                {
                    m_previousIndex = m_currentSelectedIndex;
                }
                m_currentSelectedIndex = value;
            }
        }

        public UIMissionItemBase CurrentSelected 
        { 
            get 
            { 
                return m_currentSelected; 
            } 
            set
            {
                // Only the outgoing item is deselected, and only while its Index still equals the
                // stored index; an item whose Index no longer matches keeps its state.
                if (CurrentSelected != value && CurrentSelected != null && CurrentSelected.Index == CurrentSelectedIndex)
                {
                    CurrentSelected.IsSelected = false;
                }  
                // Null clears only the item reference; the index and id keep their last values.
                if (value != null)
                {
                    CurrentSelectedIndex = value.Index;
                    CurrentSelectedId = value.ItemId;                   
                }

                m_currentSelected = value;
                // Runs on every assignment, even of the same item, and passes m_previousIndex,
                // which may date from an earlier change.
                OnCurrentSelectedChanged(m_previousIndex);
            } 
        }

		public override void OnInit(EarthPinManager _earthPinManager)
        {
			base.OnInit(_earthPinManager);

            // Handlers are attached before Init, so any item the container creates or updates
            // during Init is already anchored and hooked.
            m_wrapperContainer.OnUpdateItem += OnWraperItemUpdate;
            m_wrapperContainer.OnItemCreated += OnWrapperItemCreated;
            m_wrapperContainer.MoveInstant = true;
            m_wrapperContainer.Init();          
        }

        public void OnDestroy()
        {
            m_currentSelected = null;

            m_wrapperContainer.OnUpdateItem -= OnWraperItemUpdate;
            m_wrapperContainer.OnItemCreated -= OnWrapperItemCreated;

            // Children may be null; each live item loses its click handler so it no longer calls
            // back into this list.
            if (m_wrapperContainer.Children is object)
            {
                for (int i = 0; i < m_wrapperContainer.Children.Count; i++)
                {
                    Transform transform = m_wrapperContainer.Children[i];
                    if (transform != null)
                    {
                        UIMissionItemBase item = transform.GetComponent<UIMissionItemBase>();
                        if (item != null)
                        {
                            item.OnItemClickedCallback -= OnItemClicked;
                        }
                    }
                }
            }
        }

        protected void OnWrapperItemCreated(Transform _transform)
        {
            UIMissionItemBase itemRegion = _transform.GetComponent<UIMissionItemBase>();
            if (itemRegion != null)
            {
                itemRegion.UpdateItemAnchor(m_itemAnchorTarget);
                itemRegion.OnItemClickedCallback += OnItemClicked;
            }
        }

        protected abstract void SetupEarthGlobeConnection();
        protected abstract void OnWraperItemUpdate(Transform _transform, int _index);

        /// <summary>
        /// A click on the row already selected (matched by id) acts like the primary action button
        /// and plays the accept sound. A click on any other row makes that row the selection.
        /// </summary>
        protected virtual void OnItemClicked(UIMissionItemBase _selectedItem)
        {
            if(CurrentSelectedId == _selectedItem.ItemId)
            {
                OnActionButtonClicked(UIMissionActionButtonBar.EButtonType.Primary);
                Audio.AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_accept);
            }
            else
            {
                CurrentSelected = _selectedItem;
            }
        }

        protected virtual void OnCurrentSelectedChanged(int _previous)
        {
            //Setup the Globe transition
            SetupEarthGlobeConnection();
        }
    }
}
