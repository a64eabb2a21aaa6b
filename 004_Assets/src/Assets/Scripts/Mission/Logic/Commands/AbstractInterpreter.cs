using SharedBaseLib.System;
using SolraDor.Common;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Commands
{
    /// <summary>
    /// Base of the input interpreters: every event is left unhandled (false) unless a subclass takes it.
    /// </summary>
    public abstract class AbstractInterpreter : IInterpreter
    {
        /// <summary>
        /// Input is enabled by default, and InputPriority starts at 0.
        /// </summary>
        public virtual bool InputEnabled { get; set; } = true;

        public float InputPriority { get; set; }

        public virtual bool OnTouch(TouchEvent _event) { return false; }
        public virtual bool OnTap(TapEvent _event) { return false; }
        public virtual bool OnDrag(DragEvent _event) { return false; }
        public virtual bool OnSelect(SelectEvent _event) { return false; }
        public virtual IconMaterial GetDefaultActionIcon() { return IconMaterial.Invalid; }
        public virtual bool OnTriggerDefaultAction() { return false; }
        public virtual bool OnPrepareDefaultAction() { return false; }
        public virtual bool OnCancelDefaultAction() { return false; }

        public virtual bool OnSecondTouch(TouchEvent _event) { return false; }
        public virtual bool OnSecondTap(TapEvent _event) { return false; }
        public virtual bool OnSecondDrag(DragEvent _event) { return false; }
        public virtual bool OnSecondSelect(SelectEvent _event) { return false; }

        public virtual bool OnSwipe(SwipeEvent _event) { return false; }
        public virtual bool OnTwist(TwistEvent _event) { return false; }
        public virtual bool OnPinch(PinchEvent _event) { return false; }
        public virtual bool OnDoubleTap(TapEvent _event) { return false; }

        public virtual void OnUpdate() { }

        /// <summary>
        /// The nearest interactor below a screen position.
        /// </summary>
        protected bool RaycastForInteractableObject(Vector2 _position, ref RaycastHit _hit)
        {
            // Camera.main is null when no camera is tagged MainCamera, and this line then throws.
            // RaycastAll returns hits in no set order, hence the search below for the nearest.
            var hits = Physics.RaycastAll(UnityEngine.Camera.main.ScreenPointToRay(_position), float.PositiveInfinity, Layers.InteractorsLayerMask);
            if (hits == null || hits.Length == 0)
                return false;

            // _hit is left untouched when nothing is hit.
            _hit = hits[0];
            for (int i = 1; i < hits.Length; i++)
            {
                // The strict comparison keeps the earlier of two equally distant hits.
                if (hits[i].distance < _hit.distance)
                    _hit = hits[i];
            }
            return true;
        }

        /// <summary>
        /// The nearest of the given colliders below a screen position.
        /// </summary>
        protected bool RaycastForInteractableObject(Vector2 _position, out RaycastHit _hit, Collider[] _colliders)
        {
            // Set first because an out parameter must be assigned on every path.
            _hit = default(RaycastHit);
            if (_colliders == null)
                return false;

            // No layer mask here: hits on the default raycast layers are kept only if their
            // collider is in _colliders.
            var hits = Physics.RaycastAll(UnityEngine.Camera.main.ScreenPointToRay(_position), float.PositiveInfinity);
            bool found = false;
            for (int i = 0; i < hits.Length; i++)
            {
                // found marks the first match, since the default hit's distance of 0 would never
                // be beaten.
                if (System.Array.IndexOf(_colliders, hits[i].collider) >= 0 && (!found || hits[i].distance < _hit.distance))
                {
                    _hit = hits[i];
                    found = true;
                }
            }
            return found;
        }
    }
}
