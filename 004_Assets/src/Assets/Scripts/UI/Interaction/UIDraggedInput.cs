using UnityEngine;
using System.Collections;

namespace Assets.Scripts.UI.Interaction
{
    /// <summary>
    /// An extended version of the NGUI UIInput which checks if input was dragged before or not.
    /// This prevents leaving selection if input was dragged instead of clicked.
    /// 
    /// !!! You have to manually register OnDragStart and OnDragEnd !!!
    /// </summary>
    public class UIDraggedInput : UIInput
    {
        /// <summary>
        /// True from OnDragStart until two end-of-frame waits after OnDragEnd.
        /// </summary>
        private bool m_wasDrag;

        #region Unity API

        private void OnDisable()
        {
            // Stopping coroutines cancels a pending clear, so the flag is reset here. Otherwise it
            // would stay set and block the next selection.
            StopAllCoroutines();
            ClearFlag();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            ClearFlag();
        }

        #endregion

        #region Base

        /// <summary>
        /// Checking if input was dragged before leaving selection.
        /// </summary>
        protected override void OnSelect(bool isSelected)
        {
            if (!m_wasDrag)
            {
                if (isSelected)
                {
                    OnSelectEvent();
                }
                else
                {
                    OnDeselectEvent();
                }
            }
            else
            {
                // After a drag, neither the select nor the deselect handler runs, and NGUI's
                // selection is cleared.
                UICamera.selectedObject = null;
            }
        }

        #endregion

        #region Drag

        /// <summary>
        /// Setting drag flag to true - last selection event will not pass through.
        /// Call it via NGUI event broadcast!
        /// </summary>
        protected virtual void OnDragStart()
        {
            m_wasDrag = true;
        }

        /// <summary>
        /// Clearing drag flag after a coroutine is finished (OnDeselectEvent will not be called because of pending flag).
        /// Call it via NGUI event broadcast!
        /// </summary>
        protected virtual void OnDragEnd()
        {
            StartCoroutine(co_ClearDrag());
        }

        /// <summary>
        /// Waits a small amount of time before clear a stored drag flag because of event order issue in NGUI.
        /// </summary>
        private IEnumerator co_ClearDrag()
        {
            // The two end-of-frame waits let NGUI's selection events from the release arrive while
            // the flag is still set.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            ClearFlag();
        }

        /// <summary>
        /// Clearing drag flag.
        /// </summary>
        private void ClearFlag()
        {
            m_wasDrag = false;
        }

        #endregion

    }
}
