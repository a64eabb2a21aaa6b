/*
 * Base for stat lists shown in a scrollable table. Subclasses take rows from a GameObjectCache
 * through GetCachedGameObject, which names each row by a zero-padded sort index and stretches it
 * to the handler's width. Rows are tracked and handed back to the cache when the object is
 * disabled. While enabled, each table reposition resets the scroll view, enables the collider and
 * invalidates the panel now and again at the end of the frame.
 */
#region

using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Helpers;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Misc
{
    public abstract class InfoStatsListHandler : MonoBehaviour
    {
        /// <summary>
        /// Rows taken from the cache since the last release; ReleaseEntries returns them.
        /// </summary>
        protected readonly List<GameObjectCache.GameObjectCacheEntry> m_entries = new List<GameObjectCache.GameObjectCacheEntry>();

        public bool IsEnable
        {
            get { return gameObject.activeSelf; }

            set { gameObject.SetActive(value); }
        }

        protected virtual void Awake()
        {
            // Rows are ordered by name, which is why GetCachedGameObject names them by index.
            m_scrollTable.sorting = UITable.Sorting.Alphabetic;
        }

        protected T GetCachedGameObject<T>(int _sortIndex) where T : MonoBehaviour
        {
            var entry = m_gameObjectCache.Dequeue();
            m_entries.Add(entry);

            var go = entry.Item;
            // Index 7 becomes "007", so alphabetic order matches numeric order up to 999. A
            // four-digit name such as "1000" sorts before "101".
            go.name = _sortIndex.ToString("D3");

            var widget = go.GetComponent<UIWidget>();
            // Anchors the left and right edges to the handler, so the row spans its full width.
            widget.leftAnchor.Set(transform, 0, 0);
            widget.rightAnchor.Set(transform, 1, 0);
            widget.ForceUpdate();

            var handlerInstance = go.gameObject.GetComponent<T>();

            return handlerInstance;
        }

        protected virtual void OnEnabled()
        {
        }

        private void OnEnable()
        {
            // Subscribed on enable and removed on disable, so repositions are handled only while
            // the list is visible.
            m_scrollTable.onReposition += OnTableRepositionCallback;
            OnEnabled();
        }

        private void OnDisable()
        {
            // Rows go back to the cache before the handler is unsubscribed, so a re-enabled list
            // starts empty.
            ReleaseEntries();
            m_scrollTable.onReposition -= OnTableRepositionCallback;
        }

        protected void ReleaseEntries()
        {
            for (var i = 0; i < m_entries.Count; i++)
            {
                m_gameObjectCache.Release(m_entries[i]);
            }

            m_entries.Clear();
        }

        private void OnTableRepositionCallback()
        {
            m_scrollView.ResetPosition();
            m_boxCollider.enabled = true;

            StartCoroutine(FixGridLayout());
        }

        private IEnumerator FixGridLayout()
        {
            m_scrollView.panel.Invalidate(true);

            // The second invalidation happens after the frame has been drawn, once the table has
            // laid out its rows.
            yield return new WaitForEndOfFrame();

            m_scrollView.panel.Invalidate(true);
        }

        [SerializeField]
        protected UITable m_scrollTable;

        [SerializeField]
        protected GameObject m_statItemPrefab;

        [SerializeField]
        private UIScrollView m_scrollView;

        [SerializeField]
        protected BoxCollider m_boxCollider;

        /// <summary>
        /// Never assigned in this class; a subclass must set it before GetCachedGameObject is
        /// called.
        /// </summary>
        protected GameObjectCache m_gameObjectCache;
    }
}
