/*
 * Holds per-link metadata next to a required OffMeshLink component. GenerateUniqueID derives an ID
 * from the object's position, so links whose positions round to the same whole numbers get the
 * same ID.
 */
using System.Collections.Generic;


using UnityEngine;

[RequireComponent(typeof(OffMeshLink))]
public class OffMeshLinkMeta : MonoBehaviour
{
    public eLinkType Type;
    public int UniqueID;
    public List<EdgeObject> EdgeObjectList;
    public List<ParkourStep> ParkourStepList;
    public ClimbRoute ClimbRoute;
    public int StartLayerID = -1;
    public int EndLayerID = -1;
    public float Quality;
    public bool Valid;
    public bool Locked;

    public static int GenerateUniqueID(OffMeshLinkMeta _meshLinkMeta)
    {
        return GetHashCode(_meshLinkMeta.transform.position);
    }

    private static int GetHashCode(Vector3 position)
    {
        // Positions round to whole units, so (2.4, 0.6, -1.2) becomes (2, 1, -1); dividing and
        // multiplying by 1.0 leave the value unchanged.
        int posXHash = (Mathf.Round(position.x / 1.0f) * 1.0f).GetHashCode();
        int posYHash = (Mathf.Round(position.y / 1.0f) * 1.0f).GetHashCode();
        int posZHash = (Mathf.Round(position.z / 1.0f) * 1.0f).GetHashCode();

        return posXHash * 73856093 ^ posYHash * 19349663 ^ posZHash * 83492791;
    }
}
