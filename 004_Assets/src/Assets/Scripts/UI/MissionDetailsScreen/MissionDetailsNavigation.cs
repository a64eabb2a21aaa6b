/*
 * Connects a set of mission reward items to one shared info popup: clicking an item shows the
 * popup beside it, and closing the popup clears the selection. The selected item is the only state
 * it keeps; the helper replaces it on each click, and the popup's close callback resets it. Start
 * subscribes to every item and to the popup, and OnDestroy removes the same subscriptions.
 */
using UnityEngine;



using AcierProtocol;

using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.InfoPopup;

namespace Assets.Scripts.UI.MissionDetailsScreen
{
	public class MissionDetailsNavigation : MonoBehaviour 
	{
		[SerializeField]
        private UIMissionRewardItemBehaviour[] m_rewardItems;

		[SerializeField]
		private UIScrollBar m_scrollBar;

        [SerializeField]
        private UIInfoPopup m_infoPopup = null;

        /// <summary>
        /// Item whose info the popup currently shows, or null when nothing is selected.
        /// </summary>
        private UIMissionRewardItemBehaviour m_currentSelectedItem = null;

        #region API

        /// <summary>
        /// Moves the scroll bar to its start and deselects the previous item before forcing the
        /// popup shut.
        /// </summary>
        public void Show()
        {
			m_scrollBar.value = 0.0f;

            if(m_currentSelectedItem != null)
            {
                m_currentSelectedItem.IsSelected = false;
            }

            m_infoPopup.CloseNow();
        }

        public void Hide()
        {
            m_infoPopup.CloseNow();
        }

        #endregion

        #region Unity API

        private void Awake()
        {
            
        }

		private void Start()
		{
			for(int i = 0; i < m_rewardItems.Length; ++i)
			{
				UIMissionRewardItemBehaviour item = m_rewardItems[i];
				item.OnClickCallback += OnRewardItemClicked;
			}

            m_infoPopup.CloseNow();
            m_infoPopup.OnPopupClosedCallback += OnClosePopup;
		}

        private void OnDestroy()
        {
            for(int i = 0; i < m_rewardItems.Length; ++i)
            {
                UIMissionRewardItemBehaviour item = m_rewardItems[i];
                item.OnClickCallback -= OnRewardItemClicked;
            }

            m_infoPopup.OnPopupClosedCallback -= OnClosePopup;
        }

        #endregion

        #region Event Handlers

        private void OnRewardItemClicked(UIMissionRewardItemBehaviour _rewardItem)
        {
		// Clicks are ignored while either of these two tutorial categories is active.
		if(SolraDor.Utils.Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatGuideEraSelect) || SolraDor.Utils.Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs26Contracts))
		{
			return;
		}
		
            // The helper receives the old and new items and returns the one that stays selected.
            m_currentSelectedItem = UIInfoPopupHelper.UpdateInfoPopupByRewardItem(m_infoPopup, m_currentSelectedItem, _rewardItem, true);

            // The popup is moved to the left of the clicked item only when the helper returned a
            // selection.
            if(m_currentSelectedItem != null)
			{
                UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, _rewardItem.gameObject, UIInfoPopup.EPlacementSide.Left);
			}
        }

        private void OnClosePopup()
        {
            if(m_currentSelectedItem != null)
            {
                m_currentSelectedItem.IsSelected = false;
            }

            m_currentSelectedItem = null;
        }

        #endregion
    }
}
