/*
 * Converts a mission-node component between the AcierProtocol.SerializedNodeComponent message and
 * an in-memory form holding a MissionBaseData, a string ComponentType and the owning
 * SerializedNode. The protocol constructor switches on the message's NodeType, picks the string
 * name and builds the data class from the matching content field. SerializeProto switches on that
 * string, restores the enum and stores NodeData.SerializeProto() cast to the content type. The
 * string is the only link between the two switches, so a new component kind needs a case in both
 * with the same name, enum value and content field.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Data;
using SharedBaseLib.Core;
namespace Assets.Scripts.Network.Missions.Mission.Serialization
{
    /// <summary>
    /// Holds one typed component of a SerializedNode. Components built from a protocol message have
    /// a data object that matches their ComponentType. Components built through the other
    /// constructor carry whatever pairing the caller passed, and SerializeProto relies on that
    /// pairing.
    /// </summary>
    public class SerializedNodeComponent
    {
        private static Dictionary<string, int> bib;

        /// <summary>
        /// Builds a component from data already in memory. Nothing checks that _componentType fits
        /// the class of _data. SerializeProto later casts the data's output to the content type
        /// named by that string, so a mismatch only shows up there, when the cast fails.
        /// </summary>
        public SerializedNodeComponent(SerializedNode _ownerNode, MissionBaseData _data, string _componentType)
        {
            // DataType records the runtime class of _data. For example, passing a MissionRootData
            // gives typeof(MissionRootData), while null gives typeof(void) rather than null.
            DataType = _data != null ? _data.GetType() : typeof (void);
            NodeData = _data;
            // The string is stored as given. It must equal one of SerializeProto's case labels
            // exactly, including letter case, for that method to fill in a Type and content.
            ComponentType = _componentType;
            Node = _ownerNode;
        }

        /// <summary>
        /// Builds a component from a received protocol message. Only the content field that belongs
        /// to _component.Type is read, so what the message holds in its other content fields has no
        /// effect.
        /// </summary>
        public SerializedNodeComponent(SerializedNode _ownerNode, AcierProtocol.SerializedNodeComponent _component)
        {
            // Node is assigned before the switch. If the switch throws, the partly built object
            // never reaches the caller.
            Node = _ownerNode;
            // Most names equal their enum value, but not all. TextAnnotation, GameLogicMod,
            // AreaMoving and EffectContainer get other names, and enum values with a
            // MissionObjective prefix lose the Mission part. Each of these names appears again in
            // SerializeProto with the reverse mapping.
            switch (_component.Type)
            {
                case AcierProtocol.SerializedNodeComponent.NodeType.AreaNode:
                    {
                        // This name has no Mission prefix and is separate from "MissionArea"
                        // further down. Each comes back through its own case in SerializeProto.
                        ComponentType = "AreaNode";
                        NodeData = new AreaNodeData(_component.MissionAreaNodeContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionAchievementEntry:
                    {
                        ComponentType = "MissionAchievementEntry";
                        NodeData = new MissionAchievementEntryData(_component.MissionAchievementEntryContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionCodexEntry:
                    {
                        ComponentType = "MissionCodexEntry";
                        NodeData = new MissionCodexEntryData(_component.MissionCodexEntryContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionHotspots:
                    {
                        ComponentType = "MissionHotspots";
                        NodeData = new MissionHotspotsData(_component.MissionHotspotsContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionPlayerSpawn:
                    {
                        ComponentType = "MissionPlayerSpawn";
                        NodeData = new MissionPlayerSpawnData(_component.MissionPlayerSpawnContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionRoot:
                    {
                        // MissionDescExt.CreateMissionListLocal passes this exact string to
                        // GetComponent and casts the NodeData to MissionRootData. Renaming it here
                        // stops that loader from finding mission roots.
                        ComponentType = "MissionRoot";
                        NodeData = new MissionRootData(_component.MissionRootContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionSectors:
                    {
                        ComponentType = "MissionSectors";
                        NodeData = new MissionSectorsData(_component.MissionSectorsContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionWaypoint:
                    {
                        ComponentType = "MissionWaypoint";
                        NodeData = new MissionWaypointData(_component.MissionWaypointContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.TextAnnotation:
                    {
                        // The enum value is TextAnnotation, but the stored name is
                        // "MissionTextAnnotation". SerializeProto's case for that name maps it
                        // back to TextAnnotation, so the two must change together.
                        ComponentType = "MissionTextAnnotation";
                        NodeData = new MissionTextAnnotationData(_component.MissionTextAnnotationContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.GameLogicMod:
                    {
                        // The name is stored as "MissionGameLogicMod" although the enum value is
                        // GameLogicMod. The content field read is MissionGameLogicModContent.
                        ComponentType = "MissionGameLogicMod";
                        NodeData = new Data.MissionGameLogicModData(_component.MissionGameLogicModContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.EffectContainer:
                    {
                        // The enum value EffectContainer maps to the name "ObjectiveEffectSpawner"
                        // and reads ObjectiveEffectSpawnerContent. Here the name and the field
                        // follow the data class rather than the enum.
                        ComponentType = "ObjectiveEffectSpawner";
                        NodeData = new Data.ObjectiveEffectSpawnerData(_component.ObjectiveEffectSpawnerContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.AreaMoving:
                    {
                        // AreaMoving becomes "MissionAreaMoving", which matches its content field
                        // and data class names.
                        ComponentType = "MissionAreaMoving";
                        NodeData = new MissionAreaMovingData(_component.MissionAreaMovingContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionArea:
                    {
                        // MissionArea reads MissionAreaContent, a field separate from the
                        // MissionAreaNodeContent that the AreaNode case reads.
                        ComponentType = "MissionArea";
                        NodeData = new MissionAreaData(_component.MissionAreaContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionNpcFormation:
                    {
                        ComponentType = "MissionNpcFormation";
                        NodeData = new MissionNpcFormationData(_component.MissionNpcFormationContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionNpcSpawn:
                    {
                        ComponentType = "MissionNpcSpawn";
                        NodeData = new MissionNpcSpawnData(_component.MissionNpcSpawnContent);
                        break;
                    }
                // MissionSpawnObject, MissionSpawnPoint and MissionSpawnStaticObject are three
                // separate kinds with their own content fields and data classes. A message typed
                // as one is read only through its own field.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnObject:
                    {
                        ComponentType = "MissionSpawnObject";
                        NodeData = new MissionSpawnObjectData(_component.MissionSpawnObjectContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnPoint:
                    {
                        ComponentType = "MissionSpawnPoint";
                        NodeData = new MissionSpawnPointData(_component.MissionSpawnPointContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnStaticObject:
                    {
                        ComponentType = "MissionSpawnStaticObject";
                        NodeData = new MissionSpawnStaticObjectData(_component.MissionSpawnStaticObjectContent);
                        break;
                    }
                // TemplateSpawnPoint and TemplateTarget keep their enum names as strings. A name
                // that equals its enum value needs nothing special beyond a matching case in
                // SerializeProto.
                case AcierProtocol.SerializedNodeComponent.NodeType.TemplateSpawnPoint:
                    {
                        ComponentType = "TemplateSpawnPoint";
                        NodeData = new TemplateSpawnPointData(_component.TemplateSpawnPointContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.TemplateTarget:
                    {
                        ComponentType = "TemplateTarget";
                        NodeData = new TemplateTargetData(_component.TemplateTargetContent);
                        break;
                    }
                // From here on, the Objective cases mostly keep their enum name as the string. The
                // exceptions are the enum values that start with MissionObjective.
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveBecomeAnonymous:
                    {
                        ComponentType = "ObjectiveBecomeAnonymous";
                        NodeData = new ObjectiveBecomeAnonymousData(_component.ObjectiveBecomeAnonymousContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveDeliver:
                    {
                        ComponentType = "ObjectiveDeliver";
                        NodeData = new ObjectiveDeliverData(_component.ObjectiveDeliverContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveDeliverNotoriety:
                    {
                        ComponentType = "ObjectiveDeliverNotoriety";
                        NodeData = new ObjectiveDeliverNotorietyData(_component.ObjectiveDeliverNotorietyContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveEscape:
                    {
                        ComponentType = "ObjectiveEscape";
                        NodeData = new ObjectiveEscapeData(_component.ObjectiveEscapeContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveEscort:
                    {
                        ComponentType = "ObjectiveEscort";
                        NodeData = new ObjectiveEscortData(_component.ObjectiveEscortContent);
                        break;
                    }
                // The enum value MissionObjectiveGetInRangeMobile is stored as
                // "ObjectiveGetInRangeMobile". Its static counterpart below keeps
                // ObjectiveGetInRangeStatic unchanged, and SerializeProto reverses both.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveGetInRangeMobile:
                    {
                        ComponentType = "ObjectiveGetInRangeMobile";
                        NodeData = new ObjectiveGetInRangeMobileData(_component.ObjectiveGetInRangeMobileContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveGetInRangeStatic:
                    {
                        ComponentType = "ObjectiveGetInRangeStatic";
                        NodeData = new ObjectiveGetInRangeStaticData(_component.ObjectiveGetInRangeStaticContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveHotspot:
                    {
                        ComponentType = "ObjectiveHotspot";
                        NodeData = new ObjectiveHotspotData(_component.ObjectiveHotspotContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveIdentify:
                    {
                        ComponentType = "ObjectiveIdentify";
                        NodeData = new ObjectiveIdentifyData(_component.ObjectiveIdentifyContent);
                        break;
                    }
                // This case and the Objective cases around it pass their content straight to the
                // data class of the same name. How the content's fields are interpreted is left to
                // that data class's constructor.
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveInteraction:
                    {
                        ComponentType = "ObjectiveInteraction";
                        NodeData = new ObjectiveInteractionData(_component.ObjectiveInteractionContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveKill:
                    {
                        ComponentType = "ObjectiveKill";
                        NodeData = new ObjectiveKillData(_component.ObjectiveKillContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveKillEnemyType:
                    {
                        ComponentType = "ObjectiveKillEnemyType";
                        NodeData = new ObjectiveKillEnemyTypeData(_component.ObjectiveKillEnemyTypeContent);
                        break;
                    }
                // ObjectiveLimit and ObjectiveSkillLimit map to separate names, content fields and
                // data classes. The message's Type alone decides which one is built.
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveLimit:
                    {
                        ComponentType = "ObjectiveLimit";
                        NodeData = new ObjectiveLimitData(_component.ObjectiveLimitContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSkillLimit:
                    {
                        ComponentType = "ObjectiveSkillLimit";
                        NodeData = new ObjectiveSkillLimitData(_component.ObjectiveSkillLimitContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveNotoriety:
                    {
                        ComponentType = "ObjectiveNotoriety";
                        NodeData = new ObjectiveNotorietyData(_component.ObjectiveNotorietyContent);
                        break;
                    }
                // MissionObjectiveParkour drops its Mission prefix and becomes "ObjectiveParkour",
                // matching ObjectiveParkourContent.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveParkour:
                    {
                        ComponentType = "ObjectiveParkour";
                        NodeData = new ObjectiveParkourData(_component.ObjectiveParkourContent);
                        break;
                    }
                // Both StayInRange enum values carry the MissionObjective prefix, unlike
                // ObjectiveGetInRangeStatic, and both are stored without the Mission part.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveStayInRangeMobile:
                    {
                        ComponentType = "ObjectiveStayInRangeMobile";
                        NodeData = new ObjectiveStayInRangeMobileData(_component.ObjectiveStayInRangeMobileContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveStayInRangeStatic:
                    {
                        ComponentType = "ObjectiveStayInRangeStatic";
                        NodeData = new ObjectiveStayInRangeStaticData(_component.ObjectiveStayInRangeStaticContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveStayAlive:
                    {
                        ComponentType = "ObjectiveStayAlive";
                        NodeData = new ObjectiveStayAliveData(_component.ObjectiveStayAliveContent);
                        break;
                    }
                // ObjectiveTimeLimit and ObjectiveTimer below are distinct kinds with distinct
                // content fields and data classes.
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveTimeLimit:
                    {
                        ComponentType = "ObjectiveTimeLimit";
                        NodeData = new ObjectiveTimeLimitData(_component.ObjectiveTimeLimitContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveUi:
                    {
                        ComponentType = "ObjectiveUi";
                        NodeData = new ObjectiveUiData(_component.ObjectiveUiContent);
                        break;
                    }
                // MissionTarget sits among the Objective cases but keeps its Mission name and
                // reads MissionTargetContent.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionTarget:
                    {
                        ComponentType = "MissionTarget";
                        NodeData = new MissionTargetData(_component.MissionTargetContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveTimer:
                    {
                        ComponentType = "ObjectiveTimer";
                        NodeData = new ObjectiveTimerData(_component.ObjectiveTimerContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveVoid:
                    {
                        ComponentType = "ObjectiveVoid";
                        NodeData = new ObjectiveVoidData(_component.ObjectiveVoidContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSpawn:
                    {
                        ComponentType = "ObjectiveSpawn";
                        NodeData = new ObjectiveSpawnData(_component.ObjectiveSpawnContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveLoot:
                    {
                        ComponentType = "ObjectiveLoot";
                        NodeData = new ObjectiveLootData(_component.ObjectiveLootContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSelectTarget:
                    {
                        ComponentType = "ObjectiveSelectTarget";
                        NodeData = new ObjectiveSelectTargetData(_component.ObjectiveSelectTargetContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveCanTriggerSkill:
                    {
                        ComponentType = "ObjectiveCanTriggerSkill";
                        NodeData = new ObjectiveCanTriggerSkillData(_component.ObjectiveCanTriggerSkillContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveFreeCaptives:
                    {
                        // MissionObjectiveFreeCaptives is stored as "ObjectiveFreeCaptives",
                        // following the same prefix rule as Parkour and the StayInRange kinds.
                        ComponentType = "ObjectiveFreeCaptives";
                        NodeData = new Data.ObjectiveFreeCaptivesData(_component.ObjectiveFreeCaptivesContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveTriggerAreaManager:
                    {
                        // The stored name ends in Manager, but the content field read is
                        // ObjectiveTriggerAreaContent. SerializeProto writes that same field back
                        // for "ObjectiveTriggerAreaManager".
                        ComponentType = "ObjectiveTriggerAreaManager";
                        NodeData = new Data.ObjectiveTriggerAreaManagerData(_component.ObjectiveTriggerAreaContent);
                        break;
                    }
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionDesignTime:
                    {
                        ComponentType = "MissionDesignTime";
                        NodeData = new Data.MissionDesignTimeData(_component.MissionDesignTimeContent);
                        break;
                    }
                // MissionDesignTime and MissionPreventMovement are the last mapped kinds. A new
                // kind belongs before the default case here, and also as a matching case in
                // SerializeProto.
                case AcierProtocol.SerializedNodeComponent.NodeType.MissionPreventMovement:
                    {
                        ComponentType = "MissionPreventMovement";
                        NodeData = new Data.MissionPreventMovementData(_component.MissionPreventMovementContent);
                        break;
                    }
                // Any NodeType value not listed above makes the constructor throw
                // ArgumentException, so a message of an unknown kind produces no component. The
                // message text names the enum value through its ToString.
                default:
                    throw new ArgumentException("No implementation found for " + _component.Type);
            }
        }

        /// <summary>
        /// Set only by the constructors: either the given data object, or a new data object built
        /// from the message content.
        /// </summary>
        public MissionBaseData NodeData { get; private set; }

        public Type DataType { get; private set; }

        /// <summary>
        /// Chosen by the protocol constructor from the enum, or passed in by the caller.
        /// SerializeProto uses this string alone, not DataType, to choose the enum value and
        /// content field.
        /// </summary>
        public string ComponentType { get; private set; }

        /// <summary>
        /// The SerializedNode that owns this component, set by both constructors. ToString includes
        /// it, but SerializeProto does not write it.
        /// </summary>
        public SerializedNode Node { get; private set; }

        #region serializers

        public override string ToString()
        {
            // Formats the owner node through its own ToString and the data class through
            // Type.ToString. For example, a root component built in memory gives "Component:
            // Node(<node text>), Assets.Scripts.Network.Missions.Mission.Data.MissionRootData".
            return string.Format("Component: Node({0}), {1}", Node, DataType);
        }

        /// <summary>
        /// Builds a new protocol message from ComponentType and NodeData. For any recognised
        /// ComponentType, NodeData must be non-null, because its SerializeProto is called. Its
        /// result must also be the content class for that case, or the explicit cast throws.
        /// </summary>
        public AcierProtocol.SerializedNodeComponent SerializeProto()
        {
            // Only Type and the one content field for the matched case are set. Every other
            // content field stays at its default.
            AcierProtocol.SerializedNodeComponent res = new AcierProtocol.SerializedNodeComponent();
            // A C# string switch uses ordinal, case-sensitive equality, so "missionroot" matches
            // no case. A null ComponentType also matches no case and falls through without
            // throwing.
            switch (ComponentType)
            {
                case "AreaNode":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.AreaNode;
                        // The explicit cast ties the string to the data class. A component built
                        // in memory with "AreaNode" fails here if its data's SerializeProto
                        // returns anything other than a MissionAreaNodeContent.
                        res.MissionAreaNodeContent = (AcierProtocol.MissionAreaNodeContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionAchievementEntry":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionAchievementEntry;
                        res.MissionAchievementEntryContent = (AcierProtocol.MissionAchievementEntryContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionCodexEntry":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionCodexEntry;
                        res.MissionCodexEntryContent = (AcierProtocol.MissionCodexEntryContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionHotspots":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionHotspots;
                        res.MissionHotspotsContent = (AcierProtocol.MissionHotspotsContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionPlayerSpawn":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionPlayerSpawn;
                        res.MissionPlayerSpawnContent = (AcierProtocol.MissionPlayerSpawnContent) NodeData.SerializeProto();
                        break;
                    }
                // This case writes a mission root back out. The MissionRootContent it stores is
                // what the protocol constructor later reads into MissionRootData.
                case "MissionRoot":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionRoot;
                        res.MissionRootContent = (AcierProtocol.MissionRootContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionSectors":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionSectors;
                        res.MissionSectorsContent = (AcierProtocol.MissionSectorsContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionWaypoint":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionWaypoint;
                        res.MissionWaypointContent = (AcierProtocol.MissionWaypointContent) NodeData.SerializeProto();
                        break;
                    }
                // Reverse of the constructor's TextAnnotation case: the name carries a Mission
                // prefix, but the enum value does not.
                case "MissionTextAnnotation":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.TextAnnotation;
                        res.MissionTextAnnotationContent = (AcierProtocol.MissionTextAnnotationContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionGameLogicMod":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.GameLogicMod;
                        res.MissionGameLogicModContent = (AcierProtocol.MissionGameLogicModContent) NodeData.SerializeProto();
                        break;
                    }
                // "ObjectiveEffectSpawner" goes back to the EffectContainer enum value, mirroring
                // the constructor.
                case "ObjectiveEffectSpawner":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.EffectContainer;
                        res.ObjectiveEffectSpawnerContent = (AcierProtocol.ObjectiveEffectSpawnerContent) NodeData.SerializeProto();
                        break;
                    }
                // "MissionAreaMoving" maps to AreaMoving, and "MissionGameLogicMod" above maps to
                // GameLogicMod; these are the other two renamed kinds.
                case "MissionAreaMoving":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.AreaMoving;
                        res.MissionAreaMovingContent = (AcierProtocol.MissionAreaMovingContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionArea":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionArea;
                        res.MissionAreaContent = (AcierProtocol.MissionAreaContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionNpcFormation":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionNpcFormation;
                        res.MissionNpcFormationContent = (AcierProtocol.MissionNpcFormationContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionNpcSpawn":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionNpcSpawn;
                        res.MissionNpcSpawnContent = (AcierProtocol.MissionNpcSpawnContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionSpawnObject":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnObject;
                        res.MissionSpawnObjectContent = (AcierProtocol.MissionSpawnObjectContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionSpawnPoint":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnPoint;
                        res.MissionSpawnPointContent = (AcierProtocol.MissionSpawnPointContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionSpawnStaticObject":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionSpawnStaticObject;
                        res.MissionSpawnStaticObjectContent = (AcierProtocol.MissionSpawnStaticObjectContent) NodeData.SerializeProto();
                        break;
                    }
                case "TemplateSpawnPoint":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.TemplateSpawnPoint;
                        res.TemplateSpawnPointContent = (AcierProtocol.TemplateSpawnPointContent) NodeData.SerializeProto();
                        break;
                    }
                case "TemplateTarget":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.TemplateTarget;
                        res.TemplateTargetContent = (AcierProtocol.TemplateTargetContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveBecomeAnonymous":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveBecomeAnonymous;
                        res.ObjectiveBecomeAnonymousContent = (AcierProtocol.ObjectiveBecomeAnonymousContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveDeliver":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveDeliver;
                        res.ObjectiveDeliverContent = (AcierProtocol.ObjectiveDeliverContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveDeliverNotoriety":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveDeliverNotoriety;
                        res.ObjectiveDeliverNotorietyContent = (AcierProtocol.ObjectiveDeliverNotorietyContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveEscape":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveEscape;
                        res.ObjectiveEscapeContent = (AcierProtocol.ObjectiveEscapeContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveEscort":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveEscort;
                        res.ObjectiveEscortContent = (AcierProtocol.ObjectiveEscortContent) NodeData.SerializeProto();
                        break;
                    }
                // Names without the Mission prefix map back to enum values that have it. This
                // applies here and for Parkour, both StayInRange kinds, FreeCaptives and
                // TriggerAreaManager.
                case "ObjectiveGetInRangeMobile":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveGetInRangeMobile;
                        res.ObjectiveGetInRangeMobileContent = (AcierProtocol.ObjectiveGetInRangeMobileContent) NodeData.SerializeProto();
                        break;
                    }
                // The static variant's enum value has no MissionObjective prefix, so the name and
                // the enum value match directly.
                case "ObjectiveGetInRangeStatic":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveGetInRangeStatic;
                        res.ObjectiveGetInRangeStaticContent = (AcierProtocol.ObjectiveGetInRangeStaticContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveHotspot":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveHotspot;
                        res.ObjectiveHotspotContent = (AcierProtocol.ObjectiveHotspotContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveIdentify":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveIdentify;
                        res.ObjectiveIdentifyContent = (AcierProtocol.ObjectiveIdentifyContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveInteraction":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveInteraction;
                        res.ObjectiveInteractionContent = (AcierProtocol.ObjectiveInteractionContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveKill":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveKill;
                        res.ObjectiveKillContent = (AcierProtocol.ObjectiveKillContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveKillEnemyType":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveKillEnemyType;
                        res.ObjectiveKillEnemyTypeContent = (AcierProtocol.ObjectiveKillEnemyTypeContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveLimit":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveLimit;
                        res.ObjectiveLimitContent = (AcierProtocol.ObjectiveLimitContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveSkillLimit":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSkillLimit;
                        res.ObjectiveSkillLimitContent = (AcierProtocol.ObjectiveSkillLimitContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveNotoriety":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveNotoriety;
                        res.ObjectiveNotorietyContent = (AcierProtocol.ObjectiveNotorietyContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveParkour":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveParkour;
                        res.ObjectiveParkourContent = (AcierProtocol.ObjectiveParkourContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveStayInRangeMobile":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveStayInRangeMobile;
                        res.ObjectiveStayInRangeMobileContent = (AcierProtocol.ObjectiveStayInRangeMobileContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveStayInRangeStatic":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveStayInRangeStatic;
                        res.ObjectiveStayInRangeStaticContent = (AcierProtocol.ObjectiveStayInRangeStaticContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveStayAlive":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveStayAlive;
                        res.ObjectiveStayAliveContent = (AcierProtocol.ObjectiveStayAliveContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveTimeLimit":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveTimeLimit;
                        res.ObjectiveTimeLimitContent = (AcierProtocol.ObjectiveTimeLimitContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveUi":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveUi;
                        res.ObjectiveUiContent = (AcierProtocol.ObjectiveUiContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionTarget":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionTarget;
                        res.MissionTargetContent = (AcierProtocol.MissionTargetContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveTimer":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveTimer;
                        res.ObjectiveTimerContent = (AcierProtocol.ObjectiveTimerContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveVoid":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveVoid;
                        res.ObjectiveVoidContent = (AcierProtocol.ObjectiveVoidContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveSpawn":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSpawn;
                        res.ObjectiveSpawnContent = (AcierProtocol.ObjectiveSpawnContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveLoot":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveLoot;
                        res.ObjectiveLootContent = (AcierProtocol.ObjectiveLootContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveSelectTarget":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveSelectTarget;
                        res.ObjectiveSelectTargetContent = (AcierProtocol.ObjectiveSelectTargetContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveCanTriggerSkill":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.ObjectiveCanTriggerSkill;
                        res.ObjectiveCanTriggerSkillContent = (AcierProtocol.ObjectiveCanTriggerSkillContent) NodeData.SerializeProto();
                        break;
                    }
                case "ObjectiveFreeCaptives":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveFreeCaptives;
                        res.ObjectiveFreeCaptivesContent = (AcierProtocol.ObjectiveFreeCaptivesContent) NodeData.SerializeProto();
                        break;
                    }
                // Writes ObjectiveTriggerAreaContent, the same field the constructor reads for
                // this kind, so the data survives a round trip.
                case "ObjectiveTriggerAreaManager":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionObjectiveTriggerAreaManager;
                        res.ObjectiveTriggerAreaContent = (AcierProtocol.ObjectiveTriggerAreaContent) NodeData.SerializeProto();
                        break;
                    }
                // This is the last mapped name. A kind added to the constructor needs its case
                // here too; otherwise its components serialise with no Type or content.
                case "MissionDesignTime":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionDesignTime;
                        res.MissionDesignTimeContent = (AcierProtocol.MissionDesignTimeContent) NodeData.SerializeProto();
                        break;
                    }
                case "MissionPreventMovement":
                    {
                        res.Type = AcierProtocol.SerializedNodeComponent.NodeType.MissionPreventMovement;
                        res.MissionPreventMovementContent = (AcierProtocol.MissionPreventMovementContent) NodeData.SerializeProto();
                        break;
                    }
            }
            // A ComponentType that matches no case, such as a misspelt name, arrives here with res
            // as constructed. Type is at its default, no content field is set, and NodeData is
            // never serialised.
            return res;
        }
        #endregion
    }
}
