/*
 * Adds spawn count and spawn delay to the shared spawn entity data. Both values are copied from
 * MissionSpawnPointContent after the base content is read, and they are written back beside it.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionSpawnPointData : MissionSpawnEntityData
    {
        /// <summary>
        /// Both values default to 0 and are copied unchanged, with no range checks.
        /// </summary>
        public int SpawnCount;
        public int SpawnDelaySec;

        public MissionSpawnPointData()
        {
        }

        public MissionSpawnPointData(MissionSpawnPointContent _missionSpawnPointContent)
            : base(_missionSpawnPointContent.MissionSpawnEntityContent)
        {
            SpawnCount = _missionSpawnPointContent.SpawnCount;
            SpawnDelaySec = _missionSpawnPointContent.SpawnDelaySec;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionSpawnPointContent
                   {
                       MissionSpawnEntityContent = (MissionSpawnEntityContent)base.SerializeProto(),
                       SpawnCount = SpawnCount,
                       SpawnDelaySec = SpawnDelaySec
                   };
        }
    }
}
