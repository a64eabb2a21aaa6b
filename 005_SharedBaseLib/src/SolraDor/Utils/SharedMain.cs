using System.IO;
using SharedBaseLib.Storage;
using UnityEngine;

namespace SolraDor.Utils
{
    /// <summary>
    /// Base of the game's main component: platform services for the shared libraries (free disk
    /// space, file permissions) that the game may override, and the shutdown flag.
    /// </summary>
    public class SharedMain : MonoBehaviour
    {
        private static SharedMain ms_instance;

        public static bool IsShuttingDown { get; set; }

        public IAndroidExternalStorage AndroidExternalStorage { get; protected set; }

        protected virtual void Awake()
        {
            ms_instance = this;
        }

        protected virtual void OnGUI()
        {
        }

        public static ulong GetFreeDiskSpace()
        {
            return ms_instance != null ? ms_instance.GetFreeDiskspaceImpl() : FreeSpaceOf(SavedDataDir.GetPath());
        }

        public static void FixFilePermissions(string _fn)
        {
            if (ms_instance != null)
                ms_instance.FixFilePermissionsImpl(_fn);
            else
                File.SetAttributes(_fn, FileAttributes.Normal);
        }

        protected virtual ulong GetFreeDiskspaceImpl()
        {
            return FreeSpaceOf(SavedDataDir.GetPath());
        }

        /// <summary>
        /// Makes the file writable again by its owner (the cache resets files before it writes them).
        /// </summary>
        protected virtual void FixFilePermissionsImpl(string _fn)
        {
            File.SetAttributes(_fn, FileAttributes.Normal);
        }

        private static ulong FreeSpaceOf(string _path)
        {
            return (ulong)new DriveInfo(Path.GetFullPath(_path)).AvailableFreeSpace;
        }
    }
}
