using System;
using UnityEngine;

[Serializable]
public class EdgeObject
{
    public const float FeetShiftOffset = 0.5f;

    public GameObject Gameobject;
    public Vector3 Start;
    public Vector3 End;
    public Vector3 MidPoint { get { return Start + (End - Start) / 2; } }
    public float Length { get { return (End - Start).magnitude; } }

    public Vector3[] Normals = new Vector3[(uint)EdgeSide.COUNT]; // Index is EdgeSide

    public EdgeObject(GameObject _gameobject, Vector3 _start, Vector3 _end)
    {
        Gameobject = _gameobject;
        Start = _start;
        End = _end;
    }

    public EdgeObject(EdgeObject _other)
    {
        Gameobject = _other.Gameobject;
        Start = _other.Start;
        End = _other.End;
        Normals = (Vector3[])_other.Normals.Clone();
    }

    public float Distance(Vector3 _p)
    {
        return Vector3.Distance(ClosestPoint(_p), _p);
    }

    public Vector3 ClosestPoint(Vector3 _p)
    {
        float distanceBetweenSegments = Vector3.Distance(Start, End);
        if (SolraDor.MathHelper.Approximately(distanceBetweenSegments, 0.0f))
        {
            return Start;
        }

        var fraction = Vector3.Dot(_p - Start, End - Start) / (distanceBetweenSegments * distanceBetweenSegments);

        if (fraction < 0.0f)
        {
            return Start;
        }
        if (fraction > 1)
        {
            return End;
        }
        return Start + (fraction * (End - Start));
    }

    public Vector3 ClosestPointCharacterFoot(Vector3 _footPosition, Vector3 _bodyPosition)
    {
        Vector3 toEnd = End - Start;
        float magnitude = toEnd.magnitude;

        if (SolraDor.MathHelper.Approximately(magnitude, 0.0f))
        {
            return Start; // Empty edge!
        }
        float fraction = Vector3.Dot(_footPosition - Start, toEnd) / (magnitude * magnitude);
        float footPosInset =  Mathf.Min(FeetShiftOffset / magnitude, 1.0f);

        if (Vector3.Dot(_footPosition - _bodyPosition, toEnd) > 0)
        {
            fraction = Mathf.Clamp(fraction, footPosInset, 1.0f);
        }
        else
        {
            fraction = Mathf.Clamp(fraction, 0.0f, 1.0f - footPosInset);
        }

        return Start + fraction * toEnd;
    }

    #if UNITY_EDITOR
    public void Draw(Color _color, Vector3 _size)
    {
        Color defaultColor = Gizmos.color;
        Gizmos.color = _color;
        Gizmos.DrawLine(Start, End);
        Gizmos.DrawCube(Start, _size);
        Gizmos.DrawCube(End, _size);

        Gizmos.color = Color.blue;
        Gizmos.DrawCube(MidPoint, _size);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(MidPoint, MidPoint + Normals[(uint)EdgeSide.FrontSide] * 0.2f);
        Gizmos.DrawLine(MidPoint, MidPoint + Normals[(uint)EdgeSide.BackSide] * 0.2f);

        Gizmos.color = defaultColor;
    }
    #endif // UNITY_EDITOR
}
