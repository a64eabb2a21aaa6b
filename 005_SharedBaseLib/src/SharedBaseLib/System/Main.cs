/*
 * Runs the Layers, Tags and NavMeshLayers setup once. The flag is set only after InitInternal
 * returns, so an exception leaves it false.
 */
namespace SharedBaseLib.System
{
    public static class Main
    {
        public static bool ms_initialized = false;

        public static void InitOnDemand()
        {
            if (!ms_initialized)
            {
                InitInternal();
                ms_initialized = true;
            }
        }

        private static void InitInternal()
        {
            Layers.Init();
            Tags.Init();
            NavMeshLayers.Init();
        }
    }
}
