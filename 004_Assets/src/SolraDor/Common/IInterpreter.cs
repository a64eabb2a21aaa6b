using SolraDor.Messenger;

namespace SolraDor.Common
{
    /// <summary>
    /// Basic interface exposed to the managers except the gamepad manager, this will be
    /// used for all interpreters or basic UI components.
    /// </summary>
    public interface IInterpreter
    {
        #region Input Property
        /// <summary>
        /// If input is enabled, the interpreter will activate input callbacks, otherwise they will all be ignored.
        /// </summary>
        bool InputEnabled { get; set; }

        /// <summary>
        /// We can set a priority context to interpreters based on our needs. OnUpdate will only be called on the 
        /// interpreter if it's the current priority context.
        /// </summary>
        float InputPriority { get; set; }
        #endregion

        // Please note that OnMove as we know it doesn't exist. This has been taken into account into the Gamepad manager
        // and will not be sent as an event to the UI

        #region First Finger Input Events
        bool OnTouch(TouchEvent _event);
        /// <summary>
        /// A handler returns true when it has consumed the event.
        /// </summary>
        bool OnTap(TapEvent _event);
        bool OnDrag(DragEvent _event);
        bool OnSelect(SelectEvent _event);
        IconMaterial GetDefaultActionIcon();
        bool OnTriggerDefaultAction();
        bool OnPrepareDefaultAction();
        bool OnCancelDefaultAction();
        #endregion

        #region Second Finger Input Events
        /// <summary>
        /// Events from the second finger come through their own methods, separate from the first
        /// finger.
        /// </summary>
        bool OnSecondTouch(TouchEvent _event);
        bool OnSecondTap(TapEvent _event);
        bool OnSecondDrag(DragEvent _event);
        bool OnSecondSelect(SelectEvent _event);
        #endregion

        #region Not Supported Yet
        /// <summary>
        /// Methods in this group must still be implemented even though these gestures are not
        /// supported.
        /// </summary>
        bool OnSwipe(SwipeEvent _event);
        bool OnTwist(TwistEvent _event);
        bool OnPinch(PinchEvent _event);
        bool OnDoubleTap(TapEvent _event);
        #endregion

        /// <summary>
        /// The interpreter had to implement the OnUpdate even if most of the time will remain empty.
        /// </summary>
        void OnUpdate();
    }
}
