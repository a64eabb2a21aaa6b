/*
 * Gives the popup one uniform view API: set data, get the portrait, purge, shift panel depths and
 * run layout callbacks. The generic subclass casts the payload with `as` to its own data type and
 * forwards it to a typed Render. A payload of a different type therefore arrives there as null.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup
{
    [RequireComponent(typeof (UIWidget))]
    public abstract class InfoPopUpContentView : MonoBehaviour
    {
        public void SetData(InfoPopUpContentData _data)
        {
            Render(_data);
        }

        public abstract UIPortraitTexture GetPortraitTexture();

        /// <summary>
        /// Removes every layout listener, so callers must register again after a purge.
        /// </summary>
        public virtual void Purge()
        {
            onLayoutFinished.Clear();
        }

        /// <summary>
        /// Adds to each child panel's current depth instead of setting it, so two calls with 5
        /// shift the depth by 10.
        /// </summary>
        public void UpdateChildPannelsDepth(int _depth)
        {
            for (int i = 0; i < m_childPannels.Length; i++)
            {
                m_childPannels[i].depth += _depth;
            }
        }

        public virtual void UpdateLayout()
        {
            // Fires each registered delegate; the virtual OnLayoutFinished hook below is not
            // called here.
            EventDelegate.Execute(onLayoutFinished);
        }

        public virtual void OnLayoutFinished()
        {
        }

        protected abstract void Render(InfoPopUpContentData _data);

        [SerializeField] protected UIPanel[] m_childPannels;

        [HideInInspector]
        public List<EventDelegate> onLayoutFinished = new List<EventDelegate>();
    }

    public abstract class InfoPopUpContentView<T> : InfoPopUpContentView where T : InfoPopUpContentData
    {
        protected sealed override void Render(InfoPopUpContentData _data)
        {
            T data = _data as T;

            Render(data);
        }

        protected abstract void Render(T _data);
    }
}
