/*
 * Names the three unload choices for a stopped or finished sound, and the callback that receives
 * that sound's load definition.
 */
namespace Assets.Scripts.Audio
{
    public enum EStoppedFinishedStrategy
    {
        UnloadAll,
        UnloadCurrent,
        UnloadNone
    }
    public interface IStoppedFinishedStrategy
    {
        void OnStoppedFinished(SRawSoundLoadDef _soundLoadDef);
        EStoppedFinishedStrategy EStoppedFinishedStrategy { get; }
    }
}
