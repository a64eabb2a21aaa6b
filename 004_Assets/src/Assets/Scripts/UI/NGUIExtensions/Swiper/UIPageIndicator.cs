/*
 * Shows one indicator per page of a swiper and highlights the current one. SelectPage resizes the
 * indicator list to the page count, creating children from PageIndicatorPrefab or destroying
 * extras. It then sets each indicator's alpha tween value to 1 for the selected page and 0 for the
 * rest, and asks the UIAlignmentBox to lay them out again.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Swiper
{
    [RequireComponent(typeof(UIAlignmentBox))]
    [AddComponentMenu("NGUI/Interaction/Swipe Page Indicator")]
    public class UIPageIndicator : MonoBehaviour
    {   
        public GameObject PageIndicatorPrefab;
        public bool ShowOnlyIfNeeded = true;

        private UIAlignmentBox m_indicatorsBoxContainer;
        private readonly List<BBTweenAlpha> m_pageIndicators = new List<BBTweenAlpha>();

        private UIAlignmentBox AlignmentBox
        {
            get
            {
                // Cached on first use; the component is added only if the object lacks one.
                return m_indicatorsBoxContainer ?? (m_indicatorsBoxContainer = gameObject.AddComponentIfNotExist<UIAlignmentBox>());
            }
        }

        private void OnDestroy()
        {
            PageIndicatorPrefab = null;

            for (int i = 0; i < m_pageIndicators.Count; i++)
            {
                NGUITools.Destroy(m_pageIndicators[i]);
            }

            m_pageIndicators.Clear();
        }

        public void SelectPage(int _selectedPage, int _maxPages)
        {
            UpdatePageIndicators(_maxPages);
            // With ShowOnlyIfNeeded on, zero pages hides the whole object; with three pages and
            // page 1 selected, the values become 0, 1, 0.
            var active = !ShowOnlyIfNeeded || _maxPages >= 1;

            if (active)
            {
                for (int i = 0; i < m_pageIndicators.Count; i++)
                {
                    m_pageIndicators[i].value = (i == _selectedPage ? 1f : 0f);
                }

                if (m_pageIndicators.Count > _selectedPage)
                {
                    m_pageIndicators[_selectedPage].value = 1f;    
                }
            }

            gameObject.SetActive(active);
        }

        private void UpdatePageIndicators(int _count)
        {
            var oldCount = m_pageIndicators.Count;
            // An unchanged count returns early, so no reposition is requested.
            if (oldCount == _count)
            {
                return;
            }

            var gameObjectContainer = gameObject;

            for (int i = m_pageIndicators.Count; i < _count; i++)
            {
                var t = NGUITools.AddChild(gameObjectContainer, PageIndicatorPrefab);
                m_pageIndicators.Add(t.GetComponent<BBTweenAlpha>());
            }

            if (m_pageIndicators.Count > _count)
            {
                // Removal runs from the end down so that earlier indices stay valid: going from 5
                // to 2 removes indices 4, 3 and 2.
                for (int i = m_pageIndicators.Count-1; i >= _count; i--)
                {
                    var extraIndicator = m_pageIndicators[i].gameObject;
                    m_pageIndicators.RemoveAt(i);
                    NGUITools.Destroy(extraIndicator);
                }
            }

            AlignmentBox.RepositionNow = true;
        }
    }
}
