namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Marks the data of template nodes (TemplateSpawnPoint, TemplateTarget), which the mission
    /// generator fills in.
    /// </summary>
    public interface IMissionTemplateData
    {
    }
}
