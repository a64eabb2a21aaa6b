/*
 * Treats a point as Length float components that can be read and written by index.
 */
namespace Assets.Scripts.Network.Missions.Math
{
    public interface IPoint
    {
        int Length { get; }
        float this[int _i] { get; set; }
    }
}
