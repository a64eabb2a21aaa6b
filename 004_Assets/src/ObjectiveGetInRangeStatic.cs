/*
 * Range objective whose target is a MissionTarget. OnPostRead resolves a static object definition
 * from the data's type guid, and OnReadCompleted looks up the target by ID; both must have run
 * before OnActivate. On activation, if a target exists, MissionFactory builds the static object
 * from that definition at the target's transform and activates it. On deactivation the object is
 * switched off again. Position and range both come from the target, or are zero when there is
 * none.
 */
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.StaticObjectData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Engine;
using AcierProtocol;

public sealed class ObjectiveGetInRangeStatic : ObjectiveGetInRange<ObjectiveGetInRangeStaticData>
{
    [Assets.Scripts.Mission.Mission.StaticObjectTypeGuid]
    public int Type;

    public MissionTarget Target;

    HighlightBehaviour m_portalAsset;

    IStaticObjectDefinition m_entityDefinition;

    ObjectiveGetInRangeStatic() { }

    #region Variables

    /// <summary>
    /// With no target the position is the origin and the range is 0.
    /// </summary>
    protected override Vector3 TargetPosition { get { return (Target != null)?Target.transform.position:Vector3.zero; } }
    protected override float TargetRange { get { return (Target!=null)?Target.Data.Range:0; } }

    #endregion

    #region Methods

    public override void OnActivate()
    {
        base.OnActivate();

        if (Target != null)
        {
            SpawnTarget();
        }
    }

    public override void OnDeactivate()
    {
        UnspawnTaget();
        base.OnDeactivate();
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);

        // An unknown guid leaves m_entityDefinition and Type unchanged.
        var type = MissionFactory.StaticObjectFromGuid(Data.TypeGuid);
        if (type != null)
        {
            m_entityDefinition = Singleton<StaticObjectData>.Instance.GetDefinition(type);
            // The serialized Type is overwritten with the resolved object's game ID guid.
            Type = type.GameID.Guid;
        }
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();

        Target = GetMissionObject(Data.TargetID) as MissionTarget;
    }

    void SpawnTarget()
    {
        // The returned HighlightBehaviour is kept so that deactivation can switch off the same
        // instance.
        m_portalAsset = MissionFactory.InstantiateStaticObject(m_entityDefinition, Target.transform);

        if (m_portalAsset != null)
        {
            m_portalAsset.Activate(true);
        }
    }

    void UnspawnTaget()
    {
        // This only deactivates the object; the reference stays set until the next spawn
        // overwrites it.
        if (m_portalAsset != null)
        {
            m_portalAsset.Activate(false);
        }
    }
    #endregion
}
