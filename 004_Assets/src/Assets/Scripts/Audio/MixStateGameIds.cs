using Database;
using SolraDor.Utils;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// One GameID for each mix state the audio event manager switches to, each found by the
    /// entry's name in the game database (GameID.Invalid when the database lacks it).
    /// </summary>
    public class MixStateGameIds : Singleton<MixStateGameIds>
    {
        /// <summary>
        /// All lookups run once, here. The fields are readonly, so a database entry added or
        /// renamed later is not seen by this instance.
        /// </summary>
        public MixStateGameIds()
        {
            // Each string must equal the entry's name in the database exactly. A mismatch gives
            // GameID.Invalid, not an error.
            DebriefScreen = MixGroupGameIds.FindByName<AudioMixStateDef>("DebriefScreen");
            Pause = MixGroupGameIds.FindByName<AudioMixStateDef>("Pause");
            PausePopUp = MixGroupGameIds.FindByName<AudioMixStateDef>("PausePopUp");
            SlowMotion = MixGroupGameIds.FindByName<AudioMixStateDef>("SlowMotion");
            PlayerDie = MixGroupGameIds.FindByName<AudioMixStateDef>("PlayerDie");
            Combat = MixGroupGameIds.FindByName<AudioMixStateDef>("Combat");
            LevelStartCameraPan = MixGroupGameIds.FindByName<AudioMixStateDef>("LevelStartCameraPan");
            HigherGround = MixGroupGameIds.FindByName<AudioMixStateDef>("HigherGround");
            Loading = MixGroupGameIds.FindByName<AudioMixStateDef>("Loading");
            WallaFade = MixGroupGameIds.FindByName<AudioMixStateDef>("WallaFade");
            Adcolony = MixGroupGameIds.FindByName<AudioMixStateDef>("Adcolony");
        }

        public readonly GameID DebriefScreen;
        public readonly GameID Pause;
        public readonly GameID PausePopUp;
        public readonly GameID SlowMotion;
        public readonly GameID PlayerDie;
        public readonly GameID Combat;
        public readonly GameID LevelStartCameraPan;
        public readonly GameID HigherGround;
        public readonly GameID Loading;
        public readonly GameID WallaFade;
        public readonly GameID Adcolony;
    }
}
