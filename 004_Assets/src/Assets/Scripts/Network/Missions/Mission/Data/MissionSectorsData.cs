/*
 * Represents the mission's sectors as polygons in the 2D plane and converts them to and from
 * MissionSectorsContent. MissionSector owns an index and an ordered vertex list. It answers
 * point-in-polygon and line-crossing queries through MissionMathHelper and serializes itself to
 * the message's nested sector type. MissionSectorsData holds the sector list, builds one
 * MissionSector per sector in the message, and serializes them in list order beside the base
 * content.
 */
using System.Collections.Generic;

using AcierProtocol;

using Assets.Scripts.Network.Missions.Math;
using Assets.Scripts.Network.Missions.Helpers;


namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// One polygonal sector. Vertex order is kept exactly as read, since the geometry helpers
    /// receive the list as given.
    /// </summary>
    public class MissionSector
    {
        /// <summary>
        /// The field is readonly, but the list itself is mutable, so callers may add or remove
        /// vertices. The content constructor assigns a fresh list.
        /// </summary>
        public readonly List<Point2D> Vertices = new List<Point2D>();

        public MissionSector()
        {
        }

        /// <summary>
        /// Each message vertex becomes a Point2D built from PositionX and PositionY, in message
        /// order.
        /// </summary>
        public MissionSector(MissionSectorsContent.MissionSector _missionSector)
        {
            Index = _missionSector.Index;
            Vertices = new List<Point2D>();
            foreach (MissionSectorsContent.MissionSector.Vertex vertex in _missionSector.Vertices)
            {
                Vertices.Add(new Point2D(vertex.PositionX, vertex.PositionY));
            }
        }

        public int Index { get; set; }

        /// <summary>
        /// Delegates the containment test to MissionMathHelper.Contains2D with this sector's
        /// vertices, passing _startsInside through unchanged.
        /// </summary>
        public bool Contains(Point2D _testPosition, bool _startsInside = false)
        {
            return MissionMathHelper.Contains2D(_testPosition, Vertices, _startsInside);
        }

        /// <summary>
        /// True only when the computed intersection length is strictly positive, so a zero-length
        /// overlap counts as no intersection.
        /// </summary>
        public bool Intersects(Point3D _lineStart, Point3D _lineEnd)
        {
            double intersectionLength = IntersectionLength(_lineStart, _lineEnd);
            return intersectionLength > 0;
        }

        /// <summary>
        /// Both 3D endpoints are converted to Point2D by an explicit cast before the length is
        /// measured against the polygon.
        /// </summary>
        public float IntersectionLength(Point3D _lineStart, Point3D _lineEnd)
        {
            return MissionMathHelper.IntersectionLength2D((Point2D)_lineStart, (Point2D)_lineEnd, Vertices);
        }

        /// <summary>
        /// Linear scan over the vertices. A match requires both coordinates to differ by less than
        /// float.Epsilon, the smallest positive float value, so points a rounding error apart do
        /// not match.
        /// </summary>
        public bool IsVertex(float _x, float _y)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                if (System.Math.Abs(Vertices[i].x - _x) < float.Epsilon)
                {
                    if (System.Math.Abs(Vertices[i].y - _y) < float.Epsilon)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override string ToString()
        {
            return string.Format("ID: {0}", Index);
        }

        /// <summary>
        /// Add's result is assigned back to Vertices, so each call yields the array to keep.
        /// Vertices are appended in list order.
        /// </summary>
        public MissionSectorsContent.MissionSector SerializeProto()
        {
            var missionSector = new MissionSectorsContent.MissionSector { Index = Index };
            foreach (Point2D vertex in Vertices)
            {
                var missionVertex = new MissionSectorsContent.MissionSector.Vertex { PositionX = vertex.x, PositionY = vertex.y };
                missionSector.Vertices = missionSector.Vertices.Add(missionVertex);
            }

            return missionSector;
        }
    }

    [System.Serializable]
    public sealed class MissionSectorsData : MissionBaseData
    {
        /// <summary>
        /// Sectors are serialized in this list's order.
        /// </summary>
        public List<MissionSector> Sectors = new List<MissionSector>();

        public MissionSectorsData()
        {
        }

        /// <summary>
        /// Each sector in the message is converted through the MissionSector content constructor,
        /// in message order.
        /// </summary>
        public MissionSectorsData(MissionSectorsContent _missionSectorsContent)
            : base(_missionSectorsContent.MissionBaseContent)
        {
            Sectors = new List<MissionSector>();
            foreach (MissionSectorsContent.MissionSector missionSector in _missionSectorsContent.Sectors)
            {
                Sectors.Add(new MissionSector(missionSector));
            }
        }

        /// <summary>
        /// The base content is set first, then each sector's own SerializeProto output is appended
        /// to Sectors, with Add's result assigned back.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            var missionSectorsContent = new MissionSectorsContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto() };
            foreach (MissionSector sector in Sectors)
            {
                missionSectorsContent.Sectors = missionSectorsContent.Sectors.Add(sector.SerializeProto());
            }

            return missionSectorsContent;
        }
    }
}
