/*
 * Base for mission nodes that define a spatial area whose containment test each subclass supplies.
 * The area registers with the mission manager's area manager after the base pre-activation has
 * run, and unregisters before the base deactivation runs. The area manager therefore knows about
 * it only between those two points.
 */
using SolraDor;
using SharedBaseLib.Core;
using UnityEngine;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;

namespace Assets.Scripts.Mission.Utilities
{
    public abstract class MissionAreaBase<TData> : MissionBase<TData>, IMissionAreaBase
        where TData:MissionAreaBaseData, new()
    {
        protected MissionAreaBase()
        {
        }
    
        public MissionAreaBaseData AreaData
        {
            get { return Data; }
        }
    
        public abstract bool IsInside(Vector3 _checkPosition);
    
    
        public virtual void OnDrawGizmosSelected()
        {
        }
    
        public override void OnPreActivate()
        {
            base.OnPreActivate();

            MissionManager.Instance.AreaManager.Register(this);
        }
    
        public override void OnDeactivate()
        {
            MissionManager.Instance.AreaManager.Unregister(this);
            base.OnDeactivate();
        }
    }
}
