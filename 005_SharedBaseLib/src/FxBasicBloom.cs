/*
 * Builds a blurred bloom texture from the source and hands it to the combined pass. Reset finds
 * the scene's BloomSettings and creates the isolation and blur materials. Prepare isolates bright
 * parts into a reduced-size temporary texture, lets an optional callback draw into it, then blurs
 * it over several iterations. ExecuteOrSkip binds the result and picks BLOOM_FIRST or BLOOM_LAST
 * from the settings order, and ReleaseTemporaries frees the texture after the combined blit.
 * Prepare reads m_Settings without a null check, so it relies on only being called while IsActive.
 */
using System;
using UnityEngine;

public class FxBasicBloom : BasePostFx
{
	/// <summary>
	/// Static, so one callback applies to every bloom instance; it receives the isolated texture
	/// before any blur pass.
	/// </summary>
	public delegate void TDrawIntoBloomCallback( RenderTexture _bloomTexture );
	public static TDrawIntoBloomCallback DrawIntoBloomCallback { get; set; }

    BloomSettings m_Settings;

    Material m_MatIteration;
    Material m_MatIsolation;

    int m_ParameterId;
    int m_BloomTexId;

    int m_ThresholdId;
    int m_IntensityId;
    int m_ExponentId;

    RenderTexture m_BloomRt;

    /// <summary>
    /// Property IDs are resolved once here so per-frame material calls skip string lookups.
    /// </summary>
    public FxBasicBloom()
        : base()
    {
        m_ParameterId = Shader.PropertyToID("_Parameter");

        m_BloomTexId = Shader.PropertyToID("_BloomTex");

        m_ThresholdId = Shader.PropertyToID("_Threshold");
        m_IntensityId = Shader.PropertyToID("_Intensity");
        m_ExponentId = Shader.PropertyToID("_Exponent");
    }

    /// <summary>
    /// With _skipExpensive true, settings and materials are only created when missing; with false
    /// all three are found or created again.
    /// </summary>
    public override void Reset( bool _skipExpensive )
    {
        if (m_Settings == null || !_skipExpensive)
            m_Settings = UnityEngine.Object.FindObjectOfType(typeof(BloomSettings)) as BloomSettings;

        if (m_MatIteration == null || !_skipExpensive)
        {
            var shader1 = Shader.Find("Hidden/LqBlurIteration");
            m_MatIteration = new Material(shader1);
        }

        if (m_MatIsolation == null || !_skipExpensive)
        {
            var shader2 = Shader.Find("Hidden/LqBlurIsolation");
            m_MatIsolation = new Material(shader2);
        }

        // Recalculate activity
        IsActive = m_Settings != null;
    }

    public override void Prepare( RenderTexture _src )
    {
        // Scales blurSize by 0.25 for Low, 0.5 for Medium and 1 for any other resolution.
        float resolutionDivisor =
            ( m_Settings.resolution == BloomSettings.Resolution.Low ? 0.25f
            : ( m_Settings.resolution == BloomSettings.Resolution.Medium ? 0.5f
            : 1f ) );

        m_MatIteration.SetFloat( m_ParameterId, m_Settings.blurSize * resolutionDivisor );

        m_MatIsolation.SetVector( m_ThresholdId, m_Settings.threshold );
        m_MatIsolation.SetVector( m_IntensityId, m_Settings.intensity );
        m_MatIsolation.SetVector( m_ExponentId, m_Settings.exponent);

        // A 1920x1080 source gives 480x270 at Medium and 240x135 at Low; integer division
        // truncates odd sizes.
        int divisor =
            ( m_Settings.resolution == BloomSettings.Resolution.Low ? 8
            : ( m_Settings.resolution == BloomSettings.Resolution.Medium ? 4
            : 2 ) );

        var rtWidth = _src.width / divisor;
        var rtHeight = _src.height / divisor;
        m_BloomRt = RenderTexture.GetTemporary( rtWidth, rtHeight, 0, _src.format );
        m_BloomRt.filterMode = FilterMode.Bilinear;

        // Exactly one keyword of the pair is enabled so only one shader variant applies.
        if( m_Settings.downsampleType == BloomSettings.DownsampleType.DownsampleOn )
        {
            m_MatIsolation.EnableKeyword( "DOWNSAMPLE_ON" );
            m_MatIsolation.DisableKeyword( "DOWNSAMPLE_OFF" );
        }
        else
        {
            m_MatIsolation.EnableKeyword( "DOWNSAMPLE_OFF" );
            m_MatIsolation.DisableKeyword( "DOWNSAMPLE_ON" );
        }

        Graphics.Blit(_src, m_BloomRt, m_MatIsolation);

        // Runs after isolation and before blurring, so anything drawn here is blurred along with
        // the bright areas.
        if (DrawIntoBloomCallback != null)
        {
            DrawIntoBloomCallback( m_BloomRt );
        }

        if (m_Settings.blurType == BloomSettings.BlurType.Sgx)
        {
            m_MatIteration.EnableKeyword("SGX_ON");
        }
        else
        {
            m_MatIteration.DisableKeyword("SGX_ON");
        }


        var offsetsMultiplier =
            ( m_Settings.blurType == BloomSettings.BlurType.Standard ? 1f
            : ( m_Settings.blurType == BloomSettings.BlurType.Sgx ? 1f
            : 1f) );

        // Each iteration runs pass 0 then pass 1 through fresh temporaries, releasing the previous
        // texture so only the latest stays in m_BloomRt. With blurSize 2 at Medium, iteration i
        // sets the parameter to 1 + i. Zero iterations leaves the isolated texture as the result.
        for (int i = 0; i < m_Settings.blurIterations; i++)
        {
            m_MatIteration.SetFloat(m_ParameterId, m_Settings.blurSize * resolutionDivisor + i * offsetsMultiplier);

            RenderTexture rt2 = RenderTexture.GetTemporary(rtWidth, rtHeight, 0, _src.format);
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(m_BloomRt, rt2, m_MatIteration, 0);
            RenderTexture.ReleaseTemporary(m_BloomRt);
            m_BloomRt = rt2;

            rt2 = RenderTexture.GetTemporary( rtWidth, rtHeight, 0, _src.format );
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(m_BloomRt, rt2, m_MatIteration, 1);
            RenderTexture.ReleaseTemporary(m_BloomRt);
            m_BloomRt = rt2;
        }
    }

    public override void ExecuteOrSkip( Material _ComboPass )
    {
        // Both keywords are cleared first, so an inactive bloom leaves neither enabled.
        _ComboPass.DisableKeyword( "BLOOM_FIRST" );
        _ComboPass.DisableKeyword( "BLOOM_LAST" );

        if( IsActive && m_Settings != null )
        {
            if (m_Settings.order == BloomSettings.Order.Pre)
            {
                _ComboPass.EnableKeyword( "BLOOM_FIRST" );
            }
            else
            {
                _ComboPass.EnableKeyword( "BLOOM_LAST" );
            }

            _ComboPass.SetTexture( m_BloomTexId, m_BloomRt );
        }
    }

    /// <summary>
    /// Must run after the combined Blit that samples m_BloomRt.
    /// </summary>
    public override void ReleaseTemporaries()
    {
        if (m_BloomRt != null)
        {
            RenderTexture.ReleaseTemporary(m_BloomRt);
        }
    }
}
