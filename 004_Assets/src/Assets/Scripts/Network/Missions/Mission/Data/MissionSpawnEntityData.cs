/*
 * Abstract base for spawned mission entities, holding a mimic flag and fade settings shared by
 * NPC, object, static object and spawn point data. Subclasses pass their embedded
 * MissionSpawnEntityContent to the protected constructor, and they embed this class's
 * SerializeProto result in their own message.
 */
using AcierProtocol;


namespace Assets.Scripts.Network.Missions.Mission.Data
{
    public abstract class MissionSpawnEntityData : MissionBaseData
    {
        public EFadeMode FadeMode;
        /// <summary>
        /// 1.5 applies only to the parameterless path; the content constructor overwrites it with
        /// the message value.
        /// </summary>
        public float FadeDuration = 1.5f;
        public bool IsMimic;

        protected MissionSpawnEntityData()
        {
        }

        protected MissionSpawnEntityData(MissionSpawnEntityContent _missionSpawnEntityContent)
            : base(_missionSpawnEntityContent.MissionBaseContent)
        {
            IsMimic = _missionSpawnEntityContent.IsMimic;
            FadeMode = _missionSpawnEntityContent.FadeMode;
            FadeDuration = _missionSpawnEntityContent.FadeDuration;
        }

        /// <summary>
        /// Returns MissionSpawnEntityContent with MissionBaseContent nested inside. Subclasses cast
        /// the result to that type, so it must stay this concrete type.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionSpawnEntityContent
                   {
                       IsMimic = IsMimic,
                       FadeMode = FadeMode,
                       FadeDuration = FadeDuration,
                       MissionBaseContent = (MissionBaseContent)base.SerializeProto()
                   };
        }
    }
}
