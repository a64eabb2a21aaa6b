/*
 * Base component for mission objects. It declares the lifecycle hooks that derived behaviours
 * implement, and gives all of them one static ID mapper for registration and lookup by id. The
 * mapper is created lazily and Reset drops it, so objects registered before a Reset can no longer
 * be found there and the next call starts a fresh mapper. MapIcon reads and writes straight
 * through to MissionData.
 */
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

public abstract class MissionMonoBehaviour : MonoBehaviour, IMissionBase
{
    #region Helper Methods

    /// <summary>
    /// Shared by every mission behaviour; it is null until GetMapper first runs and again after
    /// Reset.
    /// </summary>
    private static Mission.MissionIDMapper s_missionIdMapper = null;
    #endregion Helper Methods

    #region Interface: IMissionObject
    /// <summary>
    /// Forwards to MissionData, so it needs that data to exist; derived classes may override it.
    /// </summary>
    public virtual AcierProtocol.EMapIconType MapIcon 
    {
        get { return MissionData.MapIcon; }
        set { MissionData.MapIcon = value; }
    }
    public abstract bool IsActive { get; protected set; }
    public bool IsDynamic { get; set; }
    public abstract MissionBaseData MissionData { get; protected set; }
    public abstract bool OnDeserialized();
    public abstract void OnPreActivate();
    public abstract void OnActivate();
    public abstract void OnDeactivate();

    public IMissionBase GetMissionObject(long _id)
    {
        Mission.MissionIDMapper idMapper = GetMapper();
        return idMapper.GetMissionObject(_id);
    }

    protected void Register(IMissionBase _missionObject)
    {
        Mission.MissionIDMapper idMapper = GetMapper();
        idMapper.Register(_missionObject);
    }
    #endregion Interface: IMissionObject

    #region Helpers
    protected static Mission.MissionIDMapper GetMapper()
    {
        if (s_missionIdMapper == null)
        {
            s_missionIdMapper = new Mission.MissionIDMapper();
        }
        return s_missionIdMapper;
    }

    public static void Reset()
    {
        s_missionIdMapper = null;
    }

    public virtual void OnPostRead(MissionBaseData _nodeData)
    {
    }

    public virtual void OnReadCompleted()
    {
    }
    #endregion Helpers

    #region Private Members
    protected int MissionLayerIndex = -1;
    #endregion Private Members
}
