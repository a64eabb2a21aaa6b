/*
 * Adds an NPC type reference and a scaling multiplier to the shared spawn entity data. These are
 * read from MissionNpcSpawnContent after the base class has read the embedded spawn entity
 * content, and they are written back beside it by SerializeProto.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionNpcSpawnData : MissionSpawnEntityData
    {
        /// <summary>
        /// Defaults to 1.0 for objects built with the parameterless constructor. The content
        /// constructor always overwrites it with the message value.
        /// </summary>
        public float ScalingMultiplier = 1.0f;
        public string TypeGuid;

        public MissionNpcSpawnData()
        {
        }

        public MissionNpcSpawnData(MissionNpcSpawnContent _missionNpcSpawnContent)
            : base(_missionNpcSpawnContent.MissionSpawnEntityContent)
        {
            TypeGuid = _missionNpcSpawnContent.TypeGuid;
            ScalingMultiplier = _missionNpcSpawnContent.ScalingMultiplier;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionNpcSpawnContent
                   {
                       MissionSpawnEntityContent = (MissionSpawnEntityContent)base.SerializeProto(),
                       TypeGuid = TypeGuid,
                       ScalingMultiplier = ScalingMultiplier
                   };
        }
    }
}
