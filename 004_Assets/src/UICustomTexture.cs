/*
 * Keeps a private copy of mMat for rendering. The getter creates the copy on first read. The
 * setter resets the shader and mPMA and replaces the copy. OnDisable destroys the copy so that the
 * next read builds a fresh one.
 */
using System;
using UnityEngine;

/// <summary>
/// UITexture that renders with its own copy of the assigned material.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI UICustomTexture")]
public class UICustomTexture : UITexture
{
    [NonSerialized]
    private Material m_dynamicMaterial;
    /// <summary>
    /// Material used by this texture.
    /// </summary>
    public override Material material
    {
        get
        {
            if (m_dynamicMaterial == null && mMat != null)
            {
                m_dynamicMaterial = new Material(mMat);
            }
            return m_dynamicMaterial;
        }
        set
        {
            if (mMat != value)
            {
                RemoveFromPanel();
                mShader = null;
                mMat = value;
                mPMA = -1;
                NGUITools.DestroyImmediate(m_dynamicMaterial);
                // A null material leaves no copy.
                m_dynamicMaterial = mMat != null ? new Material(mMat) : null;
                MarkAsChanged();
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        NGUITools.DestroyImmediate(m_dynamicMaterial);
        m_dynamicMaterial = null;
    }
}
