/*
 * Builds a relative Uri by appending each variable to a base path as a '/'-prefixed segment,
 * flattening nested collections depth-first. GenerateQueryAsPath checks the arguments and
 * GenerateSubPath does the walk.
 */
using System;
using System.Collections;
using System.Text;

namespace LORNEREX.Mobile.Net {
  public static class PathUtils {
    /// <summary>
    /// Generates the given sequence of variables as path elements from the <paramref name="basePath"/>.
    /// </summary>
    public static Uri GenerateQueryAsPath(string basePath, params object[] variables)
    {
      if(basePath == null || variables == null)
        throw new ArgumentNullException();
      
      var aPath = new StringBuilder(basePath);
      GenerateSubPath(aPath, variables);
      return new Uri(aPath.ToString(), UriKind.Relative);
    }
    
    private static void GenerateSubPath(StringBuilder queryString, ICollection collection)
    {
      foreach(var aVariable in collection)
      {
        if(aVariable == null)
          throw new ArgumentNullException();

        // Collections, including arrays, are walked recursively, while a string is not an
        // ICollection and is appended whole. For example, ("api", 5, new[]{"a","b"}) gives
        // api/5/a/b.
        var aCollection = aVariable as ICollection;
        if(aCollection != null)
        {
          GenerateSubPath(queryString, aCollection);
        }
        else
        {
          const char aPathSeparator = '/';
          queryString.Append(aPathSeparator);
          queryString.Append(aVariable);
        }
      }
    }
  }
}
