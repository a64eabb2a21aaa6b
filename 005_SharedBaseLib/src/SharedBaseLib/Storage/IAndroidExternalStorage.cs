/*
 * Checks whether a directory is writable and supplies a secondary external storage string.
 */
using UnityEngine;

namespace SharedBaseLib.Storage
{
    public interface IAndroidExternalStorage
    {
        bool    IsDirectoryWritable(string _dir);
        string  SecondaryExternalStorage 
        { 
            get;
        }
    }
}
