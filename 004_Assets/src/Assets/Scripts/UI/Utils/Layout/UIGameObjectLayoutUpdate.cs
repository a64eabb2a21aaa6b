/*
 * Scales a target transform uniformly by the scale a layout manager gives for this component's
 * tag, and reapplies it whenever that manager reports changed layout options. The manager comes
 * from a serialized reference in the editor and from the UiMain singleton at play time. If the
 * manager is not there yet on enable, a coroutine waits frame by frame and subscribes once it
 * appears. The scale the transform had before the first tag was set is kept, so it can be restored
 * when the tag is cleared or the manager has no data for it.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.Layout;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Layout
{
    [ExecuteInEditMode]
    public class UIGameObjectLayoutUpdate : MonoBehaviour
    {
        [SerializeField]
        private string m_tagNameId = string.Empty;

        [SerializeField]
        private Transform m_transform;

        [SerializeField]
        private UILayoutManager m_uiRefLayoutManager;

        /// <summary>
        /// Uniform scale to fall back to, taken from the x axis of localScale only.
        /// </summary>
        private float m_originalScale;

        public string TagNameId
        {
            get
            {
                return m_tagNameId;
            }
            set
            {
                if (m_tagNameId == value)
                {
                    return;
                }

                if (Application.isPlaying)
                {
                    // Going from no tag to a tag keeps the current scale as the fallback. Going
                    // back to no tag restores it here, because UpdateDeviceLayout does nothing
                    // while the tag is empty.
                    if (m_tagNameId == string.Empty)
                        m_originalScale = m_transform.localScale.x;
                    else if (value == string.Empty)
                        m_transform.localScale = new Vector3(m_originalScale, m_originalScale, m_originalScale);
                }

                m_tagNameId = value;
                UpdateDeviceLayout();
            }
        }

        public UILayoutManager LayoutManager
        {
            get
            {
                if (!Application.isPlaying)
                {
                    return m_uiRefLayoutManager;
                }

                return SolraDor.Utils.Singleton<UiMain>.IsAvailable ? SolraDor.Utils.Singleton<UiMain>.Instance.LayoutManager : null;
            }
        }

        private void Awake()
        {
            if (m_transform != null)
                m_originalScale = m_transform.localScale.x;
        }

        void OnStart()
        {
            UpdateDeviceLayout();
        }

        private void OnEnable()
        {
            if (LayoutManager != null)
            {
                EventDelegate.Add(LayoutManager.OnLayoutOptionsChanged, OnDeviceLayoutChanged);
                OnDeviceLayoutChanged();
            }
            else
            {
                // The manager is not available yet, so poll until it is; the subscription and
                // first update then happen late instead of never.
                StartCoroutine(WaitForValidLayoutManager());
            }
        }

        private void OnDisable()
        {
            if (LayoutManager != null)
            {
                EventDelegate.Remove(LayoutManager.OnLayoutOptionsChanged, OnDeviceLayoutChanged);
            }

            // Also stops a pending wait, which would otherwise subscribe after the component is
            // disabled.
            StopAllCoroutines();
        }

        private IEnumerator WaitForValidLayoutManager()
        {
            while (LayoutManager == null)
            {
                yield return new WaitForEndOfFrame();
            }

            EventDelegate.Add(LayoutManager.OnLayoutOptionsChanged, OnDeviceLayoutChanged);
            OnDeviceLayoutChanged();
        }

        private void OnDeviceLayoutChanged()
        {
            UpdateDeviceLayout();
        }

        private void UpdateDeviceLayout()
        {
            // Does nothing in edit mode, without a tag, or without a manager. Example: data with
            // Scale 1.5 gives localScale (1.5, 1.5, 1.5), and no data for the tag restores the
            // fallback scale.
            if (Application.isPlaying && !string.IsNullOrEmpty(m_tagNameId) && LayoutManager != null)
            {
                FamilyLayoutData layoutData = LayoutManager.GetFamilyLayoutData(m_tagNameId);
                if (layoutData != null)
                {
                    m_transform.localScale = new Vector3(layoutData.Scale, layoutData.Scale, layoutData.Scale);
                }
                else
                {
                    m_transform.localScale = new Vector3(m_originalScale, m_originalScale, m_originalScale);
                }
            }
        }
    }
}
