/*
 * A single parameterless HandleTrigger call, so implementers receive no trigger data.
 */
namespace Assets.Scripts.UI.Interfaces
{
    public interface ITriggerReactor
    {
        void HandleTrigger();
    }
}
