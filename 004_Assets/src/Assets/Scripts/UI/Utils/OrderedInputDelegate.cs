/*
 * Forwards the input messages this GameObject receives (click, hover, press, select) to serialized
 * EventDelegate arrays, one array per event and state. Each array's valid entries run in array
 * order. The bool messages pick between paired arrays, such as press or release.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class OrderedInputDelegate : MonoBehaviour{
        
        [HideInInspector,SerializeField]
        public EventDelegate[] onClickDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onPointOverDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onPointOutDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onPressDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onReleaseDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onSelectDelegates;
        [HideInInspector, SerializeField]
        public EventDelegate[] onDeselectDelegates;

        private void OnClick()
        {
            this.ExecuteDelegates(this.onClickDelegates);
        }

        private void OnHover(bool _isHover)
        {
            this.ExecuteDelegates(_isHover ? this.onPointOverDelegates : this.onPointOutDelegates);
        }

        private void OnPress(bool _isPressed)
        {
            this.ExecuteDelegates(_isPressed ? this.onPressDelegates : this.onReleaseDelegates);
        }

        private void OnSelect(bool _isSelected)
        {
            this.ExecuteDelegates(_isSelected ? this.onSelectDelegates : this.onDeselectDelegates);
        }
        
        private void ExecuteDelegates(EventDelegate[] _delegates)
        {
            // Nothing runs while this component is disabled or while the array for that event is
            // unset. Entries whose isValid is false are skipped without stopping the rest.
            if (!this.enabled || _delegates == null)
                return;
            foreach (EventDelegate _delegate in _delegates)
            {
                if (_delegate.isValid)
                    _delegate.Execute();
            }
        }
    }
}
