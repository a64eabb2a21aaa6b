/*
 * An in-memory tree of named scene nodes, each with a position, Euler angles, child nodes and
 * components, mirrored from and back to the protocol SerializedNode. Loading converts the whole
 * protocol tree recursively, and each component is given its owning node. Saving first checks the
 * tree (a MissionRoot component on this node and no repeated data IDs among all descendant
 * components) and then writes the tree recursively without checking again. Two static helpers
 * measure horizontal distances on the X/Z plane, with an optional vertical filter.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Math;
using Assets.Scripts.Network.Missions.Mission.Data;

namespace Assets.Scripts.Network.Missions.Mission.Serialization
{
    public class SerializedNode
    {
        public float             EulerAnglesX;
        public float             EulerAnglesY;
        public float             EulerAnglesZ;
        public string            Name;
        public float             PositionX;
        public float             PositionY;
        public float             PositionZ;
        /// <summary>
        /// The lists are readonly, so their references are fixed after construction, but their
        /// contents can still change.
        /// </summary>
        public readonly List<SerializedNode>          Children = new List<SerializedNode>();
        public readonly List<SerializedNodeComponent> Components = new List<SerializedNodeComponent>();

        public SerializedNode(float _positionX, float _positionY, float _positionZ,
                              float _eulerAngleX, float _eulerAngleY, float _eulerAngleZ,
                              string _name)
        {
            EulerAnglesX = _eulerAngleX;
            EulerAnglesY = _eulerAngleY;
            EulerAnglesZ = _eulerAngleZ;
            PositionX    = _positionX;
            PositionY    = _positionY;
            PositionZ    = _positionZ;
            Name         = _name;
        }

        /// <summary>
        /// Children are converted depth-first before this node's own fields are set, and each
        /// component receives this node as its owner.
        /// </summary>
        public SerializedNode(AcierProtocol.SerializedNode _serializedNode)
        {
            Children = new List<SerializedNode>();
            foreach (var child in _serializedNode.Children)
            {
                Children.Add(new SerializedNode(child));
            }

            Components = new List<SerializedNodeComponent>();
            foreach (var component in _serializedNode.Components)
            {
                Components.Add(new SerializedNodeComponent(this, component));
            }

            EulerAnglesX = _serializedNode.EulerAnglesX;
            EulerAnglesY = _serializedNode.EulerAnglesY;
            EulerAnglesZ = _serializedNode.EulerAnglesZ;
            PositionX    = _serializedNode.PositionX;
            PositionY    = _serializedNode.PositionY;
            PositionZ    = _serializedNode.PositionZ;
            Name         = _serializedNode.Name;
        }

        public Point3D Position
        {
            // A new Point3D is built on each access, so changing it does not move the node.
            get { return new Point3D(PositionX, PositionY, PositionZ); }
        }

        /// <summary>
        /// Points are {x, y, z} arrays, and only X and Z count toward the result. For example,
        /// (0,0,0) and (3,0.2,4) give 5, while with the filter on, a height gap above 0.5 gives
        /// infinity.
        /// </summary>
        public static double Distance(float[] _point, float[] _pointB, bool _useHeightFilter)
        {
            //Filter out points that are vertically distant (3D-> 2D)
            if (_useHeightFilter && System.Math.Abs(_point[1] - _pointB[1]) > 0.5)
            {
                return double.PositiveInfinity;
            }

            // Index 1 is Y, which is used only by the filter, so the result is a 2D distance.
            double a = _point[0] - _pointB[0];
            double b = _point[2] - _pointB[2];
            return System.Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Returns the X/Z distance from the point to the infinite line through the two segment
        /// ends, with no clamping to the ends. For example, segment (0,0,0)-(4,0,0) and point
        /// (2,0,3) give cross 12, length 4, distance 3.
        /// </summary>
        public static double Distance(float[] _point, float[] _segmentStart, float[] _segmentEnd, bool _useHeightFilter)
        {
            //Filter out points in 3D space that are vertically distant (from the segment)
            double yMin = System.Math.Min(_segmentStart[1], _segmentEnd[1]) - 0.5;
            double yMax = System.Math.Max(_segmentStart[1], _segmentEnd[1]) + 0.5;

            if (_useHeightFilter
                && (_point[1] < yMin || _point[1] > yMax))
            {
                return double.PositiveInfinity;
            }

            double dX       = _segmentEnd[0] - _segmentStart[0];
            double dZ       = _segmentEnd[2] - _segmentStart[2];
            double cross    = System.Math.Abs(dX * (_segmentStart[2] - _point[2]) - (_segmentStart[0] - _point[0]) * dZ);
            double segLen   = System.Math.Sqrt(dX * dX + dZ * dZ);
            // When both ends share the same X and Z, the length is 0 and so is cross, so the
            // result is NaN.
            double distance2 = cross / segLen;
            return distance2;
        }

        /// <summary>
        /// Collects components in pre-order: this node's components first, then each child's
        /// subtree in list order.
        /// </summary>
        public List<SerializedNodeComponent> ComponentsRecursive()
        {
            var result = new List<SerializedNodeComponent>(Components);
            for (int i = 0; i < Children.Count; i++)
            {
                result.AddRange(Children[i].ComponentsRecursive());
            }

            return result;
        }

        /// <summary>
        /// Searches only this node's own components, not its children, and returns the first one
        /// whose ComponentType matches, or null.
        /// </summary>
        public SerializedNodeComponent GetComponent(string _componentType)
        {
            foreach (var component in Components)
            {
                if (component.ComponentType == _componentType)
                    return component;
            }

            return null;
        }

        /// <summary>
        /// The checks run only at this entry point. If this node has no MissionRoot component the
        /// result is null, and a duplicate ID throws.
        /// </summary>
        public AcierProtocol.SerializedNode SerializeProto()
        {
            if (!AssertIDs())
            {
                return null;
            }
            return SerializeProtoInternal();
        }

        private AcierProtocol.SerializedNode SerializeProtoInternal()
        {
            var serializedNode = new AcierProtocol.SerializedNode();
            serializedNode.Name = Name;
            serializedNode.PositionX = PositionX;
            serializedNode.PositionY = PositionY;
            serializedNode.PositionZ = PositionZ;
            serializedNode.EulerAnglesX = EulerAnglesX;
            serializedNode.EulerAnglesY = EulerAnglesY;
            serializedNode.EulerAnglesZ = EulerAnglesZ;

            foreach (var component in Components)
            {
                // Null entries in Components are skipped, so they do not appear in the output.
                if (component == null)
                    continue;

                var serializedComponent = component.SerializeProto();
                // Add's result is assigned back, which keeps components in list order, and
                // children are handled the same way below.
                serializedNode.Components = serializedNode.Components.Add(serializedComponent);
            }

            foreach (var child in Children)
            {
                var serializedChild = child.SerializeProtoInternal();
                serializedNode.Children = serializedNode.Children.Add(serializedChild);
            }

            return serializedNode;
        }

        public override string ToString()
        {
            // Shows the name, the child and component counts, and the first component's DataType,
            // or "-" when there are no components.
            return string.Format("{0} (Children: {1}, Comp: {2}, {3})",
                                 Name, Children.Count, Components.Count,
                                 Components.Count > 0 ? Components[0].DataType.ToString() : "-");
        }

        private bool AssertIDs()
        {
            // Only this node is searched, so the MissionRoot component has to sit on the node
            // being saved and not on a descendant.
            var missionRootComponent = GetComponent("MissionRoot");

            if (missionRootComponent == null)
            {
                return false;
            }
            
            // IDs are collected across the whole subtree, so two components anywhere under this
            // node may not share one. Components with null NodeData are ignored.
            var usedIDs = new HashSet<long>();
            var components = ComponentsRecursive();
            foreach (var serializedNodeComponent in components)
            {
                var missionData = serializedNodeComponent.NodeData;

                if (missionData != null)
                {
                    if (usedIDs.Contains(missionData.ID))
                        throw new System.Exception(string.Format("MISSION EXPORT ERROR: {0} has duplicate id: {1}", serializedNodeComponent.Node.Name, missionData));

                    usedIDs.Add(missionData.ID);
                }
            }

            return true;
        }
    }
}
