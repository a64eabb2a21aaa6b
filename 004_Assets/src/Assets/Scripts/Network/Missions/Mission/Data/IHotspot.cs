/*
 * Exposes only a read-only Point3D Position, so implementers decide how the position is stored.
 */
using Assets.Scripts.Network.Missions.Math;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    public interface IHotspot
    {
        Point3D Position { get; }
    }
}
