/*
 * Base for static scene markers. Each subclass sets UniqueID whenever the component is enabled,
 * using the position-based hash from GenerateUniqueID.
 */
using UnityEngine;

public abstract class StaticObjectMeta : MonoBehaviour
{
    public int UniqueID = -1;

    public bool Active = true;

    public Vector3 LastPosition = Vector3.zero;

    public abstract void UpdateUniqueID();

    public void OnEnable()
    {
        UpdateUniqueID();
    }

    public static int GenerateUniqueID(StaticObjectMeta _hotspotMeta, string _prefix)
    {
        int result = _hotspotMeta.UniqueID;
        Vector3 position = _hotspotMeta.transform.position;
        position *= 100f;
        if (position != _hotspotMeta.LastPosition)
        {
            _hotspotMeta.LastPosition = position;
            int x = Mathf.RoundToInt(position.x);
            int y = Mathf.RoundToInt(position.y);
            int z = Mathf.RoundToInt(position.z);
            // The ID is recomputed only when the position scaled by 100 has changed, and
            // LastPosition keeps the scaled value. For example, prefix B at (1.234, 0, -2) hashes
            // "B_1230-200".
            result = string.Format("{0}_{1}{2}{3}", _prefix, x, y, z).GetHashCode();
        }
        return result;
    }
}
