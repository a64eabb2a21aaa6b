/*
 * Runs a fixed list of post effects as one combined image pass on the camera. Start creates the
 * shared combo material and calls Refresh so each effect finds its scene settings. Each frame
 * OnRenderImage has the active effects Prepare from the source. Every effect then sets or clears
 * its keywords and parameters on the shared material, a single Blit applies it, and the active
 * effects release their temporary textures. When no effect is active the source is copied
 * unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[ExecuteInEditMode]
public class CombinedPostEffect : MonoBehaviour
{
    private List<BasePostFx> m_AvailableFx;

    private Material m_ComboPostFxMaterial;

    /// <summary>
    /// IsSupported requires the current quality level index to be at least this value.
    /// </summary>
    public const int kMinRequiredQualityLevel = 2;

    /// <summary>
    /// Compares exact runtime types, so an effect whose type only derives from T is not returned;
    /// null when none matches.
    /// </summary>
    public T FindFx<T>() where T : BasePostFx
    {
        var typeToLookFor = typeof(T);
        foreach (var fx in AvailableFx)
        {
            if (typeToLookFor == fx.GetType()) return fx as T;
        }
        return null;
    }

    public static bool IsSupported()
    {
        bool supported = QualitySettings.GetQualityLevel() >= kMinRequiredQualityLevel;
        supported &= SystemInfo.supportsImageEffects;
        supported &= SystemInfo.supportsRenderTextures;
        supported &= SystemInfo.npotSupport != NPOTSupport.None;

        // The shader is looked up only after all four platform checks pass.
        if (supported)
        {
            var shader = Shader.Find("Hidden/PostFxComboPass");
            supported &= shader.isSupported;
        }

        return supported;
    }

    void Start()
    {
Debug.Log("CombinedPostEffect::Start");

        var shader = Shader.Find("Hidden/PostFxComboPass");
        m_ComboPostFxMaterial = new Material(shader);

        Refresh();
    }

    /// <summary>
    /// Forwards the flag to each effect's Reset; the effects shown keep already found settings and
    /// materials when it is true.
    /// </summary>
    public void Refresh( bool _skipExpensive = false )
    {
        foreach (var fx in AvailableFx)
        {
            fx.Reset( _skipExpensive );
        }
    }

    /// <summary>
    /// Built on first access in this fixed order, which is also the order of Prepare, ExecuteOrSkip
    /// and release each frame. The read-only wrapper stops callers from adding or removing effects.
    /// </summary>
    public ReadOnlyCollection<BasePostFx> AvailableFx
    {
        get
        {
            if (m_AvailableFx == null)
            {
                m_AvailableFx = new List<BasePostFx>();

                m_AvailableFx.Add(new FxBasicBloom());
                m_AvailableFx.Add(new FxColorCorrection());
                m_AvailableFx.Add(new FxDesaturation());
                m_AvailableFx.Add(new FxThunderstorm());
            }

            return m_AvailableFx.AsReadOnly();
        }
    }


    void OnRenderImage(RenderTexture _src, RenderTexture _dst)
    {
        int fxCount = AvailableFx.Count;

        bool hasActiveFx = false;
        for (int i = 0; i < fxCount; i++)
        {
            if (AvailableFx[i].IsActive)
            {
                hasActiveFx = true;
                AvailableFx[i].Prepare( _src );
            }
        }

        if (!hasActiveFx)
        {
            Graphics.Blit(_src, _dst);
            return;
        }

        _src.filterMode = FilterMode.Bilinear;

        // Every effect runs here, active or not, so inactive ones clear keywords they may have
        // left enabled on the shared material.
        for (int i = 0; i < fxCount; i++)
        {
            AvailableFx[i].ExecuteOrSkip(m_ComboPostFxMaterial);
        }

        Graphics.Blit(_src, _dst, m_ComboPostFxMaterial);

        // Only active effects release, matching the set that ran Prepare above.
        for (int i = 0; i < fxCount; i++)
        {
            if( AvailableFx[i].IsActive )
                AvailableFx[i].ReleaseTemporaries();
        }
    }
}
