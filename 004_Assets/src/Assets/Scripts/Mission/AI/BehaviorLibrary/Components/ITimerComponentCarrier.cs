/*
 * Marks an object that exposes a TimerComponent for other code to use.
 */
namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components {
    public interface ITimerComponentCarrier
    {
        TimerComponent TimerComponent { get; }
    }
}
