/*
 * Sets an NGUI UIRoot's manualHeight from layout family data. In play mode, when the tag is not
 * empty and a layout manager exists, it sets manualHeight to the font size of the family looked up
 * by that tag. If no family is found, it falls back to the height recorded earlier. It subscribes
 * to the layout manager's change event on enable, retrying each frame until UiMain is available,
 * and unsubscribes on disable.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.Layout;

using System.Collections;

using SolraDor;

using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    [ExecuteInEditMode]
    public class UIRootLayoutUpdate : MonoBehaviour
    {
        /// <summary>
        /// Holds the root's own manualHeight. It is recorded in Awake and again whenever the tag
        /// goes from empty to non-empty, and it is restored when the tag is cleared or the family
        /// is missing.
        /// </summary>
        private int m_originalMinScreenHeight;
        private UIRoot m_uiRoot;

        [SerializeField]
        private string m_tagNameId = string.Empty;

        public string TagNameId
        {
            get { return m_tagNameId; }
            // Setting the same value does nothing. Going from "" to "A" saves the current height
            // first, and going from "A" to "" restores it before the layout is updated.
            set
            {
                if (m_tagNameId == value)
                {
                    return;
                }

                if (Application.isPlaying && UIRefRoot != null)
                {
                    //the previous entry is empty, remember the original manualheight
                    if (m_tagNameId == string.Empty)
                    {
                        m_originalMinScreenHeight = UIRefRoot.manualHeight;
                    }
                    //the new entry should be empty and the original value should be reset
                    else if (value == string.Empty)
                    {
                        UIRefRoot.manualHeight = m_originalMinScreenHeight;
                    }
                }

                m_tagNameId = value;
                UpdateDeviceLayout();
            }
        }

        /// <summary>
        /// Returns null in edit mode and before UiMain is available, and callers treat null as not
        /// ready yet.
        /// </summary>
        public UILayoutManager LayoutManager
        {
            get
            {
                if (!Application.isPlaying)
                {
                    return null;
                }

                if (UiMain.IsAvailable)
                {
                    return UiMain.Instance.LayoutManager;
                }
                else
                {
                    return null;
                }
            }
        }

        private UIRoot UIRefRoot
        {
            get
            {
                if (m_uiRoot == null)
                {
                    m_uiRoot = GetComponent<UIRoot>();
                }
                return m_uiRoot;
            }
        }

        private void Awake()
        {
            if (UIRefRoot != null)
            {
                m_originalMinScreenHeight = UIRefRoot.manualHeight;
            }
        }

        private void OnStart()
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
                // If the manager is not ready, subscribing is deferred to a coroutine so that
                // OnEnable can return.
                StartCoroutine(WaitForValidLayoutManager());
            }
        }

        private void OnDisable()
        {
            if (LayoutManager != null)
            {
                EventDelegate.Remove(LayoutManager.OnLayoutOptionsChanged, OnDeviceLayoutChanged);
            }
            // Stopping the coroutines prevents a pending wait from subscribing after the component
            // has been disabled.
            StopAllCoroutines();
        }

        private IEnumerator WaitForValidLayoutManager()
        {
            while (LayoutManager == null) { yield return new WaitForEndOfFrame(); }
            EventDelegate.Add(LayoutManager.OnLayoutOptionsChanged, OnDeviceLayoutChanged);
            OnDeviceLayoutChanged();
        }

        private void OnDeviceLayoutChanged()
        {
            UpdateDeviceLayout();
        }

        private void UpdateDeviceLayout()
        {
            // Outside play mode, or with an empty tag, manualHeight is left as it is.
            if (Application.isPlaying && !string.IsNullOrEmpty(m_tagNameId) && LayoutManager != null)
            {
                FamilyLayoutData data = LayoutManager.GetFamilyLayoutData(m_tagNameId);

                if (data != null)
                {
                    UIRefRoot.manualHeight = data.FontData.FontSize;
                }
                else
                {
                    UIRefRoot.manualHeight = m_originalMinScreenHeight;
                }
            }
        }
    }
}
