/*
 * Root view of the leaderboard accordion. It exposes the table and the tab prefabs so a controller
 * can build rows, clears rows, and moves and tweens a selection highlighter. Each request to
 * reposition the table registers a one-shot handler. After NGUI lays out the table, that handler
 * resets the scroll view so the list starts at its top. The handler is registered on start and on
 * each UpdateTable call, and it is removed on destroy.
 */
using Assets.Scripts.UI.Behaviours.AccordionTab;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Accordion
{
    public class UIAccordionRootView : UIViewPresenterBase
    {
        [CheckAssigned]  [SerializeField] private UITable                             m_rootTable;
        [CheckAssigned]  [SerializeField] private UIScrollView                        m_scrollView;
        [CheckAssigned]  [SerializeField] private BBTweenAlpha                        m_selectedTabHighlighterTween;
        [CheckAssigned]  [SerializeField] private UIAccordionLeaderboardCategoryTab   m_categoryTabPrefab;
        [CheckAssigned]  [SerializeField] private UIAccordionLeaderboardEntryTab      m_entryTabPrefab;
        public UITable RootTable                                  => m_rootTable;
        public UIAccordionLeaderboardCategoryTab CategoryTabPrefab => m_categoryTabPrefab;
        public UIAccordionLeaderboardEntryTab EntryTabPrefab      => m_entryTabPrefab;

        public void UpdateTable()
        {
            // Subscribe before requesting the reposition so the handler catches this layout pass;
            // OnFirstReposition then removes itself.
            m_rootTable.onReposition += OnFirstReposition;
            m_rootTable.repositionNow =  true;
        }

        public void ClearTable()
        {
            // Guards against being called during teardown, when the table may already be
            // destroyed.
            if (m_rootTable != null && m_rootTable.transform != null)
            {
                m_rootTable.transform.ClearChildren();
            }
        }

        public void SetTabHighlighterVisibility(bool _isVisible) => m_selectedTabHighlighterTween.gameObject.SetActive(_isVisible);

        public void PlayTabHighlighterTween(bool _forward)
        {
            if (_forward)
            {
                m_selectedTabHighlighterTween.StartTweenPlayForward();
            }
            else
            {
                m_selectedTabHighlighterTween.StartTweenPlayReverse();
            }
        }

        public void UpdateTabHighlighterLocation(float _positionY)
        {
            // Only the world-space y changes; x and z are kept.
            Vector3 position =  m_selectedTabHighlighterTween.transform.position;
            position.y       =  _positionY;
            m_selectedTabHighlighterTween.transform.position = position;

            m_selectedTabHighlighterTween.gameObject.SetActive(true);
            m_selectedTabHighlighterTween.StartTweenPlayForward();
        }

        public void RepositionScrollViewIfOutofBounds()
        {
            // Passing true recalculates bounds first, so the checks below use the current content
            // size.
            m_scrollView.UpdateScrollbars(true);
            // Vertical scrolling is allowed, but the content now fits the panel, for example after
            // collapsing tabs. Pulling it back into bounds stops it from staying scrolled past the
            // edge.
            if (m_scrollView.canMoveVertically && !m_scrollView.shouldMoveVertically)
            {
                // Passing false lets NGUI move it back with a spring instead of snapping
                // instantly.
                m_scrollView.RestrictWithinBounds(false);
            }
        }

        protected override void OnStartUnity()
        {
            base.OnStartUnity();
            // Same pattern as UpdateTable, so the first layout after start also resets the scroll.
            m_rootTable.onReposition += OnFirstReposition;
            m_rootTable.repositionNow =  true;
        }

        protected override void OnDestroyUnity()
        {
            if (m_rootTable != null)
            {
                // The table may be destroyed before this view, so the unsubscribe is skipped in
                // that case.
                m_rootTable.onReposition -= OnFirstReposition;
            }
        }

        private void OnFirstReposition()
        {
            // Unsubscribing first means only the first reposition after a request resets the
            // scroll; later repositions, such as opening a tab, keep the user's scroll position.
            m_rootTable.onReposition -= OnFirstReposition;
            m_scrollView.ResetPosition();
        }
    }
}
