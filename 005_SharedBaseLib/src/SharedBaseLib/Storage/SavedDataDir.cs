using UnityEngine;

namespace SharedBaseLib.Storage
{
    /// <summary>
    /// Where the game keeps its saved data and download cache.
    /// </summary>
    public static class SavedDataDir
    {
        public static string GetPath()
        {
            return Application.persistentDataPath;
        }
    }
}
