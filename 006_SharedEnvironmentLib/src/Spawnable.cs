using System;
using UnityEngine;

/// <summary>
/// A named prefab that can be spawned by the SpawnEventListener.
/// </summary>
[Serializable]
public class Spawnable
{
    /// <summary>
    /// Compared exactly with the spawn event string, and the first match wins.
    /// </summary>
    public string name;
    public GameObject prefab;
}
