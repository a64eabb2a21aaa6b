/*
 * Generic base for mission behaviours that own one data object of type TData. The data is created
 * on first access if none was serialized, and replaced wholesale when a read completes, after
 * which the object registers itself with the shared ID mapper. Activation only toggles IsActive.
 * Because of ExecuteInEditMode, OnEnable calls Init in the editor as well as in play.
 */
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

[ExecuteInEditMode]
public abstract class MissionBase<TData> : MissionMonoBehaviour
    where TData : MissionBaseData, new()
{
    public TData Data
    {
        get
        {
            if (m_missionData == null)
            {
                m_missionData = new TData();
            }

            return m_missionData;
        }
        // Both assignments land in the same field, because the MissionData setter casts back to
        // TData.
        protected set
        {
            m_missionData = value;

            MissionData = value;
        }
    }

    public override bool IsActive 
    { 
        get; 
        protected set; 
    }

    public override MissionBaseData MissionData
    {
        get { return Data; }
        protected set { m_missionData = (TData)value; }
    }

    public void OnEnable()
    {
        Init();
    }

    public override bool OnDeserialized()
    {
        return true;
    }

    public override void OnPreActivate()
    {
    }

    public override void OnActivate()
    {
        IsActive = true;
    }

    public override void OnDeactivate()
    {
        IsActive = false;
    }

    /// <summary>
    /// Data is assigned before Register, so the registered object already carries the read data. A
    /// data object of another type throws InvalidCastException here.
    /// </summary>
    public override void OnPostRead(MissionBaseData _nodeData)
    {
        Data = (TData)_nodeData;
        Register(this);
        base.OnPostRead(_nodeData);
    }

    protected virtual void Init()
    {
    }

    [SerializeField]
    private TData m_missionData = null;
}
