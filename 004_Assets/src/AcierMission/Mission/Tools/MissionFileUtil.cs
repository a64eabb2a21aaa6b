/*
 * Reads a binary mission file and sorts the positions of its nodes into three lists, chosen by the
 * data type of each component. GetMapPositions walks every component under the wrapped root
 * recursively. For object, spawn and waypoint data it records the owning node's position, and it
 * ignores components of any other type.
 */
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Math;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using UnityEngine;

namespace AcierMission.Mission.Tools
{
    public class MissionFileUtil
    {
        public class MapPositions
        {
            public List<Point3D> SpawnpointPositions = new List<Point3D>();
            public List<Point3D> ObjectPositions = new List<Point3D>();
            public List<Point3D> WaypointPositions = new List<Point3D>();
        }

        public static MapPositions GetMapPositions(string _filePath)
        {
            SerializedNode root = MissionSerializer.ReadBinaryFileWrapped(_filePath);
            List<SerializedNodeComponent> componentsRecursive = root.ComponentsRecursive();

            MapPositions result = new MapPositions();

            foreach (SerializedNodeComponent component in componentsRecursive)
            {
                // Matching uses the exact type, so a subclass of these data types is not counted.
                // A node carrying two matching components adds its position twice.
                if (component.DataType == typeof (TemplateTargetData) ||
                    component.DataType == typeof (MissionSpawnObjectData))
                {
                    result.ObjectPositions.Add(component.Node.Position);
                }
                else if (component.DataType == typeof (TemplateSpawnPointData) ||
                         component.DataType == typeof (MissionNpcSpawnData))
                {
                    result.SpawnpointPositions.Add(component.Node.Position);
                }
                else if (component.DataType == typeof (MissionWaypointData))
                {
                    result.WaypointPositions.Add(component.Node.Position);
                }
            }
            return result;
        }
    }
}
