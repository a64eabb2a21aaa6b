/*
 * Adds a 3D scale and a type reference to the shared spawn entity data. The scale is stored as a
 * Point3D but carried in MissionSpawnStaticObjectContent as three separate ScaleX, ScaleY and
 * ScaleZ fields.
 */
using AcierProtocol;

using Assets.Scripts.Network.Missions.Math;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionSpawnStaticObjectData : MissionSpawnEntityData
    {
        public string TypeGuid;

        public MissionSpawnStaticObjectData()
        {
        }

        public MissionSpawnStaticObjectData(MissionSpawnStaticObjectContent _missionSpawnStaticObjectData)
            : base(_missionSpawnStaticObjectData.MissionSpawnEntityContent)
        {
            // Joins the three scale components from the message into one Point3D.
            Scale = new Point3D(_missionSpawnStaticObjectData.ScaleX, _missionSpawnStaticObjectData.ScaleY, _missionSpawnStaticObjectData.ScaleZ);
            TypeGuid = _missionSpawnStaticObjectData.TypeGuid;
        }

        public Point3D Scale { get; set; }

        /// <summary>
        /// Splits Scale back into its x, y and z components, reversing the content constructor.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionSpawnStaticObjectContent
                   {
                       MissionSpawnEntityContent = (MissionSpawnEntityContent)base.SerializeProto(),
                       ScaleX = Scale.x,
                       ScaleY = Scale.y,
                       ScaleZ = Scale.z,
                       TypeGuid = TypeGuid
                   };
        }
    }
}
