using System;
using UnityEngine;

/// <summary>
/// The SpawnEventListener spawns a prefab at its own position
/// once a spawn event with the prefab's name is received from a timeline.
/// </summary>
public class SpawnEventListener : MonoBehaviour
{

    [SerializeField]private Spawnable[] m_prefabs;
    
    public void OnSpawnEvent(string _name)
    {
        // The first entry whose name equals the event string wins; later duplicates are never
        // used.
        Spawnable s = Array.Find(m_prefabs, o => o.name == _name);

        if (s != null)
        {
            if (s.prefab != null)
            {
                // Spawned without a parent, at this object's position and rotation.
                Instantiate(s.prefab, transform.position, transform.rotation);
            }
            else
            {
                Debug.LogWarning("Found a definition for \'" + _name + "\' but no object is referenced. Could not spawn the prefab from a timeline.");
            }

        }
        else
        {
            Debug.LogWarning("Could not find \'" + _name + "\' to spawn it from a timeline. GameObject is not instantiated.");
        }
    }
}
