/*
 * Empties a directory of its files, and also of its subdirectories unless the caller asks to keep
 * them.
 */
using System.IO;
using UnityEngine;


namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class DirectoryExtensions
    {


        /// <summary>
        /// Only top-level files are deleted. With _keepFolders true, subdirectories and everything
        /// in them remain; otherwise each one is deleted recursively.
        /// </summary>
        public static void Clean(this DirectoryInfo _dir, bool _keepFolders)
        {
            foreach (FileInfo file in _dir.GetFiles())
            {
                file.Delete();
            }

            if( !_keepFolders )
            {
                foreach (DirectoryInfo subDirectory in _dir.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }
        }

        /// <summary>
        /// A path that does not exist is skipped silently; subdirectories are removed by default.
        /// </summary>
        public static void Clean( string _path, bool _keepFolders = false )
        {
            DirectoryInfo dir = new DirectoryInfo( _path );
            if ( dir.Exists )
            {
                Clean( dir, _keepFolders );
            }
        }

    }
}
