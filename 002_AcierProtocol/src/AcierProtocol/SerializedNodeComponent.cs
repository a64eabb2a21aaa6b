/*
 * Holds one serialized node as a protobuf-net message: a Type discriminator plus one optional
 * sub-message slot for each node kind, with every slot null until it is set. The nested NodeType
 * enum lists the kinds, and each content property's wire tag equals the NodeType value of the kind
 * it carries, so Type = 30 pairs with the slot at tag 30. Nothing in the class checks that the
 * filled slot matches Type, or that only one slot is filled, so whoever builds or reads a node
 * must keep the two in step. Fields that this contract does not declare are kept in the extension
 * object, so they survive a read followed by a write.
 */
using System;
using System.ComponentModel;
namespace AcierProtocol
{
    /// <summary>
    /// The contract name is the message name protobuf-net uses when it produces a schema; it does
    /// not change the bytes on the wire, which depend only on the tags below. Serializable also
    /// lets .NET field-based serializers copy the object, including the extension object.
    /// </summary>
    [Serializable, ProtoBuf.ProtoContract(Name = @"SerializedNodeComponent")]
    public class SerializedNodeComponent : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing field for the discriminator. It starts at NodeType_Invalid (0), so a new
        /// instance, or one read from a stream that lacks tag 1000, reports the invalid kind until
        /// Type is assigned.
        /// </summary>
        private AcierProtocol.SerializedNodeComponent.NodeType _Type = AcierProtocol.SerializedNodeComponent.NodeType.NodeType_Invalid;
        /// <summary>
        /// Tag 1000 lies far outside the 1 to 53 content range, so the discriminator can never
        /// collide with a content slot. Its key is (1000 &lt;&lt; 3) | 0 = 8000, which needs two
        /// varint bytes, while the enum value itself is written as a plain varint because of
        /// TwosComplement. Because DefaultValue names NodeType_Invalid, a node whose Type is still
        /// invalid writes no tag 1000 at all.
        /// </summary>
        [ProtoBuf.ProtoMember(1000, IsRequired = false, Name = @"Type", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(AcierProtocol.SerializedNodeComponent.NodeType.NodeType_Invalid)]
        public AcierProtocol.SerializedNodeComponent.NodeType Type
        {
            // Returns the stored kind as is; no content slot is consulted, so Type and the filled
            // slot can disagree.
            get { return _Type; }
            // Assigning a kind only records it. It does not create the matching content, and it
            // does not clear any slot that was filled for an earlier kind.
            set { _Type = value; }
        }

        /// <summary>
        /// Null means "not present": with IsRequired false and a null default, protobuf-net skips
        /// this slot on write and leaves it null on read when tag 1 is absent. Tag 1 matches
        /// NodeType_MissionAreaNodeContent = 1.
        /// </summary>
        private AcierProtocol.MissionAreaNodeContent _MissionAreaNodeContent = null;
        /// <summary>
        /// DataFormat.Default writes the content as a length-prefixed nested message. For tags 1 to
        /// 15 the key fits in one byte, for example (1 &lt;&lt; 3) | 2 = 10 here and (15 &lt;&lt;
        /// 3) | 2 = 122 at tag 15.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"MissionAreaNodeContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionAreaNodeContent))]
        public AcierProtocol.MissionAreaNodeContent MissionAreaNodeContent
        {
            get { return _MissionAreaNodeContent; }
            set { _MissionAreaNodeContent = value; }
        }

        /// <summary>
        /// Slot for kind 2 (NodeType_MissionAchievementEntryContent). It is null unless set, and
        /// its tag 2 is the same number as the enum value.
        /// </summary>
        private AcierProtocol.MissionAchievementEntryContent _MissionAchievementEntryContent = null;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"MissionAchievementEntryContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionAchievementEntryContent))]
        public AcierProtocol.MissionAchievementEntryContent MissionAchievementEntryContent
        {
            get { return _MissionAchievementEntryContent; }
            set { _MissionAchievementEntryContent = value; }
        }

        /// <summary>
        /// Tag 3 pairs with NodeType_MissionCodexEntryContent = 3. Changing either number alone
        /// would break the one-to-one match between slot and kind that the rest of the class
        /// follows.
        /// </summary>
        private AcierProtocol.MissionCodexEntryContent _MissionCodexEntryContent = null;
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"MissionCodexEntryContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionCodexEntryContent))]
        public AcierProtocol.MissionCodexEntryContent MissionCodexEntryContent
        {
            get { return _MissionCodexEntryContent; }
            set { _MissionCodexEntryContent = value; }
        }

        /// <summary>
        /// Carries the content for kind 4 (NodeType_MissionHotspotsContent). Like every slot, it is
        /// written only when it is not null.
        /// </summary>
        private AcierProtocol.MissionHotspotsContent _MissionHotspotsContent = null;
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"MissionHotspotsContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionHotspotsContent))]
        public AcierProtocol.MissionHotspotsContent MissionHotspotsContent
        {
            get { return _MissionHotspotsContent; }
            set { _MissionHotspotsContent = value; }
        }

        /// <summary>
        /// Tag 5 matches NodeType_MissionPlayerSpawnContent and the alias MissionPlayerSpawn, which
        /// both equal 5.
        /// </summary>
        private AcierProtocol.MissionPlayerSpawnContent _MissionPlayerSpawnContent = null;
        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"MissionPlayerSpawnContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionPlayerSpawnContent))]
        public AcierProtocol.MissionPlayerSpawnContent MissionPlayerSpawnContent
        {
            get { return _MissionPlayerSpawnContent; }
            set { _MissionPlayerSpawnContent = value; }
        }

        /// <summary>
        /// Slot for kind 6. The enum gives this value three names: NodeType_MissionRootContent,
        /// MissionRoot and MissionRootContent.
        /// </summary>
        private AcierProtocol.MissionRootContent _MissionRootContent = null;
        [ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"MissionRootContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionRootContent))]
        public AcierProtocol.MissionRootContent MissionRootContent
        {
            get { return _MissionRootContent; }
            set { _MissionRootContent = value; }
        }

        /// <summary>
        /// Tag 7 matches NodeType_MissionSectorsContent = 7 and its alias MissionSectors.
        /// </summary>
        private AcierProtocol.MissionSectorsContent _MissionSectorsContent = null;
        [ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"MissionSectorsContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionSectorsContent))]
        public AcierProtocol.MissionSectorsContent MissionSectorsContent
        {
            get { return _MissionSectorsContent; }
            set { _MissionSectorsContent = value; }
        }

        /// <summary>
        /// Tag 8 goes with NodeType_MissionWaypointContent, which the alias MissionWaypoint also
        /// names.
        /// </summary>
        private AcierProtocol.MissionWaypointContent _MissionWaypointContent = null;
        [ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"MissionWaypointContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionWaypointContent))]
        public AcierProtocol.MissionWaypointContent MissionWaypointContent
        {
            get { return _MissionWaypointContent; }
            set { _MissionWaypointContent = value; }
        }

        /// <summary>
        /// Kind 9. The alias for this value is TextAnnotation, without the Mission prefix that the
        /// slot name carries.
        /// </summary>
        private AcierProtocol.MissionTextAnnotationContent _MissionTextAnnotationContent = null;
        [ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"MissionTextAnnotationContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionTextAnnotationContent))]
        public AcierProtocol.MissionTextAnnotationContent MissionTextAnnotationContent
        {
            get { return _MissionTextAnnotationContent; }
            set { _MissionTextAnnotationContent = value; }
        }

        /// <summary>
        /// Kind 10. Its alias is AreaMoving, so Enum.Parse on "AreaMoving" yields the same value 10
        /// that selects this slot.
        /// </summary>
        private AcierProtocol.MissionAreaMovingContent _MissionAreaMovingContent = null;
        [ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"MissionAreaMovingContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionAreaMovingContent))]
        public AcierProtocol.MissionAreaMovingContent MissionAreaMovingContent
        {
            get { return _MissionAreaMovingContent; }
            set { _MissionAreaMovingContent = value; }
        }

        /// <summary>
        /// Tag 11, NodeType_MissionAreaContent, whose alias is MissionArea. Do not confuse it with
        /// the MissionAreaNodeContent slot at tag 1; the two are separate kinds with separate
        /// slots.
        /// </summary>
        private AcierProtocol.MissionAreaContent _MissionAreaContent = null;
        [ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"MissionAreaContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionAreaContent))]
        public AcierProtocol.MissionAreaContent MissionAreaContent
        {
            get { return _MissionAreaContent; }
            set { _MissionAreaContent = value; }
        }

        /// <summary>
        /// Tag 12 pairs with NodeType_MissionNpcFormationContent = 12.
        /// </summary>
        private AcierProtocol.MissionNpcFormationContent _MissionNpcFormationContent = null;
        [ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"MissionNpcFormationContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionNpcFormationContent))]
        public AcierProtocol.MissionNpcFormationContent MissionNpcFormationContent
        {
            get { return _MissionNpcFormationContent; }
            set { _MissionNpcFormationContent = value; }
        }

        /// <summary>
        /// Tag 13 pairs with NodeType_MissionNpcSpawnContent = 13, whose alias is MissionNpcSpawn.
        /// </summary>
        private AcierProtocol.MissionNpcSpawnContent _MissionNpcSpawnContent = null;
        [ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"MissionNpcSpawnContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionNpcSpawnContent))]
        public AcierProtocol.MissionNpcSpawnContent MissionNpcSpawnContent
        {
            get { return _MissionNpcSpawnContent; }
            set { _MissionNpcSpawnContent = value; }
        }

        /// <summary>
        /// Tag 14 pairs with NodeType_MissionSpawnEntityContent. Unlike its neighbours, this kind
        /// has no short alias in the enum.
        /// </summary>
        private AcierProtocol.MissionSpawnEntityContent _MissionSpawnEntityContent = null;
        [ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"MissionSpawnEntityContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionSpawnEntityContent))]
        public AcierProtocol.MissionSpawnEntityContent MissionSpawnEntityContent
        {
            get { return _MissionSpawnEntityContent; }
            set { _MissionSpawnEntityContent = value; }
        }

        /// <summary>
        /// Tag 15 is the last tag whose key fits in one byte: (15 &lt;&lt; 3) | 2 = 122, which is
        /// below 128. It pairs with NodeType_MissionSpawnObjectContent.
        /// </summary>
        private AcierProtocol.MissionSpawnObjectContent _MissionSpawnObjectContent = null;
        [ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"MissionSpawnObjectContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionSpawnObjectContent))]
        public AcierProtocol.MissionSpawnObjectContent MissionSpawnObjectContent
        {
            get { return _MissionSpawnObjectContent; }
            set { _MissionSpawnObjectContent = value; }
        }

        /// <summary>
        /// From tag 16 on, keys take two varint bytes, because (16 &lt;&lt; 3) | 2 = 130 is not
        /// below 128. The slot pairs with NodeType_MissionSpawnPointContent = 16.
        /// </summary>
        private AcierProtocol.MissionSpawnPointContent _MissionSpawnPointContent = null;
        [ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"MissionSpawnPointContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionSpawnPointContent))]
        public AcierProtocol.MissionSpawnPointContent MissionSpawnPointContent
        {
            get { return _MissionSpawnPointContent; }
            set { _MissionSpawnPointContent = value; }
        }

        /// <summary>
        /// Tag 17 pairs with NodeType_MissionSpawnStaticObjectContent. After it the declarations
        /// jump to tag 41 before returning to 18, but the tag, not the position in the source,
        /// identifies each field, so the order of declarations has no effect on the wire format.
        /// </summary>
        private AcierProtocol.MissionSpawnStaticObjectContent _MissionSpawnStaticObjectContent = null;
        [ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"MissionSpawnStaticObjectContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionSpawnStaticObjectContent))]
        public AcierProtocol.MissionSpawnStaticObjectContent MissionSpawnStaticObjectContent
        {
            get { return _MissionSpawnStaticObjectContent; }
            set { _MissionSpawnStaticObjectContent = value; }
        }

        /// <summary>
        /// Tag 41 pairs with NodeType_MissionTarget = 41. The enum member drops the "Content"
        /// suffix that the other kinds carry, so a lookup that builds enum names from slot names by
        /// adding a prefix would not find this one.
        /// </summary>
        private AcierProtocol.MissionTargetContent _MissionTargetContent = null;
        [ProtoBuf.ProtoMember(41, IsRequired = false, Name = @"MissionTargetContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionTargetContent))]
        public AcierProtocol.MissionTargetContent MissionTargetContent
        {
            get { return _MissionTargetContent; }
            set { _MissionTargetContent = value; }
        }

        /// <summary>
        /// Tag 49 pairs with NodeType_MissionGameLogicModContent = 49 and its alias GameLogicMod.
        /// </summary>
        private AcierProtocol.MissionGameLogicModContent _MissionGameLogicModContent = null;
        [ProtoBuf.ProtoMember(49, IsRequired = false, Name = @"MissionGameLogicModContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionGameLogicModContent))]
        public AcierProtocol.MissionGameLogicModContent MissionGameLogicModContent
        {
            get { return _MissionGameLogicModContent; }
            set { _MissionGameLogicModContent = value; }
        }

        /// <summary>
        /// Tag 50 pairs with NodeType_MissionDesignTimeContent = 50 and its alias
        /// MissionDesignTime.
        /// </summary>
        private AcierProtocol.MissionDesignTimeContent _MissionDesignTimeContent = null;
        [ProtoBuf.ProtoMember(50, IsRequired = false, Name = @"MissionDesignTimeContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionDesignTimeContent))]
        public AcierProtocol.MissionDesignTimeContent MissionDesignTimeContent
        {
            get { return _MissionDesignTimeContent; }
            set { _MissionDesignTimeContent = value; }
        }

        /// <summary>
        /// Tag 51 pairs with NodeType_MissionPreventMovementContent = 51. Tags 52 and 53, at the
        /// end of the class, continue the numbering after this one.
        /// </summary>
        private AcierProtocol.MissionPreventMovementContent _MissionPreventMovementContent = null;
        [ProtoBuf.ProtoMember(51, IsRequired = false, Name = @"MissionPreventMovementContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.MissionPreventMovementContent))]
        public AcierProtocol.MissionPreventMovementContent MissionPreventMovementContent
        {
            get { return _MissionPreventMovementContent; }
            set { _MissionPreventMovementContent = value; }
        }

        /// <summary>
        /// Tag 18 pairs with NodeType_TemplateSpawnPointContent, whose alias is TemplateSpawnPoint.
        /// The template kinds take tags 18 and 19.
        /// </summary>
        private AcierProtocol.TemplateSpawnPointContent _TemplateSpawnPointContent = null;
        [ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"TemplateSpawnPointContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.TemplateSpawnPointContent))]
        public AcierProtocol.TemplateSpawnPointContent TemplateSpawnPointContent
        {
            get { return _TemplateSpawnPointContent; }
            set { _TemplateSpawnPointContent = value; }
        }

        /// <summary>
        /// Tag 19 pairs with NodeType_TemplateTargetContent = 19. Keep it distinct from
        /// MissionTargetContent at tag 41, which is a different kind.
        /// </summary>
        private AcierProtocol.TemplateTargetContent _TemplateTargetContent = null;
        [ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"TemplateTargetContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.TemplateTargetContent))]
        public AcierProtocol.TemplateTargetContent TemplateTargetContent
        {
            get { return _TemplateTargetContent; }
            set { _TemplateTargetContent = value; }
        }

        /// <summary>
        /// The objective slots begin here and run on consecutive tags from 20 to 40, each tag equal
        /// to its NodeType value. This one pairs with NodeType_ObjectiveBecomeAnonymousContent =
        /// 20.
        /// </summary>
        private AcierProtocol.ObjectiveBecomeAnonymousContent _ObjectiveBecomeAnonymousContent = null;
        [ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"ObjectiveBecomeAnonymousContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveBecomeAnonymousContent))]
        public AcierProtocol.ObjectiveBecomeAnonymousContent ObjectiveBecomeAnonymousContent
        {
            get { return _ObjectiveBecomeAnonymousContent; }
            set { _ObjectiveBecomeAnonymousContent = value; }
        }

        /// <summary>
        /// Tag 21 pairs with NodeType_ObjectiveDeliverContent, whose alias is ObjectiveDeliver.
        /// </summary>
        private AcierProtocol.ObjectiveDeliverContent _ObjectiveDeliverContent = null;
        [ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"ObjectiveDeliverContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveDeliverContent))]
        public AcierProtocol.ObjectiveDeliverContent ObjectiveDeliverContent
        {
            get { return _ObjectiveDeliverContent; }
            set { _ObjectiveDeliverContent = value; }
        }

        /// <summary>
        /// Tag 22 pairs with NodeType_ObjectiveDeliverNotorietyContent. It is separate from the
        /// plain notoriety slot at tag 34.
        /// </summary>
        private AcierProtocol.ObjectiveDeliverNotorietyContent _ObjectiveDeliverNotorietyContent = null;
        [ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"ObjectiveDeliverNotorietyContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveDeliverNotorietyContent))]
        public AcierProtocol.ObjectiveDeliverNotorietyContent ObjectiveDeliverNotorietyContent
        {
            get { return _ObjectiveDeliverNotorietyContent; }
            set { _ObjectiveDeliverNotorietyContent = value; }
        }

        /// <summary>
        /// Tag 23 pairs with NodeType_ObjectiveEscapeContent = 23.
        /// </summary>
        private AcierProtocol.ObjectiveEscapeContent _ObjectiveEscapeContent = null;
        [ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"ObjectiveEscapeContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveEscapeContent))]
        public AcierProtocol.ObjectiveEscapeContent ObjectiveEscapeContent
        {
            get { return _ObjectiveEscapeContent; }
            set { _ObjectiveEscapeContent = value; }
        }

        /// <summary>
        /// Tag 24 pairs with NodeType_ObjectiveEscortContent = 24.
        /// </summary>
        private AcierProtocol.ObjectiveEscortContent _ObjectiveEscortContent = null;
        [ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"ObjectiveEscortContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveEscortContent))]
        public AcierProtocol.ObjectiveEscortContent ObjectiveEscortContent
        {
            get { return _ObjectiveEscortContent; }
            set { _ObjectiveEscortContent = value; }
        }

        /// <summary>
        /// Tag 25. The enum alias for this value is MissionObjectiveGetInRangeMobile, which carries
        /// a Mission prefix that the static variant's alias lacks.
        /// </summary>
        private AcierProtocol.ObjectiveGetInRangeMobileContent _ObjectiveGetInRangeMobileContent = null;
        [ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"ObjectiveGetInRangeMobileContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveGetInRangeMobileContent))]
        public AcierProtocol.ObjectiveGetInRangeMobileContent ObjectiveGetInRangeMobileContent
        {
            get { return _ObjectiveGetInRangeMobileContent; }
            set { _ObjectiveGetInRangeMobileContent = value; }
        }

        /// <summary>
        /// Tag 26 pairs with NodeType_ObjectiveGetInRangeStaticContent, whose alias is
        /// ObjectiveGetInRangeStatic. It is the static partner of tag 25.
        /// </summary>
        private AcierProtocol.ObjectiveGetInRangeStaticContent _ObjectiveGetInRangeStaticContent = null;
        [ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"ObjectiveGetInRangeStaticContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveGetInRangeStaticContent))]
        public AcierProtocol.ObjectiveGetInRangeStaticContent ObjectiveGetInRangeStaticContent
        {
            get { return _ObjectiveGetInRangeStaticContent; }
            set { _ObjectiveGetInRangeStaticContent = value; }
        }

        /// <summary>
        /// Tag 27 pairs with NodeType_ObjectiveHotspotContent. It is a single objective kind, apart
        /// from the MissionHotspotsContent slot at tag 4.
        /// </summary>
        private AcierProtocol.ObjectiveHotspotContent _ObjectiveHotspotContent = null;
        [ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"ObjectiveHotspotContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveHotspotContent))]
        public AcierProtocol.ObjectiveHotspotContent ObjectiveHotspotContent
        {
            get { return _ObjectiveHotspotContent; }
            set { _ObjectiveHotspotContent = value; }
        }

        /// <summary>
        /// Tag 28 pairs with NodeType_ObjectiveIdentifyContent = 28.
        /// </summary>
        private AcierProtocol.ObjectiveIdentifyContent _ObjectiveIdentifyContent = null;
        [ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"ObjectiveIdentifyContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveIdentifyContent))]
        public AcierProtocol.ObjectiveIdentifyContent ObjectiveIdentifyContent
        {
            get { return _ObjectiveIdentifyContent; }
            set { _ObjectiveIdentifyContent = value; }
        }

        /// <summary>
        /// Tag 29 pairs with NodeType_ObjectiveInteractionContent = 29.
        /// </summary>
        private AcierProtocol.ObjectiveInteractionContent _ObjectiveInteractionContent = null;
        [ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"ObjectiveInteractionContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveInteractionContent))]
        public AcierProtocol.ObjectiveInteractionContent ObjectiveInteractionContent
        {
            get { return _ObjectiveInteractionContent; }
            set { _ObjectiveInteractionContent = value; }
        }

        /// <summary>
        /// Tag 30 pairs with NodeType_ObjectiveKillContent. For example, a node meant as a kill
        /// objective sets Type to 30 and fills this slot; the wire then carries tag 30 with the
        /// nested message and tag 1000 with the varint 30.
        /// </summary>
        private AcierProtocol.ObjectiveKillContent _ObjectiveKillContent = null;
        [ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"ObjectiveKillContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveKillContent))]
        public AcierProtocol.ObjectiveKillContent ObjectiveKillContent
        {
            get { return _ObjectiveKillContent; }
            set { _ObjectiveKillContent = value; }
        }

        /// <summary>
        /// Tag 31 pairs with NodeType_ObjectiveKillEnemyTypeContent, the second kill-related kind
        /// next to tag 30.
        /// </summary>
        private AcierProtocol.ObjectiveKillEnemyTypeContent _ObjectiveKillEnemyTypeContent = null;
        [ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"ObjectiveKillEnemyTypeContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveKillEnemyTypeContent))]
        public AcierProtocol.ObjectiveKillEnemyTypeContent ObjectiveKillEnemyTypeContent
        {
            get { return _ObjectiveKillEnemyTypeContent; }
            set { _ObjectiveKillEnemyTypeContent = value; }
        }

        /// <summary>
        /// Tag 32 pairs with NodeType_ObjectiveLimitContent = 32.
        /// </summary>
        private AcierProtocol.ObjectiveLimitContent _ObjectiveLimitContent = null;
        [ProtoBuf.ProtoMember(32, IsRequired = false, Name = @"ObjectiveLimitContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveLimitContent))]
        public AcierProtocol.ObjectiveLimitContent ObjectiveLimitContent
        {
            get { return _ObjectiveLimitContent; }
            set { _ObjectiveLimitContent = value; }
        }

        /// <summary>
        /// Tag 33 pairs with NodeType_ObjectiveSkillLimitContent, whose alias is
        /// ObjectiveSkillLimit.
        /// </summary>
        private AcierProtocol.ObjectiveSkillLimitContent _ObjectiveSkillLimitContent = null;
        [ProtoBuf.ProtoMember(33, IsRequired = false, Name = @"ObjectiveSkillLimitContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveSkillLimitContent))]
        public AcierProtocol.ObjectiveSkillLimitContent ObjectiveSkillLimitContent
        {
            get { return _ObjectiveSkillLimitContent; }
            set { _ObjectiveSkillLimitContent = value; }
        }

        /// <summary>
        /// Tag 34 pairs with NodeType_ObjectiveNotorietyContent = 34.
        /// </summary>
        private AcierProtocol.ObjectiveNotorietyContent _ObjectiveNotorietyContent = null;
        [ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"ObjectiveNotorietyContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveNotorietyContent))]
        public AcierProtocol.ObjectiveNotorietyContent ObjectiveNotorietyContent
        {
            get { return _ObjectiveNotorietyContent; }
            set { _ObjectiveNotorietyContent = value; }
        }

        /// <summary>
        /// Tag 35. Its alias, MissionObjectiveParkour, uses the Mission prefix.
        /// </summary>
        private AcierProtocol.ObjectiveParkourContent _ObjectiveParkourContent = null;
        [ProtoBuf.ProtoMember(35, IsRequired = false, Name = @"ObjectiveParkourContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveParkourContent))]
        public AcierProtocol.ObjectiveParkourContent ObjectiveParkourContent
        {
            get { return _ObjectiveParkourContent; }
            set { _ObjectiveParkourContent = value; }
        }

        /// <summary>
        /// Tag 36. Its alias is MissionObjectiveStayInRangeMobile; it is the mobile partner of the
        /// static variant at tag 37.
        /// </summary>
        private AcierProtocol.ObjectiveStayInRangeMobileContent _ObjectiveStayInRangeMobileContent = null;
        [ProtoBuf.ProtoMember(36, IsRequired = false, Name = @"ObjectiveStayInRangeMobileContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveStayInRangeMobileContent))]
        public AcierProtocol.ObjectiveStayInRangeMobileContent ObjectiveStayInRangeMobileContent
        {
            get { return _ObjectiveStayInRangeMobileContent; }
            set { _ObjectiveStayInRangeMobileContent = value; }
        }

        /// <summary>
        /// Tag 37. Its alias is MissionObjectiveStayInRangeStatic, which also carries the Mission
        /// prefix.
        /// </summary>
        private AcierProtocol.ObjectiveStayInRangeStaticContent _ObjectiveStayInRangeStaticContent = null;
        [ProtoBuf.ProtoMember(37, IsRequired = false, Name = @"ObjectiveStayInRangeStaticContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveStayInRangeStaticContent))]
        public AcierProtocol.ObjectiveStayInRangeStaticContent ObjectiveStayInRangeStaticContent
        {
            get { return _ObjectiveStayInRangeStaticContent; }
            set { _ObjectiveStayInRangeStaticContent = value; }
        }

        /// <summary>
        /// Tag 38 pairs with NodeType_ObjectiveStayAliveContent = 38.
        /// </summary>
        private AcierProtocol.ObjectiveStayAliveContent _ObjectiveStayAliveContent = null;
        [ProtoBuf.ProtoMember(38, IsRequired = false, Name = @"ObjectiveStayAliveContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveStayAliveContent))]
        public AcierProtocol.ObjectiveStayAliveContent ObjectiveStayAliveContent
        {
            get { return _ObjectiveStayAliveContent; }
            set { _ObjectiveStayAliveContent = value; }
        }

        /// <summary>
        /// Tag 39 pairs with NodeType_ObjectiveTimeLimitContent. It is a separate kind from the
        /// timer slot at tag 42.
        /// </summary>
        private AcierProtocol.ObjectiveTimeLimitContent _ObjectiveTimeLimitContent = null;
        [ProtoBuf.ProtoMember(39, IsRequired = false, Name = @"ObjectiveTimeLimitContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveTimeLimitContent))]
        public AcierProtocol.ObjectiveTimeLimitContent ObjectiveTimeLimitContent
        {
            get { return _ObjectiveTimeLimitContent; }
            set { _ObjectiveTimeLimitContent = value; }
        }

        /// <summary>
        /// Tag 40 pairs with NodeType_ObjectiveUiContent and closes the consecutive objective run
        /// that began at 20. Tag 41 belongs to MissionTargetContent, declared earlier.
        /// </summary>
        private AcierProtocol.ObjectiveUiContent _ObjectiveUiContent = null;
        [ProtoBuf.ProtoMember(40, IsRequired = false, Name = @"ObjectiveUiContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveUiContent))]
        public AcierProtocol.ObjectiveUiContent ObjectiveUiContent
        {
            get { return _ObjectiveUiContent; }
            set { _ObjectiveUiContent = value; }
        }

        /// <summary>
        /// Tag 42 pairs with NodeType_ObjectiveTimerContent. The objective tags resume here after
        /// 41 and run on to 48.
        /// </summary>
        private AcierProtocol.ObjectiveTimerContent _ObjectiveTimerContent = null;
        [ProtoBuf.ProtoMember(42, IsRequired = false, Name = @"ObjectiveTimerContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveTimerContent))]
        public AcierProtocol.ObjectiveTimerContent ObjectiveTimerContent
        {
            get { return _ObjectiveTimerContent; }
            set { _ObjectiveTimerContent = value; }
        }

        /// <summary>
        /// Tag 43 pairs with NodeType_ObjectiveVoidContent = 43.
        /// </summary>
        private AcierProtocol.ObjectiveVoidContent _ObjectiveVoidContent = null;
        [ProtoBuf.ProtoMember(43, IsRequired = false, Name = @"ObjectiveVoidContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveVoidContent))]
        public AcierProtocol.ObjectiveVoidContent ObjectiveVoidContent
        {
            get { return _ObjectiveVoidContent; }
            set { _ObjectiveVoidContent = value; }
        }

        /// <summary>
        /// Tag 44 pairs with NodeType_ObjectiveSpawnContent. It is an objective kind, apart from
        /// the Mission spawn slots at tags 13 to 17.
        /// </summary>
        private AcierProtocol.ObjectiveSpawnContent _ObjectiveSpawnContent = null;
        [ProtoBuf.ProtoMember(44, IsRequired = false, Name = @"ObjectiveSpawnContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveSpawnContent))]
        public AcierProtocol.ObjectiveSpawnContent ObjectiveSpawnContent
        {
            get { return _ObjectiveSpawnContent; }
            set { _ObjectiveSpawnContent = value; }
        }

        /// <summary>
        /// Tag 45 pairs with NodeType_ObjectiveLootContent = 45.
        /// </summary>
        private AcierProtocol.ObjectiveLootContent _ObjectiveLootContent = null;
        [ProtoBuf.ProtoMember(45, IsRequired = false, Name = @"ObjectiveLootContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveLootContent))]
        public AcierProtocol.ObjectiveLootContent ObjectiveLootContent
        {
            get { return _ObjectiveLootContent; }
            set { _ObjectiveLootContent = value; }
        }

        /// <summary>
        /// Tag 46 pairs with NodeType_ObjectiveSelectTargetContent = 46.
        /// </summary>
        private AcierProtocol.ObjectiveSelectTargetContent _ObjectiveSelectTargetContent = null;
        [ProtoBuf.ProtoMember(46, IsRequired = false, Name = @"ObjectiveSelectTargetContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveSelectTargetContent))]
        public AcierProtocol.ObjectiveSelectTargetContent ObjectiveSelectTargetContent
        {
            get { return _ObjectiveSelectTargetContent; }
            set { _ObjectiveSelectTargetContent = value; }
        }

        /// <summary>
        /// Tag 47 pairs with NodeType_ObjectiveCanTriggerSkillContent = 47.
        /// </summary>
        private AcierProtocol.ObjectiveCanTriggerSkillContent _ObjectiveCanTriggerSkillContent = null;
        [ProtoBuf.ProtoMember(47, IsRequired = false, Name = @"ObjectiveCanTriggerSkillContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveCanTriggerSkillContent))]
        public AcierProtocol.ObjectiveCanTriggerSkillContent ObjectiveCanTriggerSkillContent
        {
            get { return _ObjectiveCanTriggerSkillContent; }
            set { _ObjectiveCanTriggerSkillContent = value; }
        }

        /// <summary>
        /// Tag 48 pairs with NodeType_ObjectiveEffectSpawnerContent, whose alias is
        /// EffectContainer. In the enum this member sits among the Mission kinds rather than next
        /// to 47.
        /// </summary>
        private AcierProtocol.ObjectiveEffectSpawnerContent _ObjectiveEffectSpawnerContent = null;
        [ProtoBuf.ProtoMember(48, IsRequired = false, Name = @"ObjectiveEffectSpawnerContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveEffectSpawnerContent))]
        public AcierProtocol.ObjectiveEffectSpawnerContent ObjectiveEffectSpawnerContent
        {
            get { return _ObjectiveEffectSpawnerContent; }
            set { _ObjectiveEffectSpawnerContent = value; }
        }

        /// <summary>
        /// Tag 52. Its alias is MissionObjectiveFreeCaptives.
        /// </summary>
        private AcierProtocol.ObjectiveFreeCaptivesContent _ObjectiveFreeCaptivesContent = null;
        [ProtoBuf.ProtoMember(52, IsRequired = false, Name = @"ObjectiveFreeCaptivesContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveFreeCaptivesContent))]
        public AcierProtocol.ObjectiveFreeCaptivesContent ObjectiveFreeCaptivesContent
        {
            get { return _ObjectiveFreeCaptivesContent; }
            set { _ObjectiveFreeCaptivesContent = value; }
        }

        /// <summary>
        /// Tag 53 is the highest content tag. Its alias, MissionObjectiveTriggerAreaManager, adds a
        /// Manager suffix that the slot name does not have.
        /// </summary>
        private AcierProtocol.ObjectiveTriggerAreaContent _ObjectiveTriggerAreaContent = null;
        [ProtoBuf.ProtoMember(53, IsRequired = false, Name = @"ObjectiveTriggerAreaContent", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(AcierProtocol.ObjectiveTriggerAreaContent))]
        public AcierProtocol.ObjectiveTriggerAreaContent ObjectiveTriggerAreaContent
        {
            get { return _ObjectiveTriggerAreaContent; }
            set { _ObjectiveTriggerAreaContent = value; }
        }

        /// <summary>
        /// Lazily holds fields that protobuf-net reads but cannot map to any member above. It stays
        /// null until the library asks for it with createIfMissing set to true, and it is written
        /// back out on serialization, so unknown tags are preserved.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// An explicit interface implementation, so it can be reached only through an IExtensible
        /// reference. It passes the field by ref so that the library helper can create the
        /// extension and store it here in place.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Serialized by numeric value, so only the numbers below matter on the wire. The contract
        /// name is the enum's name in a generated schema.
        /// </summary>
        [ProtoBuf.ProtoContract(Name = @"NodeType")]
        public enum NodeType
        {
            /// <summary>
            /// Zero is the default for both the Type field and the enum. A node that never had its
            /// kind set reads back as NodeType_Invalid, because the value is not written.
            /// </summary>
            [ProtoBuf.ProtoEnum(Name = @"NodeType_Invalid", Value = 0)]
            NodeType_Invalid = 0,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionAreaNodeContent", Value = 1)]
            NodeType_MissionAreaNodeContent = 1,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionAchievementEntryContent", Value = 2)]
            NodeType_MissionAchievementEntryContent = 2,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionCodexEntryContent", Value = 3)]
            NodeType_MissionCodexEntryContent = 3,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionHotspotsContent", Value = 4)]
            NodeType_MissionHotspotsContent = 4,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionPlayerSpawnContent", Value = 5)]
            NodeType_MissionPlayerSpawnContent = 5,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionRootContent", Value = 6)]
            NodeType_MissionRootContent = 6,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionSectorsContent", Value = 7)]
            NodeType_MissionSectorsContent = 7,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionWaypointContent", Value = 8)]
            NodeType_MissionWaypointContent = 8,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionTextAnnotationContent", Value = 9)]
            NodeType_MissionTextAnnotationContent = 9,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionAreaMovingContent", Value = 10)]
            NodeType_MissionAreaMovingContent = 10,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionAreaContent", Value = 11)]
            NodeType_MissionAreaContent = 11,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionNpcFormationContent", Value = 12)]
            NodeType_MissionNpcFormationContent = 12,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionNpcSpawnContent", Value = 13)]
            NodeType_MissionNpcSpawnContent = 13,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionSpawnEntityContent", Value = 14)]
            NodeType_MissionSpawnEntityContent = 14,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionSpawnObjectContent", Value = 15)]
            NodeType_MissionSpawnObjectContent = 15,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionSpawnPointContent", Value = 16)]
            NodeType_MissionSpawnPointContent = 16,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionSpawnStaticObjectContent", Value = 17)]
            NodeType_MissionSpawnStaticObjectContent = 17,
            /// <summary>
            /// The only kind whose name drops "Content". Its value 41 equals the tag of
            /// MissionTargetContent.
            /// </summary>
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionTarget", Value = 41)]
            NodeType_MissionTarget = 41,
            /// <summary>
            /// Declared out of numeric order, among the Mission kinds. Explicit values make the
            /// declaration order irrelevant, and Enum.GetValues still returns the members sorted by
            /// value.
            /// </summary>
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveEffectSpawnerContent", Value = 48)]
            NodeType_ObjectiveEffectSpawnerContent = 48,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionGameLogicModContent", Value = 49)]
            NodeType_MissionGameLogicModContent = 49,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionDesignTimeContent", Value = 50)]
            NodeType_MissionDesignTimeContent = 50,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_MissionPreventMovementContent", Value = 51)]
            NodeType_MissionPreventMovementContent = 51,
            /// <summary>
            /// The template kinds, 18 and 19, appear after 51 in the source, but their values
            /// follow straight on from 17.
            /// </summary>
            [ProtoBuf.ProtoEnum(Name = @"NodeType_TemplateSpawnPointContent", Value = 18)]
            NodeType_TemplateSpawnPointContent = 18,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_TemplateTargetContent", Value = 19)]
            NodeType_TemplateTargetContent = 19,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveBecomeAnonymousContent", Value = 20)]
            NodeType_ObjectiveBecomeAnonymousContent = 20,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveDeliverContent", Value = 21)]
            NodeType_ObjectiveDeliverContent = 21,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveDeliverNotorietyContent", Value = 22)]
            NodeType_ObjectiveDeliverNotorietyContent = 22,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveEscapeContent", Value = 23)]
            NodeType_ObjectiveEscapeContent = 23,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveEscortContent", Value = 24)]
            NodeType_ObjectiveEscortContent = 24,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveGetInRangeMobileContent", Value = 25)]
            NodeType_ObjectiveGetInRangeMobileContent = 25,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveGetInRangeStaticContent", Value = 26)]
            NodeType_ObjectiveGetInRangeStaticContent = 26,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveHotspotContent", Value = 27)]
            NodeType_ObjectiveHotspotContent = 27,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveIdentifyContent", Value = 28)]
            NodeType_ObjectiveIdentifyContent = 28,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveInteractionContent", Value = 29)]
            NodeType_ObjectiveInteractionContent = 29,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveKillContent", Value = 30)]
            NodeType_ObjectiveKillContent = 30,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveKillEnemyTypeContent", Value = 31)]
            NodeType_ObjectiveKillEnemyTypeContent = 31,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveLimitContent", Value = 32)]
            NodeType_ObjectiveLimitContent = 32,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveSkillLimitContent", Value = 33)]
            NodeType_ObjectiveSkillLimitContent = 33,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveNotorietyContent", Value = 34)]
            NodeType_ObjectiveNotorietyContent = 34,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveParkourContent", Value = 35)]
            NodeType_ObjectiveParkourContent = 35,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveStayInRangeMobileContent", Value = 36)]
            NodeType_ObjectiveStayInRangeMobileContent = 36,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveStayInRangeStaticContent", Value = 37)]
            NodeType_ObjectiveStayInRangeStaticContent = 37,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveStayAliveContent", Value = 38)]
            NodeType_ObjectiveStayAliveContent = 38,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveTimeLimitContent", Value = 39)]
            NodeType_ObjectiveTimeLimitContent = 39,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveUiContent", Value = 40)]
            NodeType_ObjectiveUiContent = 40,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveTimerContent", Value = 42)]
            NodeType_ObjectiveTimerContent = 42,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveVoidContent", Value = 43)]
            NodeType_ObjectiveVoidContent = 43,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveSpawnContent", Value = 44)]
            NodeType_ObjectiveSpawnContent = 44,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveLootContent", Value = 45)]
            NodeType_ObjectiveLootContent = 45,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveSelectTargetContent", Value = 46)]
            NodeType_ObjectiveSelectTargetContent = 46,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveCanTriggerSkillContent", Value = 47)]
            NodeType_ObjectiveCanTriggerSkillContent = 47,
            /// <summary>
            /// Values 52 and 53 extend the range after 51. Any new kind needs a value, and a
            /// matching content tag, that is not yet used, and never 1000, which is taken by Type.
            /// </summary>
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveFreeCaptivesContent", Value = 52)]
            NodeType_ObjectiveFreeCaptivesContent = 52,
            [ProtoBuf.ProtoEnum(Name = @"NodeType_ObjectiveTriggerAreaContent", Value = 53)]
            NodeType_ObjectiveTriggerAreaContent = 53,
            // The names the game code uses for these kinds.
            AreaMoving = NodeType_MissionAreaMovingContent,
            /// <summary>
            /// Each alias reuses the value of a member above and adds no new number, so a value
            /// read from the wire equals both names. A switch cannot list an alias and its target
            /// as separate case labels, because the compiler rejects duplicate constants, and
            /// ToString on a shared value may return either name.
            /// </summary>
            AreaNode = NodeType_MissionAreaNodeContent,
            /// <summary>
            /// The alias name differs from the member it aliases: EffectContainer stands for the
            /// effect spawner kind, value 48.
            /// </summary>
            EffectContainer = NodeType_ObjectiveEffectSpawnerContent,
            GameLogicMod = NodeType_MissionGameLogicModContent,
            MissionAchievementEntry = NodeType_MissionAchievementEntryContent,
            MissionArea = NodeType_MissionAreaContent,
            MissionCodexEntry = NodeType_MissionCodexEntryContent,
            MissionDesignTime = NodeType_MissionDesignTimeContent,
            MissionHotspots = NodeType_MissionHotspotsContent,
            MissionNpcFormation = NodeType_MissionNpcFormationContent,
            MissionNpcSpawn = NodeType_MissionNpcSpawnContent,
            /// <summary>
            /// This alias and the others below with a MissionObjective prefix map to Objective
            /// kinds; the prefix here does not mean a Mission kind.
            /// </summary>
            MissionObjectiveFreeCaptives = NodeType_ObjectiveFreeCaptivesContent,
            MissionObjectiveGetInRangeMobile = NodeType_ObjectiveGetInRangeMobileContent,
            MissionObjectiveParkour = NodeType_ObjectiveParkourContent,
            MissionObjectiveStayInRangeMobile = NodeType_ObjectiveStayInRangeMobileContent,
            MissionObjectiveStayInRangeStatic = NodeType_ObjectiveStayInRangeStaticContent,
            /// <summary>
            /// Maps the Manager-suffixed name to the trigger area kind, value 53.
            /// </summary>
            MissionObjectiveTriggerAreaManager = NodeType_ObjectiveTriggerAreaContent,
            MissionPlayerSpawn = NodeType_MissionPlayerSpawnContent,
            MissionPreventMovement = NodeType_MissionPreventMovementContent,
            /// <summary>
            /// Value 6 has two aliases, MissionRoot and the next line's MissionRootContent, both
            /// equal to NodeType_MissionRootContent. Either one can be used, but they cannot appear
            /// together in one switch.
            /// </summary>
            MissionRoot = NodeType_MissionRootContent,
            MissionRootContent = NodeType_MissionRootContent,
            MissionSectors = NodeType_MissionSectorsContent,
            MissionSpawnObject = NodeType_MissionSpawnObjectContent,
            MissionSpawnPoint = NodeType_MissionSpawnPointContent,
            MissionSpawnStaticObject = NodeType_MissionSpawnStaticObjectContent,
            /// <summary>
            /// Gives value 41 a name without the NodeType_ prefix. Since the underlying member
            /// already lacks "Content", this alias and that member differ only in the prefix.
            /// </summary>
            MissionTarget = NodeType_MissionTarget,
            MissionWaypoint = NodeType_MissionWaypointContent,
            ObjectiveBecomeAnonymous = NodeType_ObjectiveBecomeAnonymousContent,
            ObjectiveCanTriggerSkill = NodeType_ObjectiveCanTriggerSkillContent,
            ObjectiveDeliver = NodeType_ObjectiveDeliverContent,
            ObjectiveDeliverNotoriety = NodeType_ObjectiveDeliverNotorietyContent,
            ObjectiveEscape = NodeType_ObjectiveEscapeContent,
            ObjectiveEscort = NodeType_ObjectiveEscortContent,
            ObjectiveGetInRangeStatic = NodeType_ObjectiveGetInRangeStaticContent,
            ObjectiveHotspot = NodeType_ObjectiveHotspotContent,
            ObjectiveIdentify = NodeType_ObjectiveIdentifyContent,
            ObjectiveInteraction = NodeType_ObjectiveInteractionContent,
            ObjectiveKill = NodeType_ObjectiveKillContent,
            ObjectiveKillEnemyType = NodeType_ObjectiveKillEnemyTypeContent,
            ObjectiveLimit = NodeType_ObjectiveLimitContent,
            ObjectiveLoot = NodeType_ObjectiveLootContent,
            ObjectiveNotoriety = NodeType_ObjectiveNotorietyContent,
            ObjectiveSelectTarget = NodeType_ObjectiveSelectTargetContent,
            ObjectiveSkillLimit = NodeType_ObjectiveSkillLimitContent,
            /// <summary>
            /// Stands for the objective spawn kind, value 44, not for any of the Mission spawn
            /// kinds, which take values 13 to 17.
            /// </summary>
            ObjectiveSpawn = NodeType_ObjectiveSpawnContent,
            ObjectiveStayAlive = NodeType_ObjectiveStayAliveContent,
            ObjectiveTimeLimit = NodeType_ObjectiveTimeLimitContent,
            ObjectiveTimer = NodeType_ObjectiveTimerContent,
            ObjectiveUi = NodeType_ObjectiveUiContent,
            ObjectiveVoid = NodeType_ObjectiveVoidContent,
            TemplateSpawnPoint = NodeType_TemplateSpawnPointContent,
            TemplateTarget = NodeType_TemplateTargetContent,
            /// <summary>
            /// The last alias, standing for value 9. The alias list is sorted by name, not by
            /// value, so the numbers it points to jump around.
            /// </summary>
            TextAnnotation = NodeType_MissionTextAnnotationContent,
        }
    }
}
