namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Debug setting: the assassin interaction's debug lines.
    /// </summary>
    public class DebugSettingsEnableAssassinInteractionDebugLines
    {
    }
}
