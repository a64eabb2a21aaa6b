/*
 * Holds a template spawn point, meaning the spawn-entity data plus a spawn-point kind and an
 * entity cap, and converts it to and from TemplateSpawnPointContent. On the wire the kind is a
 * collection of individual flags. EnumHelpers.FromMask folds that collection into one
 * ESpawnPointKind value when loading, and ToFlagList splits the value back into separate flags
 * when saving. The spawn-entity fields pass through the base class as nested
 * MissionSpawnEntityContent.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public sealed class TemplateSpawnPointData : MissionSpawnEntityData, IMissionTemplateData
    {
        /// <summary>
        /// The cap of 4 applies only to objects built with the parameterless constructor, because
        /// the protocol constructor overwrites it.
        /// </summary>
        public int MaxEntityCount = 4;

        public TemplateSpawnPointData()
        {
        }

        public TemplateSpawnPointData(AcierProtocol.TemplateSpawnPointContent _templateSpawnPointContent)
            : base(_templateSpawnPointContent.MissionSpawnEntityContent)
        {
            // The per-flag wire entries are combined into a single flags value, so the property
            // holds every kind set on the wire at once.
            SpawnPointKind = global::Mission.Helpers.EnumHelpers.FromMask<AcierProtocol.ESpawnPointKind>(_templateSpawnPointContent.SpawnPointKind);
            MaxEntityCount = _templateSpawnPointContent.MaxEntityCount;
        }

        public AcierProtocol.ESpawnPointKind SpawnPointKind { get; set; }

        public override string ToString()
        {
            // Produces text such as "TemplateSpawnPoint" followed by the enum's text for the
            // current kind.
            return string.Format("TemplateSpawnPoint {0}", SpawnPointKind);
        }

        public override IExtensible SerializeProto()
        {
            var templateSpawnPointContent = new AcierProtocol.TemplateSpawnPointContent
                                            {
                                                MaxEntityCount           = MaxEntityCount,
                                                MissionSpawnEntityContent = (AcierProtocol.MissionSpawnEntityContent)base.SerializeProto(),
                                            };
            // SpawnPointKind starts empty on the new message, and the result of AddRange is
            // assigned back, so the field ends up holding exactly the flags split from
            // SpawnPointKind.
            templateSpawnPointContent.SpawnPointKind = templateSpawnPointContent.SpawnPointKind.AddRange(global::Mission.Helpers.EnumHelpers.ToFlagList(SpawnPointKind));

            return templateSpawnPointContent;
        }
    }
}
