/*
 * Adds a type reference string to the shared spawn entity data; it is read from and written beside
 * the embedded MissionSpawnEntityContent in MissionSpawnObjectContent.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionSpawnObjectData : MissionSpawnEntityData
    {
        /// <summary>
        /// Null when built by the parameterless constructor; the content constructor copies it as
        /// is.
        /// </summary>
        public string TypeGuid;

        public MissionSpawnObjectData()
        {
        }

        public MissionSpawnObjectData(MissionSpawnObjectContent _missionSpawnObjectContent)
            : base(_missionSpawnObjectContent.MissionSpawnEntityContent)
        {
            TypeGuid = _missionSpawnObjectContent.TypeGuid;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionSpawnObjectContent
                   {
                       MissionSpawnEntityContent = (MissionSpawnEntityContent)base.SerializeProto(),
                       TypeGuid = TypeGuid
                   };
        }
    }
}
