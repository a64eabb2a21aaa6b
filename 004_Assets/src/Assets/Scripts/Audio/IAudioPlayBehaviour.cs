/*
 * Declares how one sound definition is picked from several by one of three play behaviours. A
 * const future pairs an index with a definition and is taken from the behaviour and given back to
 * it. The base interface can only read the future and unload a definition.
 */
namespace Assets.Scripts.Audio
{
    public enum EPlayBehaviour
    {
        Single,
        Random,
        RandomNotSameTwiceInRow
    }
    public interface IAudioPlayBehaviourFuture
    {
        IConstFuture Future { get; }
        void Unload(SRawSoundLoadDef _def);
    }
    public interface IAudioPlayBehaviour : IAudioPlayBehaviourFuture
    {
        SRawSoundLoadDef Current { get; }
        EPlayBehaviour EPlayBehaviour { get; }

        IConstFuture Take { get; }
        IConstFuture GiveBack { set; }
    }
    public interface IConstFuture // Get it via PlayBehaviour.Take and back via PlayBehaviour.GiveBack
    {
        int Index { get; }
        SRawSoundLoadDef SoundLoadDef { get; }
    }
}
