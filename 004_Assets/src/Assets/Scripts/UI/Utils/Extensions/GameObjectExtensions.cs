/*
 * Helpers that walk a GameObject's transform hierarchy up toward its root, returning either the
 * topmost object or a readable path string.
 */
using UnityEngine;


namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class  GameObjectExtensions
    {
        public static string GetPath(this GameObject _obj)
        {
            return _obj.transform.GetPath();
        }

        /// <summary>
        /// Follows parent links until it reaches an object with no parent; a null argument is
        /// returned as null.
        /// </summary>
        public static GameObject GetRootGameObject( this GameObject _obj )
        {
            GameObject retVal = _obj;
            while (retVal != null && retVal.transform.parent != null)
                retVal = retVal.transform.parent.gameObject;
            return retVal;
        }

        /// <summary>
        /// Builds the string from the root down by prepending each name while climbing. For a child
        /// B under root A the result is "(null) -&gt; A  -&gt; B ", and a null object gives an
        /// empty string.
        /// </summary>
        public static string GetHierarchyPath(this GameObject _go)
        {
            string retVal = string.Empty;

            if (_go != null)
            {
                Transform node = _go.transform;

                while (node != null)
                {

                    retVal = " -> " + node.gameObject.name + " " + retVal;
                    node = node.transform.parent;
                }
                retVal = "(null)" + retVal;
            }

            return retVal;
        }

    }
}
