namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Marks a stat type that takes part in the game's data serialization.
    /// </summary>
    public interface IAcierDataTemplateSerializable
    {
    }
}
