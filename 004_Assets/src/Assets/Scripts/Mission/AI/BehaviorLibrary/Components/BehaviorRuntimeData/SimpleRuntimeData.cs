/*
 * Stores a behavior's last return code between ticks; Reset sets it back to NotCalled, and
 * subclasses extend Reset to clear their own state.
 */
namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.BehaviorRuntimeData
{
    public class SimpleRuntimeData : IBehaviorRuntimeData
    {
        public SimpleRuntimeData()
        {
        }

        public BehaviorReturnCode ReturnCode { get; set; }

        /// <summary>
        /// See also <seealso cref="IBehaviorRuntimeData.Reset"/>.
        /// </summary>
        public virtual void Reset()
        {
            // NotCalled is not Running, so after a reset a Timer calculates a new end time on its
            // next tick.
            ReturnCode = BehaviorReturnCode.NotCalled;
        }
    }
}
