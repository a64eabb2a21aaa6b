/*
 * A mutable pick record holding the chosen index and its load def; a new instance holds index 0
 * and the Invalid def.
 */
namespace Assets.Scripts.Audio
{
    public class Future : IConstFuture
    {
        public Future()
        {
            Index = 0;
            SoundLoadDef = SRawSoundLoadDef.Invalid;
        }

        public int Index { get; set; }

        public SRawSoundLoadDef SoundLoadDef { get; set; }
    }
}
