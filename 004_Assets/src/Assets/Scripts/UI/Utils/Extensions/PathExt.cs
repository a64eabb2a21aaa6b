/*
 * Joins any number of path parts by folding Path.Combine from left to right.
 */
using System.IO;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class PathExt
    {

        /// <summary>
        /// Combine("a","b","c") gives Path.Combine(Path.Combine("a","b"),"c"). No parts gives null,
        /// and a single part is returned unchanged.
        /// </summary>
        public static string Combine(params string[] _paths)
        {
            string result = null;
            var first = true;

            foreach (var path in _paths)
            {
                if (first)
                {
                    result = path;
                    first = false;
                }
                else
                    result = Path.Combine(result, path);
            }
            return result;
        }
    }
}
