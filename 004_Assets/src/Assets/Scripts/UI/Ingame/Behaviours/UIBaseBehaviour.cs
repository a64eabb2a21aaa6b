/*
 * Base class for in-game HUD widgets. It stores which hand the layout is aligned for and tracks
 * visibility, fading it through a UITweenHelper. When destroyed, it unregisters the widget's
 * ScreenWidgetType from UIScreenWidgetManager. Subclasses override ScreenWidgetType and
 * OnUIAlignmentChanged, compare against IsLastRightHandedAlignment, and then call this base
 * version, which records the new side.
 */
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIBaseBehaviour : MonoBehaviour
    {
        [SerializeField] private bool m_rightHandedAlignment;
        private bool m_lastRightHandedAlignment;
        [SerializeField] private bool m_registerWidgetMgr = true;
        protected bool m_visible = true;

        public virtual UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Invalid; }
        }

        public bool IsVisible
        {
            get { return m_visible; }
        }

        public bool IsRightHandedAlignment
        {
            get { return m_rightHandedAlignment; }
        }

        public bool IsLastRightHandedAlignment
        {
            get { return m_lastRightHandedAlignment; }
        }

        public bool ShouldRegisterWidgetWithMgr
        {
            get { return m_registerWidgetMgr; }
        }

        public virtual void OnUIAlignmentChanged(bool _isRightHanded)
        {
            m_rightHandedAlignment = _isRightHanded;
            // Both fields end up equal, so IsLastRightHandedAlignment always holds the last side
            // passed in.
            m_lastRightHandedAlignment = IsRightHandedAlignment;
        }

        public virtual void SetVisibility(bool _visible)
        {
            // Only an actual change does work. The tween helper is added to the object on first
            // use and then given the new visibility.
            if (m_visible != _visible)
            {
                var uiTweenHelper = gameObject.AddComponentIfNotExist<UITweenHelper>();
                if (uiTweenHelper != null)
                {
                    uiTweenHelper.SetVisibility(_visible);
                }

                m_visible = _visible;
            }
            
        }

        public virtual bool FullyVisible
        {
            get
            {
                var uiTweenHelper = gameObject.GetComponent<UITweenHelper>();
                
                if (uiTweenHelper != null)
                {
                    // With a tween helper, the widget counts as fully visible only once the tween
                    // has reached its target value, not while it is still fading.
                    return gameObject.activeInHierarchy && uiTweenHelper.Tweener.value == uiTweenHelper.Tweener.to;
                }

                return gameObject.activeInHierarchy;
            }
        }

        private void OnDestroy()
        {
            // The cast to object compares the raw reference and skips any overloaded == on the
            // manager before unregistering.
            if (m_registerWidgetMgr && (object)Singleton<UIScreenWidgetManager>.Instance != null)
            {
                Singleton<UIScreenWidgetManager>.Instance.UnRegisterWidget(ScreenWidgetType);
            }
        }

        private void OnValidate()
        {
            OnUIAlignmentChanged(IsRightHandedAlignment);
        }
    }
}
