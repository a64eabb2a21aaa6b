namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Invalid is 0, so a layer that was never set counts as invalid.
    /// </summary>
    public enum ELayer
    {
        Invalid = 0,
        Effect,
        Music,
        UI,
        Environment,
        /// <summary>
        /// All layers at once: the volume menu's main switch.
        /// </summary>
        Master
    }

    public enum ESoundTheme
    {
        Standard, Pirates, Movie,
        /// <summary>
        /// The sounds of the flavour theme, which is the pirate one.
        /// </summary>
        Theme = Pirates
    }

    /// <summary>
    /// Controls how much of a clip set is loaded ahead of time: all of it, only the next clip, or
    /// nothing.
    /// </summary>
    public enum ELoadStrategy
    {
        LoadAll,
        LoadNext,
        LoadNone
    }
    public enum EAudioWeaponType
    {
        Slash,
        Blunt,
        Stab,
        Arrow,
        Range = Arrow
    }
}
