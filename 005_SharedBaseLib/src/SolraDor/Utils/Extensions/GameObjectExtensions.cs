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
    }
}
