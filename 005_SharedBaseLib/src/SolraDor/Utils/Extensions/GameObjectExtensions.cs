using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The object's component of type T, added first when it has none.
        /// </summary>
        public static T AddComponentIfNotExist<T>(this GameObject _gameObject) where T : Component
        {
            T component = _gameObject.GetComponent<T>();
            return component != null ? component : _gameObject.AddComponent<T>();
        }

        /// <summary>
        /// The first descendant of that name, searched depth first below the object itself; null when none.
        /// </summary>
        public static GameObject FindChildByName(this GameObject _gameObject, string _name)
        {
            Transform child = _gameObject.transform.FindChildRecursive(_name);
            return child != null ? child.gameObject : null;
        }

        /// <summary>
        /// The direct child of that name; grandchildren are not searched. Null when none.
        /// </summary>
        public static GameObject FindDirectChildByName(this GameObject _gameObject, string _name)
        {
            Transform transform = _gameObject.transform;
            for (int i = 0; i < transform.childCount; ++i)
                if (transform.GetChild(i).name == _name)
                    return transform.GetChild(i).gameObject;
            return null;
        }

        /// <summary>
        /// Puts the object and all its descendants on the layer.
        /// </summary>
        public static void SetLayerRecursively(this GameObject _gameObject, int _layer)
        {
            _gameObject.layer = _layer;
            Transform transform = _gameObject.transform;
            for (int i = 0; i < transform.childCount; ++i)
                transform.GetChild(i).gameObject.SetLayerRecursively(_layer);
        }
    }
}
