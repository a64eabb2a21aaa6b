/*
 * Scene queries for placement. SnapToNavMesh moves a transform to the nearest nav mesh point
 * within the radius, which defaults to 10, and leaves the transform in place when none is found.
 * Every PickNavMeshPoint overload ends in the Ray-and-radius version, using the shared
 * DefaultNavMeshSearchRadius when no radius is passed. GetSceneCollidersBounds merges collider
 * bounds into one box.
 */
using System;

using UnityEngine;

using SharedBaseLib.System;

namespace SolraDor.Helpers {
public class SceneTools {
    /// <summary>
    /// Public and mutable, so changing it alters every PickNavMeshPoint call that omits a radius.
    /// </summary>
    static public float DefaultNavMeshSearchRadius = 0.5f;

    static public void SnapToNavMesh(Transform _transform, int _allowedMask = NavMesh.AllAreas, float _searchRadius = 10.0f) {
        NavMeshHit navMeshHit;
        bool found = NavMesh.SamplePosition(_transform.position, out navMeshHit, _searchRadius, _allowedMask);
        if (found) {
            _transform.position = navMeshHit.position;
        }
    }

    static public bool PickNavMeshPoint(Vector3 origin, Vector3 direction, out Vector3 point, int walkableMask = NavMesh.AllAreas) {
        return PickNavMeshPoint(new Ray(origin, direction), out point, DefaultNavMeshSearchRadius, walkableMask);
    }

    static public bool PickNavMeshPoint(Vector3 origin, Vector3 direction, out Vector3 point, float searchRadius, int walkableMask = NavMesh.AllAreas) {
        return PickNavMeshPoint(new Ray(origin, direction), out point, searchRadius, walkableMask);
    }

    static public bool PickNavMeshPoint(Ray ray, out Vector3 point, int walkableMask = NavMesh.AllAreas) {
        return PickNavMeshPoint(ray, out point, DefaultNavMeshSearchRadius, walkableMask);
    }

    /// <summary>
    /// Casts an unbounded ray against the static collider layers and samples the nav mesh near each
    /// hit no farther than the best match so far. Example: a hit at 3 with no nav mesh sets a
    /// provisional point, and a hit at 7 with nav mesh then replaces it and wins. Without any
    /// match, the result is the last such hit's raw point and false; with no hits, it is the
    /// origin.
    /// </summary>
    static public bool PickNavMeshPoint(Ray ray, out Vector3 point, float searchRadius, int walkableMask = NavMesh.AllAreas) {
        bool found = false;
        point = ray.origin;

        RaycastHit[] hits = Physics.RaycastAll(ray, float.MaxValue, Layers.StaticCollidersLayersMaskPreset.value);

        float minDist = float.MaxValue;
        foreach (RaycastHit hit in hits) {
            if (hit.distance <= minDist) {
                NavMeshHit navMeshHit;
                bool hitNavMesh = NavMesh.SamplePosition(hit.point, out navMeshHit, searchRadius, walkableMask);
                if (hitNavMesh) {
                    minDist = hit.distance;
                    point = navMeshHit.position;
                    found = true;
                } else if (!found) {
                    point = hit.point;
                }
            }
        }

        return found;
    }

    static public void FindGameObjectAndDestroyImmediate(string _name) {
        // Only active objects are found, and only one match is destroyed.
        GameObject obj = GameObject.Find(_name);
        if (obj != null)
            UnityEngine.Object.DestroyImmediate(obj);
    }

    static public T[] FindObjectsOfType<T>() where T : UnityEngine.Object {
        return (T[])(UnityEngine.Object.FindObjectsOfType(typeof(T)));
    }

    static public Bounds GetSceneCollidersBounds()
    {
        Bounds bounds;
        Collider[] colliders = SceneTools.FindObjectsOfType<Collider>();
        Layers.Init();
        if (colliders.Length == 0)
        {
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }
        else
        {
            // The first collider seeds the box whatever its layer, and only later colliders go
            // through the layer filter. With no colliders, the result is a zero-size box at the
            // origin.
            bounds = colliders[0].bounds;
        }

        for(int i=1;i<colliders.Length;++i)
        {
            Collider col = colliders[i];
            if(col.gameObject.layer == Layers.StaticColliderNoShadowLayer ||
                col.gameObject.layer == Layers.StaticColliderShadowLayer ||
                col.gameObject.layer == Layers.StaticColliderNoShadowCameraSeeThroughLayer ||
                col.gameObject.layer == Layers.CameraBlockerLayer)
            {
                bounds.Encapsulate (col.bounds);
            }
        }
        return bounds;
    }
}
}
