/*
 * Flag-membership tests for three protocol enums. Each one returns true only when all bits of
 * _flag are present in _mask.
 */
namespace Assets.Scripts.Network.Missions.Mission.Enums
{
    public static class EnumUtil
    {
        public static bool HasFlag(this AcierProtocol.ECompare _mask, AcierProtocol.ECompare _flag)
        {
            return (_mask & _flag) == _flag;
        }

        public static bool HasFlag(this AcierProtocol.ESpawnPointKind _mask, AcierProtocol.ESpawnPointKind _flag)
        {
            return (_mask & _flag) == _flag;
        }

        public static bool HasFlag(this AcierProtocol.EObjectSubCategory _mask, AcierProtocol.EObjectSubCategory _flag)
        {
            // Here the check works on the int values of both operands, but it gives the same
            // all-bits-present result as the other two overloads.
            return ((int)_mask & (int)_flag) == (int)_flag;
        }
    }
}
