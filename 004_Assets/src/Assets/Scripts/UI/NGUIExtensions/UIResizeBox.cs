/*
 * Sets the width, the height or both of each widget in m_updateList to the size of the widget
 * bounds under m_target plus m_padding, then runs the OnResized delegates. The work is deferred
 * through m_resize. Start, setting ResizeNow to true, or calling Resize in play mode while the
 * component is inactive all raise the flag and enable the component. LateUpdate then performs one
 * Resize and switches the component off again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.UI.NGUIExtensions
{
    /// <summary>
    /// Resizes the listed widgets to fit the bounds of the target's contents.
    /// </summary>

    [AddComponentMenu("NGUI/Interaction/Resize Box")]
    public class UIResizeBox : MonoBehaviour
    {
        /// <summary>
        /// Chooses which dimensions UpdateTagetsSize writes on each listed widget.
        /// </summary>
        public enum EUpdateType
        {
            All,
            WidthOnly,
            HeightOnly
        }

        [SerializeField]
        private EUpdateType m_updateType;

        [SerializeField]
        private Vector2 m_padding;

        [SerializeField]
        private Transform m_target;

        [SerializeField]
        private UIWidget[] m_updateList;

        /// <summary>
        /// Pending-resize flag read by LateUpdate; it is cleared by Resize only when the
        /// measurement actually runs.
        /// </summary>
        private bool m_resize;

        public List<EventDelegate> OnResized = new List<EventDelegate>();

        /// <summary>
        /// Setting true queues a resize for the next LateUpdate; setting false is ignored, so it
        /// does not cancel a queued resize.
        /// </summary>
        public bool ResizeNow
        {
            get
            {
                return m_resize;
            }

            set
            {
                if(value)
                {
                    m_resize = true;
                    enabled = true;
                }
            }
        }

        [ContextMenu("Execute")]
        public void Resize()
        {
            // While playing and inactive, the resize is queued instead of measured now; outside
            // play mode, as with the Execute context menu, it runs immediately.
            if (Application.isPlaying && !NGUITools.GetActive(this))
            {
                m_resize = true;
                enabled = true;
                return;
            }

            m_resize = false;

            RepositionChildren();

            EventDelegate.Execute(OnResized);
        }

        void Start()
        {
            m_resize = true;
        }

        private void RepositionChildren()
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_target);

            for(int i=0; i < m_updateList.Length; ++i)
            {
                UpdateTagetsSize(bounds.size, m_updateList[i]);
            }
        }

        /// <summary>
        /// Widget sizes are ints, so bounds plus padding is truncated: a bounds width of 100.7 with
        /// padding 10 gives 110.
        /// </summary>
        private void UpdateTagetsSize(Vector2 _size, UIWidget _target)
        {
            switch(m_updateType)
            {
                case EUpdateType.All:
                    {
                        _target.height = (int)(_size.y + m_padding.y);
                        _target.width = (int)(_size.x + m_padding.x);
                    }
                    break;
                case EUpdateType.WidthOnly:
                    {
                        _target.width = (int)(_size.x + m_padding.x);
                    }
                    break;
                case EUpdateType.HeightOnly:
                    {
                        _target.height = (int)(_size.y + m_padding.y);
                    }
                    break;
            }
        }

        void LateUpdate()
        {
            if(m_resize)
            {
                Resize();
            }

            // Disabling after every frame stops LateUpdate from running again until something
            // requests another resize.
            enabled = false;
        }
    }
}
