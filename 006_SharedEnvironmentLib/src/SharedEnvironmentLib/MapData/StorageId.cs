/*
 * Attaches a string Guid to a GameObject; it starts empty until set.
 */
using System;

namespace SharedEnvironmentLib.MapData
{
    using UnityEngine;

    public class StorageId : MonoBehaviour
    {
        public string Guid = string.Empty;
    }
}
