/*
 * Defines the base for pop-up body views that UIPopup instantiates from a prefab. UIPopup first
 * calls SetData, which forwards to the subclass's Render. It then calls UpdateLayout. The base
 * UpdateLayout fires onLayoutFinished at once, while subclasses that wait for alignment boxes
 * override it and fire the list from a reposition callback. Purge drops all listeners before the
 * view is discarded, and the generic subclass narrows the data type for Render.
 */
namespace Assets.Scripts.UI.Screens.Popup
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Base class of pop-up content view.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public abstract class PopUpContentView : MonoBehaviour
    {
        public List<EventDelegate> onLayoutFinished = new List<EventDelegate>();
        private UIWidget m_widget;

        public UIWidget Widget
        {
            get
            {
                // The widget is looked up once and cached. RequireComponent guarantees that the
                // GameObject carries a UIWidget.
                if (m_widget == null)
                {
                    m_widget = GetComponent<UIWidget>();
                }

                return m_widget;
            }
        }

        public virtual Vector2 Size
        {
            // UIPopup sizes the content parent from Size.y once layout finishes, so overrides must
            // report the final height.
            get { return new Vector2(Widget.width, Widget.height); }
        }

        public void SetData(PopUpContentData _data)
        {
            Render(_data);
        }

        public virtual void Purge()
        {
            // Listeners are one-shot or re-added for each configuration, so clearing them prevents
            // callbacks from reaching a popup that has moved on.
            onLayoutFinished.Clear();
        }

        public virtual void UpdateLayout()
        {
            EventDelegate.Execute(onLayoutFinished);
        }

        public virtual void OnLayoutFinished()
        {

        }

        protected abstract void Render(PopUpContentData _data);
    }

    /// <summary>
    /// Provides basic, strongly typed PopUpContentView plus cast operation.
    /// </summary>
    public abstract class PopUpContentView<T> : PopUpContentView where T : PopUpContentData
    {
        protected sealed override void Render(PopUpContentData _data)
        {
            // The `as` cast yields null for data of a different type, so a mismatched
            // configuration reaches the typed Render as null rather than throwing here.
            T data = _data as T;
            Render(data);
        }

        protected abstract void Render(T _data);
    }
}
