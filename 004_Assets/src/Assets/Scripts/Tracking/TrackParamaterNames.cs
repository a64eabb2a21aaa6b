/*
 * Holds parameter-name string constants. Because they are const fields, their values are copied
 * into each calling assembly at compile time, so changing one needs those assemblies rebuilt.
 */
namespace Assets.Scripts.Tracking
{
    public static class TrackParamaterNames
    {
        public const string TIME_NAME = "time";
        public const string URL_NAME = "url";
        public const string START_NAME = "start";
        public const string END_NAME = "end";
        public const string SIZE_NAME = "size";
        public const string OPEN_NAME = "open";
        public const string CLOSE_NAME = "close";
        public const string TYPE_NAME = "type";
        public const string NAME_NAME="name";
    }
}
