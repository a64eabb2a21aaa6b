/*
 * Draws debug shapes with Unity's immediate-mode GL, plus one IMGUI rectangle. Most shape calls
 * follow the same order: InitMaterial lazily builds one shared hidden material and sets its
 * _MainTex, then a pushed matrix translates local coordinates to the position. SetPass activates
 * the material, vertices go between GL.Begin and GL.End, and the matrix is popped. Circles and
 * spheres reuse LineCircle, which always draws in the local XZ plane, so the pushed rotation
 * chooses the plane. GL output only appears when these are called from a rendering callback.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SolraDor.Debug
{
public class RuntimeGizmos
{
    static Texture2D m_whiteTexture;
    static Material m_material;

    const float TWOPI = Mathf.PI * 2;

    public static void DrawWireCube(Vector3 _position, float _size, Color _color)
    {
        InitMaterial();
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();
        
        GL.Begin(GL.LINES);
        GL.Color(_color);
        
        // Example: size 2 gives halfSize 1, so the corners sit at ±1 on each axis. The 24 vertices
        // form 12 line pairs: four edges along X, then four along Y, then four along Z.
        float halfSize = _size * 0.5f;
        GL.Vertex3(-halfSize, -halfSize, -halfSize);
        GL.Vertex3(halfSize, -halfSize, -halfSize);
        GL.Vertex3(-halfSize, halfSize, -halfSize);
        GL.Vertex3(halfSize, halfSize, -halfSize);
        GL.Vertex3(-halfSize, halfSize, halfSize);
        GL.Vertex3(halfSize, halfSize, halfSize);
        GL.Vertex3(-halfSize, -halfSize, halfSize);
        GL.Vertex3(halfSize, -halfSize, halfSize);
        GL.Vertex3(-halfSize, -halfSize, -halfSize);
        GL.Vertex3(-halfSize, halfSize, -halfSize);
        GL.Vertex3(halfSize, -halfSize, -halfSize);
        GL.Vertex3(halfSize, halfSize, -halfSize);
        GL.Vertex3(halfSize, -halfSize, halfSize);
        GL.Vertex3(halfSize, halfSize, halfSize);
        GL.Vertex3(-halfSize, -halfSize, halfSize);
        GL.Vertex3(-halfSize, halfSize, halfSize);
        GL.Vertex3(-halfSize, -halfSize, -halfSize);
        GL.Vertex3(-halfSize, -halfSize, halfSize);
        GL.Vertex3(halfSize, -halfSize, -halfSize);
        GL.Vertex3(halfSize, -halfSize, halfSize);
        GL.Vertex3(halfSize, halfSize, -halfSize);
        GL.Vertex3(halfSize, halfSize, halfSize);
        GL.Vertex3(-halfSize, halfSize, -halfSize);
        GL.Vertex3(-halfSize, halfSize, halfSize);

        GL.End();
        GL.PopMatrix();
    }

    //Display a wire circle
    public static void DrawWireCircle(Vector3 _position, float _radius, Color _color)
    {
        InitMaterial();
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();

        LineCircle(_radius, _color);

        GL.PopMatrix();
    }

    public static void DrawWireSphere(Vector3 _position, float _radius, Color _color)
    {
        InitMaterial();
        SetMaterial();

        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        LineCircle(_radius, _color);
        GL.PopMatrix();

        GL.PushMatrix();
        // LookRotation(up, right) maps local Z to world Y and local X to world Z, so this circle
        // lies in YZ. The unrotated circle above lies in XZ.
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.LookRotation(Vector3.up, Vector3.right), Vector3.one));
        LineCircle(_radius, _color);
        GL.PopMatrix();

        GL.PushMatrix();
        // This rotation maps local Z to world X and local X to world Y, putting the circle in XY.
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.LookRotation(Vector3.right, Vector3.forward), Vector3.one));
        LineCircle(_radius, _color);
        GL.PopMatrix();

        GL.PushMatrix();
        // Camera.current is only set while a camera renders; this fourth circle is the outline
        // facing it.
        Vector3 direction = Camera.current.transform.position - _position;
        // The helper axis must not lie along direction, or OrthoNormalize cannot build a frame.
        // The test reads the raw, unnormalized y: a camera 5 units straight above gives y = 5, so
        // right is chosen.
        Vector3 point = direction.y < 0.95f ? Vector3.up : Vector3.right;
        Vector3.OrthoNormalize(ref direction, ref point);
        // Local Y now points at the camera, so the circle drawn in local XZ lies across the line
        // of sight.
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.LookRotation (point, direction), Vector3.one));
        LineCircle(_radius, _color);
        GL.PopMatrix();
    }

    public static void DrawLine(Vector3 _from, Vector3 _to, Color _color)
    {
        InitMaterial();
        SetMaterial();
        GL.Begin(GL.LINES);
        GL.Color(_color);
        GL.Vertex(_from);
        GL.Vertex(_to);
        GL.End();
    }

    public static void DrawSphere(Vector3 _position, float _radius, Color _color)
    {
        InitMaterial();
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();
        GL.Begin(GL.TRIANGLES);
        GL.Color(_color);

        // Rings run by polar angle s·π/8 from y = +radius (s = 0) down to y = −radius (s = 8).
        // Each ring holds 16 cells of two triangles. The s = 0 pass and each h = 0 step repeat the
        // previous angle, so their triangles have zero area; the visible surface is 8 bands of 16
        // cells.
        float radius = _radius;
        float sin = 0;
        float cos = 1;
        const float steps = 8;
        for (int s = 0; s <= steps; ++s)
        {
            const float PI = Mathf.PI;

            float sin2 = Mathf.Sin(s * PI / steps);
            float cos2 = Mathf.Cos(s * PI / steps);
            float sin3 = 0;
            float cos3 = 1;

            const float segments = 16;
            for (int h = 0; h <= segments; ++h)
            {
                float sin4 = Mathf.Sin(TWOPI * h / segments);
                float cos4 = Mathf.Cos(TWOPI * h / segments);
                GL.Vertex3(sin * cos3 * radius, cos * radius, sin * sin3 * radius);
                GL.Vertex3(sin * cos4 * radius, cos * radius, sin * sin4 * radius);
                GL.Vertex3(sin2 * cos3 * radius, cos2 * radius, sin2 * sin3 * radius);
                
                GL.Vertex3(sin2 * cos3 * radius, cos2 * radius, sin2 * sin3 * radius);
                GL.Vertex3(sin * cos4 * radius, cos * radius, sin * sin4 * radius);
                GL.Vertex3(sin2 * cos4 * radius, cos2 * radius, sin2 * sin4 * radius);
                // The longitude is carried forward so the next cell shares this edge; the ring
                // values are carried the same way after the inner loop.
                sin3 = sin4;
                cos3 = cos4;
            }
            sin = sin2;
            cos = cos2;
        }

        GL.End();
        GL.PopMatrix();
    }

    public static void DrawQuad(Vector3 _position, float _size, Color _color)
    {
        InitMaterial();
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();
        
        GL.Begin(GL.TRIANGLES);
        GL.Color(_color);
        
        // The quad lies flat in local XZ (y = 0) and is centered on the position; size 2 spans −1
        // to 1 on both X and Z.
        float halfSize = _size * 0.5f;
        GL.Vertex3(-halfSize, 0, halfSize);
        GL.Vertex3(halfSize, 0, halfSize);
        GL.Vertex3(halfSize, 0, -halfSize);

        GL.Vertex3(-halfSize, 0, halfSize);
        GL.Vertex3(halfSize, 0, -halfSize);
        GL.Vertex3(-halfSize, 0, -halfSize);

        GL.End();
        GL.PopMatrix();
    }

    public static void DrawQuad(Vector3 _position, float _size, Texture2D _texture, Color _color)
    {
        InitMaterial(_texture);
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();
        
        GL.Begin(GL.TRIANGLES);
        GL.Color(_color);
        
        float halfSize = _size * 0.5f;
        // UV (0,0) sits at the −X,−Z corner and (1,1) at the +X,+Z corner.
        GL.TexCoord2(0, 1); GL.Vertex3(-halfSize, 0, halfSize);
        GL.TexCoord2(1, 1); GL.Vertex3(halfSize, 0, halfSize);
        GL.TexCoord2(1, 0); GL.Vertex3(halfSize, 0, -halfSize);

        GL.TexCoord2(0, 1); GL.Vertex3(-halfSize, 0, halfSize);        
        GL.TexCoord2(1, 0); GL.Vertex3(halfSize, 0, -halfSize);
        GL.TexCoord2(0, 0); GL.Vertex3(-halfSize, 0, -halfSize);

        GL.End();
        GL.PopMatrix();
    }

    public static void DrawQuad(Vector3 _position, float _sizeX, float _sizeY, Texture2D _texture, Color _color)
    {
        InitMaterial(_texture);
        GL.PushMatrix();
        GL.MultMatrix(Matrix4x4.TRS(_position, Quaternion.identity, Vector3.one));
        SetMaterial();
        
        GL.Begin(GL.TRIANGLES);
        GL.Color(_color);
        
        // Unlike the centered overloads, this quad starts at the position and grows along +X by
        // _sizeX and along +Z by _sizeY. For example, sizes 2 and 1 cover position to position +
        // (2, 0, 1).
        GL.TexCoord2(0, 1); GL.Vertex3(0, 0, _sizeY);
        GL.TexCoord2(1, 1); GL.Vertex3(_sizeX, 0, _sizeY);
        GL.TexCoord2(1, 0); GL.Vertex3(_sizeX, 0, 0);
        
        GL.TexCoord2(0, 1); GL.Vertex3(0, 0, _sizeY);        
        GL.TexCoord2(1, 0); GL.Vertex3(_sizeX, 0, 0);
        GL.TexCoord2(0, 0); GL.Vertex3(0, 0, 0);
        
        GL.End();
        GL.PopMatrix();
    }

    public static void DrawQuadGUI(Rect _rect)
    {
        InitTexture();
        // Must run from GUI code. The white texture lets the rectangle take the current GUI tint.
        GUI.DrawTexture(_rect, m_whiteTexture);
    }

    static void InitMaterial(Texture2D _texture = null)
    {
        if (m_material == null)
        {
            m_material = new Material(Shader.Find("Effects/Alpha"));
            // HideAndDontSave keeps the material out of the hierarchy and saved scenes, and exempt
            // from unused-asset unloading.
            m_material.hideFlags = HideFlags.HideAndDontSave;
            m_material.shader.hideFlags = HideFlags.HideAndDontSave;
        }
        // Set on every call, so an untextured draw passes null and clears any texture left by a
        // textured draw.
        m_material.SetTexture("_MainTex", _texture);
    }

    static void SetMaterial()
    {
        m_material.SetPass(0);
    }
    
    static void InitTexture()
    {
        if (m_whiteTexture == null)
        {
            m_whiteTexture = new Texture2D(1, 1);
            m_whiteTexture.SetPixel(0, 0, Color.white);
            m_whiteTexture.Apply();
        }
    }
    
    static void LineCircle(float _radius, Color _color)
    {
        GL.Begin(GL.LINES);
        GL.Color(_color);

        // With i running 0..32, the first pair is zero-length because both points are at
        // (radius,0,0). i = 32 closes the loop at angle 2π, which gives 32 real segments.
        const float steps = 32;
        Vector3 last = new Vector3(_radius, 0, 0);
        for (int i = 0; i <= steps; ++i)
        {
            GL.Vertex(last);
            float x = TWOPI * i / steps;
            last = new Vector3(Mathf.Cos(x) * _radius, 0, Mathf.Sin(x) * _radius);
            GL.Vertex(last);
        }
        GL.End();
    }
}
}
