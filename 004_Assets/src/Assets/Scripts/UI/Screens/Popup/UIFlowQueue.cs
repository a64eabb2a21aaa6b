/*
 * Holds a first-in, first-out list of parameterless continuation callbacks. Callers Add steps, and
 * each step calls Proceed to run the next one. When Proceed finds the queue empty, it raises the
 * static OnFlowQueueFinished event instead. PopUpConfiguration, also declared here, is the
 * settings object that UIPopup.Configure reads to build a popup.
 */
namespace Assets.Scripts.UI.Screens.Popup
{
    using Audio;
    using Engine;
    using ScreenManager;
    using SharedBaseLib.Core;
    using UnityEngine;

    /// <summary>
    /// Continuation flow queue callback delegate.
    /// </summary>
    public delegate void UIFlowQueueItem();

    /// <summary>
    ///
    /// Collection of continuation methods as flow queue.
    /// NOTE: user needs to manually check whether there are actual popups to be flowed.
    /// 
    /// </summary>
    public class UIFlowQueue
    {
        private readonly BBList<UIFlowQueueItem> m_queue = new BBList<UIFlowQueueItem>();

        public delegate void OnFlowQueueDoneDelegate();
        /// <summary>
        /// The event is static, so any queue that reaches empty on Proceed raises it for every
        /// subscriber.
        /// </summary>
        public static event OnFlowQueueDoneDelegate OnFlowQueueFinished;

        public bool IsDone()
        {
            return m_queue.Count == 0;
        }

        public void Clear()
        {
            m_queue.ClearIfNotEmpty();
        }

        public void Add( UIFlowQueueItem _delegate)
        {
            m_queue.Add(_delegate);
        }

        public void Proceed()
        {
            // Proceed on an empty queue does not throw. It only notifies, so calling it once too
            // often raises the finished event again.
            if (m_queue.Count == 0)
            {
                if ( OnFlowQueueFinished != null )
                {
                    OnFlowQueueFinished();
                }
                return;
            }

            // The item is removed before it is invoked, so a Proceed call made inside the item
            // moves on to the following item instead of rerunning this one.
            UIFlowQueueItem item = m_queue[0];
            m_queue.RemoveAt(0);
            item();
        }
    }

    public sealed class PopUpConfiguration
    {
        public delegate void CloseButtonPressHandler();

        public string Heading;

        public bool ShowCloseButton;

        public global::Database.GameID CloseButtonAudioControllerId;

        /// <summary>
        /// Configure reads Data.Type and Data.HasResourceContentDisplay, so Data must be set.
        /// </summary>
        public PopUpContentData Data;

        /// <summary>
        /// Must not be null, since Buttons.Length is read when building the bar. An empty array
        /// yields a popup with no buttons.
        /// </summary>
        public PopUpButtonConfiguration[] Buttons;

        public CloseButtonPressHandler OnCloseButtonClicked;

        public UIPopup.EContentAlignTarget Aligntarget;

        /// <summary>
        /// A positive duration shows a countdown between the buttons only when there are two or
        /// more buttons. The exception is the TV forced-timer case, which puts it in a separate bar
        /// for one button or none.
        /// </summary>
        public float TimerDuration;

        public EventDelegate.Callback OnTimerRanOut;

        /// <summary>
        /// When true, every button in the bar is disabled as soon as any button fires.
        /// </summary>
        public bool DeactivateButtonsOnTap = true;
    }
}
