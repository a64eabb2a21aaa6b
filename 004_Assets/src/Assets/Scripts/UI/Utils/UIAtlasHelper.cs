/*
 * Static helpers over the UIAtlas objects Unity currently holds in memory, found with
 * Resources.FindObjectsOfTypeAll. They build a readable name that follows an atlas's replacement
 * chain, check case-insensitively whether an atlas is loaded by name, and list the loaded names.
 * They also unload the texture and material of atlases whose names contain "animus".
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{   
    public static class UIAtlasHelper
    {
        //Get Atlas Name for debugging
        public static string GetDisplayName(this UIAtlas _atlas)
        {
            if (_atlas.replacement == null || _atlas.replacement == _atlas)
            {
                return _atlas.name;
            }
            else
            {
                // Recurses along replacements: atlas A replaced by B, where B has no replacement,
                // gives "A -> B".
                return string.Format("{0} -> {1}", _atlas.name, _atlas.replacement.GetDisplayName());
            }
        }

        // Check if atlas is loaded
        public static bool IsLoaded(string _atlas)
        {
            UIAtlas[] atlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
            // Null when the result cannot be taken as a UIAtlas array; this counts as not loaded.
            if (atlases == null)
            {
                return false;
            }

            UIAtlas foundAtlas = Array.Find(atlases, (UIAtlas atlas) =>
            {
                return atlas.name.ToLowerInvariant().Equals(_atlas.ToLowerInvariant());
            });

            return foundAtlas != null;
        }

        public static void ForceUnloadAnimusAtlasIfLoaded()
        {
            UIAtlas[] atlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
            if (atlases == null)
            {
                return;
            }

            string atlasNameToUnload = "animus";
            for (int i = 0; i < atlases.Length; i++)
            {
                UIAtlas atlas = atlases[i];
                // This is a case-insensitive substring match, unlike the whole-name match in
                // IsLoaded, so "AnimusAtlas" matches. Only the texture and material are unloaded
                // here, not the atlas objects.
                if (atlas.name.ToLowerInvariant().Contains(atlasNameToUnload.ToLowerInvariant()))
                {
                    if (atlas.texture != null) Resources.UnloadAsset(atlas.texture);
                    if (atlas.spriteMaterial != null) Resources.UnloadAsset(atlas.spriteMaterial);
                }
            }
        }

        public static UIAtlas[] GetLoadedAtlases()
        {
            return Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
        }

        public static string[] GetLoadedAtlasNames()
        {
            UIAtlas[] atlases = GetLoadedAtlases();
            string[] names = new string[atlases.Length];
            for (int i = 0; i < atlases.Length; ++i)
            {
                names[i] = atlases[i].name;
            }
            return names;
        }
    }
}
