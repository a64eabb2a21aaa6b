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
        Environment
    }

    public enum ESoundTheme
    {
        Standard, Pirates, Movie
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
        Arrow
    }
}
