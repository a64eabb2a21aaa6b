using System;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial
{
    /// <summary>
    /// A tutorial flow. Activate and Deactivate switch it on and off, and ConditionAllowShow
    /// decides whether it may be shown.
    /// </summary>
    public interface ITutorialFlowable
    {
        /// <summary>
        /// Category of this flow.
        /// </summary>
        ETutorialCategory Category { get; }

        /// <summary>
        /// The ID of this instance.
        /// </summary>
        STutorialFlowId Index { get; }

        /// <summary>
        /// The name of this flow !
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True only between Activate and Deactivate.
        /// </summary>
        bool IsActive
        {
            get;
        }

        /// <summary>
        /// Activates this instance without conditions, meaning it will be executed if activated !
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates this instance and resets it.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Whether or not the condition are allowing this flow to be shown or not.
        /// </summary>
        bool ConditionAllowShow();
    }
}
