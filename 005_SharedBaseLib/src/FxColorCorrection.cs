/*
 * Applies a color grading lookup built from curves in the scene's ColorCorrectionSettings. Reset
 * finds the settings and, on a full reset, rebuilds the lookup texture. ExecuteOrSkip binds the
 * texture with its translate and scale vector and chooses full or faded correction from Intensity.
 */
using UnityEngine;

public class FxColorCorrection : BasePostFx
{
	public Texture2D lutTexture {
		get{ return m_lutTexture;}
	}

    public float Intensity
    {
        get
        { 
            return m_Intensity; 
        }

        // Clamped to 0..1, so values outside that range are stored as the nearest bound.
        set
        {
            m_Intensity = Mathf.Clamp01(value);
        }
    }

	ColorCorrectionSettings m_Settings;
	Texture2D m_lutTexture;
	float m_Intensity = 1;

	int m_LutTexId;
	int m_LutTranslateScaleId;
	int m_ColorCorrectionIntensityId;

	public FxColorCorrection()
		: base()
	{
		m_LutTexId = Shader.PropertyToID("_LutTex");

		m_LutTranslateScaleId = Shader.PropertyToID("_LutTranslateScale");
		m_ColorCorrectionIntensityId = Shader.PropertyToID("_ColorCorrectionIntensity");
	}

	public override void Reset( bool _skipExpensive )
	{
		if( m_Settings == null || !_skipExpensive )
			m_Settings = UnityEngine.Object.FindObjectOfType( typeof(ColorCorrectionSettings) ) as ColorCorrectionSettings;

		// Recalculate activity
		IsActive = m_Settings != null;

		// The texture is only regenerated on a full reset, so curve edits appear after
		// Refresh(false).
		if( !_skipExpensive && IsActive )
			RefreshTexture( m_Settings );
	}

    public override void ExecuteOrSkip( Material _ComboPass )
	{
        bool active = IsActive;
        active &= m_Settings != null;

        if (!active)
        {
            _ComboPass.DisableKeyword("COLORCORRECT_ON");
            _ComboPass.DisableKeyword("COLORCORRECT_FADING_ON");
            return;
        }

        // For a 16-wide texture the vector is (0.03125, 0.9375): inputs 0..1 map to
        // 0.03125..0.96875, the centers of the first and last texels.
        if (m_lutTexture != null)
        {
            float dim = m_lutTexture.width;
            float invDim = (dim - 1.0f);

            _ComboPass.SetTexture(m_LutTexId, m_lutTexture);
            _ComboPass.SetVector(m_LutTranslateScaleId, new Vector4((0.5f / dim), (1.0f / dim) * invDim));
        }

        // Below 0.999 the fading variant blends by m_Intensity; at or above it the plain variant
        // is used and no intensity is sent.
        if (m_Intensity < 0.999f)
        {
            _ComboPass.EnableKeyword("COLORCORRECT_FADING_ON");
            _ComboPass.DisableKeyword("COLORCORRECT_ON");
            _ComboPass.SetFloat( m_ColorCorrectionIntensityId, m_Intensity );
        }
        else
        {
            _ComboPass.EnableKeyword("COLORCORRECT_ON");
            _ComboPass.DisableKeyword("COLORCORRECT_FADING_ON");
        }
	}
	//3D テクスチャだと動かないらしいので2Dで代用
	void RefreshTexture( ColorCorrectionSettings settings )
	{
		// Destroys the previous texture before allocating the new one.
		if( m_lutTexture != null )
			UnityEngine.Object.DestroyImmediate( m_lutTexture );

		// Rows step the red and global curves, columns step the green, blue and global curves; for
		// size 16 the step is 1/15, so inputs cover 0 to 1 inclusive. A lutSize of at least 2
		// keeps the step finite.
		int size = settings.lutSize;
		Color[] arr = new Color[size*size];
		float step = 1/(size - 1.0f);

		m_lutTexture = new Texture2D(size, size, TextureFormat.ARGB32, false);
		m_lutTexture.wrapMode = TextureWrapMode.Clamp;
		m_lutTexture.filterMode = FilterMode.Bilinear;

		for (int yy = 0; yy < size; ++yy)
		{
        	for (int xx = 0; xx < size; ++xx)
			{
				//0.0~1.0
				float r = (float)yy * step;
				float g = (float)xx * step;

				float rl = settings.red.Evaluate(r);
				float rg = settings.green.Evaluate(g);
				float rb = settings.blue.Evaluate(g);

				float gglobal = settings.@global.Evaluate(r);
				float gglobal2 = settings.@global.Evaluate(g);

				// Additive global grading
				rl += gglobal - r;
				// Each channel adds the global curve's offset from identity, so an identity global
				// curve leaves the channel curves unchanged.
				rg += gglobal2 - g;
				rb += gglobal2 - g;

				// SetPixels fills row by row, so index yy + xx*size puts the red input along
				// texture x and the green/blue input along y; alpha repeats blue.
				arr[yy + xx * size] = new Color(rl, rg, rb, rb);
			}
		}

		m_lutTexture.SetPixels(arr);
		m_lutTexture.Apply();
	}
}
