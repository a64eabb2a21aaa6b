/*
 * Holds the mission areas that register themselves and answers whether a position lies inside an
 * area of a given type. Register and Unregister both raise OnDirtyFlagSet, and Unregister also
 * destroys the GameObject of dynamic areas. CreatePerimeter builds a dynamic escape area whose
 * nodes lie on a circle and hands the area and its nodes to the current mission phase.
 * DestroyPerimeter removes those entries from the phase again and destroys the object.
 */
using Assets.Scripts.Mission.Mission.Interfaces;
using SharedBaseLib.Core;
using System.Collections.Generic;
using AcierProtocol;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Utilities
{
    public class AreaManager
    {
        #region Variables
        /// <summary>
        /// Holds areas of every type, despite the name; IsInArea filters by AreaData.Type.
        /// </summary>
        private readonly BBList<IMissionAreaBase> m_restrictedAreas = new BBList<IMissionAreaBase>();
        #endregion

        #region Delegates

        public delegate void DirtyFlagDelegate();

        #endregion

        #region Custom functions
        public event DirtyFlagDelegate OnDirtyFlagSet;

        /// <summary>
        /// Returns a new list without null entries, so callers can change it without touching the
        /// registry.
        /// </summary>
        public BBList<IMissionAreaBase> GetAreas()
        {
            BBList<IMissionAreaBase> areas = new BBList<IMissionAreaBase>();
            for (int i = 0; i < m_restrictedAreas.Count; i++)
            {
                IMissionAreaBase area = m_restrictedAreas[i];
                if (area != null)
                {
                    areas.Add(area);
                }
            }

            return areas;
        }

        /// <summary>
        /// True as soon as one area of _areaType contains the position. With hasToBeVisible, areas
        /// marked DoNotRenderOnMiniMap never count.
        /// </summary>
        public bool IsInArea(Vector3 _checkPosition, EMissionAreaType _areaType = EMissionAreaType.Restricted, bool hasToBeVisible = false)
        {
            for (int i = 0; i < m_restrictedAreas.Count; ++i)
            {
                IMissionAreaBase restrictedArea = m_restrictedAreas[i];

                if (hasToBeVisible && restrictedArea.AreaData.DoNotRenderOnMiniMap)
                {
                    continue;
                }

                if (restrictedArea.AreaData.Type == _areaType &&
                    restrictedArea.IsInside(_checkPosition))
                {
                    return true;
                }
            }

            return false;
        }

        public void Register(IMissionAreaBase _missionArea)
        {
            m_restrictedAreas.Add(_missionArea);
            InvokeOnAreasChanged();
        }

        /// <summary>
        /// The event fires before a dynamic area's GameObject is destroyed. Dynamic areas are cast
        /// to MonoBehaviour to reach that object.
        /// </summary>
        public void Unregister(IMissionAreaBase _missionArea)
        {
            m_restrictedAreas.Remove(_missionArea);
            InvokeOnAreasChanged();

            if (_missionArea.IsDynamic)
            {
                UnityEngine.Object.Destroy((_missionArea as MonoBehaviour).gameObject);
            }
        }

        private void InvokeOnAreasChanged()
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            DirtyFlagDelegate onDirtyFlag = OnDirtyFlagSet;
            if (onDirtyFlag != null)
            {
                onDirtyFlag();
            }
        }

        /// <summary>
        /// The area is not registered here. IsDynamic makes Unregister destroy its object later.
        /// </summary>
        public MissionArea CreateEscapeArea(Transform _parent, long _activateAtId, long _removeAtId)
        {
            GameObject areaObject = new GameObject("Escape area");
            areaObject.transform.parent = _parent;
            areaObject.transform.localPosition = Vector3.zero;
            areaObject.transform.localScale = Vector3.one;
            MissionArea area = areaObject.AddComponent<MissionArea>();
            area.Data.ActivateAtId = _activateAtId;
            area.Data.RemoveAtId = _removeAtId;
            area.Data.Type = EMissionAreaType.Escape;
            area.IsDynamic = true;

            return area;
        }

        public MissionArea CreatePerimeter(Transform _parent, Vector3 _center, double _radius, long _activateAtId, long _removeAtId)
        {
            List<IMissionBase> missionBases = new List<IMissionBase>();

            MissionArea area = CreateEscapeArea(_parent, _activateAtId, _removeAtId);
            missionBases.Add(area);

            const float dAngle = (float)(System.Math.PI / 10.0);
            for (float angle = 0f; angle < System.Math.PI * 2.0; angle += dAngle)
            {
                AreaNode node = area.CreateNode();
                // The casts truncate toward zero, so node positions snap to whole units: center x
                // 10.7 with radius 5 at angle 0 gives 15.7, which becomes 15.
                int nodeX = (int)(_center.x + _radius * System.Math.Cos(angle));
                int nodeZ = (int)(_center.z + _radius * System.Math.Sin(angle));
                node.transform.position = new Vector3(nodeX, _center.y, nodeZ);
                missionBases.Add(node);
            }

            SolraDor.Utils.Singleton<MissionManager>.Instance.Phase.AddMissionEntries(missionBases);

            return area;
        }

        /// <summary>
        /// GetComponentsInChildren also returns the perimeter's own component, so the area and all
        /// its nodes leave the phase before the object is destroyed.
        /// </summary>
        public void DestroyPerimeter(MissionArea _perimeter)
        {
            MissionMonoBehaviour[] missionBases = _perimeter.gameObject.GetComponentsInChildren<MissionMonoBehaviour>();
            SolraDor.Utils.Singleton<MissionManager>.Instance.Phase.RemoveMissionEntries(missionBases);
            UnityEngine.Object.Destroy(_perimeter.gameObject);
        }

        #endregion
    }
}
