/*
 * Carries a twist gesture's rotation change since the last update, its total rotation and its
 * phase; the finger count goes to InputEvent.
 */
namespace SolraDor.Messenger
{
    public class TwistEvent: InputEvent
    {
        public TwistEvent(float _deltaRotation, float _totalRotation, InputPhase _phase, int _fingerCount)
            : base(_fingerCount)
        {
            DeltaRotation = _deltaRotation;
            TotalRotation = _totalRotation;
            Phase = _phase;
        }

        public float DeltaRotation { get; private set; } 
        public float TotalRotation { get; private set; }
        public InputPhase Phase { get; private set; }
    }
}
