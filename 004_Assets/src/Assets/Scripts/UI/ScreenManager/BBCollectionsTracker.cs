using System;
using System.IO;

namespace Assets.Scripts.UI.ScreenManager
{
    /// <summary>
    /// Debug switch for collection tracking (set from the build definition at start) and its dump.
    /// </summary>
    public static class BBCollectionsTracker
    {
        public static bool Enabled { get; set; }

        /// <summary>
        /// Writes the build type and the managed memory in use.
        /// </summary>
        public static void Dump(TextWriter _writer, string _buildType)
        {
            _writer.WriteLine("Collection tracking, build " + _buildType);
            _writer.WriteLine("Managed memory: " + GC.GetTotalMemory(false) + " bytes");
        }
    }
}
