/*
 * Converts mission hotspot data between the protocol message MissionHotspotsContent and three
 * editable lists of Hotspot objects: benches, haystacks and roof gardens. The content constructor
 * passes the embedded base content up to MissionBaseData and then copies each category array,
 * element by element, into its own list. SerializeProto does the reverse. It nests the base
 * class's serialized content and rebuilds one array per list in the same order. Hotspot converts a
 * single element, splitting its Position into separate X, Y and Z fields when writing and joining
 * them again when reading.
 */
using AcierProtocol;

using Assets.Scripts.Network.Missions.Math;


using SharedBaseLib.Core;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionHotspotsData : MissionBaseData
    {
        /// <summary>
        /// The lists start empty with zero capacity, so an object built by the parameterless
        /// constructor serializes to three empty arrays.
        /// </summary>
        public BBSimpleList<Hotspot> Benches = new BBSimpleList<Hotspot>(0);
        public BBSimpleList<Hotspot> Haystacks = new BBSimpleList<Hotspot>(0);
        public BBSimpleList<Hotspot> RoofGardens = new BBSimpleList<Hotspot>(0);

        public MissionHotspotsData()
        {
        }

        /// <summary>
        /// Each list is created with the length of its source array so the Add calls fill it
        /// without resizing. Length is read directly, so all three arrays must be present in the
        /// content.
        /// </summary>
        public MissionHotspotsData(MissionHotspotsContent _missionHotspotsContent)
            : base(_missionHotspotsContent.MissionBaseContent)
        {
            Benches = new BBSimpleList<Hotspot>(_missionHotspotsContent.Benches.Length);
            for (int i = 0; i < _missionHotspotsContent.Benches.Length; i++)
            {
                Benches.Add(new Hotspot(_missionHotspotsContent.Benches[i]));
            }

            Haystacks = new BBSimpleList<Hotspot>(_missionHotspotsContent.Haystacks.Length);
            for (int i = 0; i < _missionHotspotsContent.Haystacks.Length; i++)
            {
                Haystacks.Add(new Hotspot(_missionHotspotsContent.Haystacks[i]));
            }

            RoofGardens = new BBSimpleList<Hotspot>(_missionHotspotsContent.RoofGardens.Length);
            for (int i = 0; i < _missionHotspotsContent.RoofGardens.Length; i++)
            {
                RoofGardens.Add(new Hotspot(_missionHotspotsContent.RoofGardens[i]));
            }
        }

        private class Deserialized
        {
            internal BBSimpleList<Hotspot> Benches = new BBSimpleList<Hotspot>(0);
            internal BBSimpleList<Hotspot> Haystacks = new BBSimpleList<Hotspot>(0);
            internal BBSimpleList<Hotspot> RoofGardens = new BBSimpleList<Hotspot>(0);
        }

        private static Deserialized sContent = new Deserialized();

        /// <summary>
        /// The base content is placed in MissionBaseContent first. Each list then becomes an array
        /// of exactly Count elements, and list index i maps to array index i. An empty list
        /// produces an empty array rather than null.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            var missionHotspotsContent = new MissionHotspotsContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto() };

            missionHotspotsContent.Benches = new MissionHotspotsContent.Hotspot[Benches.Count];
            for (int i = 0; i < Benches.Count; i++)
            {
                Hotspot hotspot = Benches[i];
                missionHotspotsContent.Benches[i] = hotspot.SerializeProto();
            }

            missionHotspotsContent.Haystacks = new MissionHotspotsContent.Hotspot[Haystacks.Count];
            for (int i = 0; i < Haystacks.Count; i++)
            {
                Hotspot hotspot = Haystacks[i];
                missionHotspotsContent.Haystacks[i] = hotspot.SerializeProto();
            }

            missionHotspotsContent.RoofGardens = new MissionHotspotsContent.Hotspot[RoofGardens.Count];
            for (int i = 0; i < RoofGardens.Count; i++)
            {
                Hotspot hotspot = RoofGardens[i];
                missionHotspotsContent.RoofGardens[i] = hotspot.SerializeProto();
            }

            return missionHotspotsContent;
        }

        /// <summary>
        /// A single hotspot: an id, an active flag and a 3D position. The same shape is used in all
        /// three categories.
        /// </summary>
        public class Hotspot : IHotspot
        {
            public bool Active;
            public int UniqueId;

            public Hotspot()
            {
                UniqueId = 0;
                Active = false;
            }

            public Hotspot(int _id, bool _active, Point3D _posArr)
            {
                UniqueId = _id;
                Active = _active;
                Position = _posArr;
            }

            /// <summary>
            /// Copies UniqueId and Active unchanged and rebuilds Position from the three separate
            /// coordinate fields of the message.
            /// </summary>
            public Hotspot(MissionHotspotsContent.Hotspot _hotspot)
            {
                UniqueId = _hotspot.UniqueId;
                Active = _hotspot.Active;
                Position = new Point3D(_hotspot.PositionX, _hotspot.PositionY, _hotspot.PositionZ);
            }

            /// <summary>
            /// The setter is private, so in this code only the constructors assign the position.
            /// </summary>
            public Point3D Position { get; private set; }

            /// <summary>
            /// Mirrors the content constructor, so a round trip through both keeps the id, the flag
            /// and all three coordinates.
            /// </summary>
            public MissionHotspotsContent.Hotspot SerializeProto()
            {
                return new MissionHotspotsContent.Hotspot
                       {
                           Active = Active,
                           PositionX = Position.x,
                           PositionY = Position.y,
                           PositionZ = Position.z,
                           UniqueId = UniqueId
                       };
            }
        }
    }
}
