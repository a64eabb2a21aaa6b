/*
 * Fades an "eagle vision" look in and out by blending desaturation, bloom settings, vignette
 * strength and the global shader float _EagleVisionAmount. On and Off only record a fade start
 * time and flip the IsActive/WasActive pair. The per-frame work runs in DrawIntoBloomCallback2,
 * which is hooked into FxBasicBloom.DrawIntoBloomCallback and evaluates the ease curves against
 * Timer real time. OnDestroy puts the defaults back and unhooks the callback.
 */
using UnityEngine;
using SolraDor.Utils;
using SolraDor.Debug;
using Database;

public class EffectEagleVision : EffectBase
{
	#region AcceperVariables

	/// <summary>
	/// m_OldBloomSettings is the zero end of LerpBloom and m_EagleVisionBloomSettings is the full
	/// end.
	/// </summary>
	private BloomSettingsInterface   m_OldBloomSettings;
	private BloomSettingsInterface 	 m_EagleVisionBloomSettings;
	/// <summary>
	/// The state is read as a pair with IsActive. Active and not WasActive means easing in; both
	/// true means fully on; only WasActive means easing out; neither means off.
	/// </summary>
	private bool            		 WasActive			= false;
	public float                     EaseInTime         = 1.0f;
	public float                     EaseOutTime        = 1.0f;

	/// <summary>
	/// IsActive starts true, so On does nothing until Off has cleared it.
	/// </summary>
	private bool					 IsActive			= true;

	private AnimationCurve           m_EaseInCurve;
	private AnimationCurve           m_EaseOutCurve;
	/// <summary>
	/// This holds the Timer real time at which the current ease began. Each curve is evaluated at
	/// the seconds elapsed since this value.
	/// </summary>
	private float                    m_FadeStart        = 0.0f;

	public float                     DefaultDesaturation = 0.25f;
	public float                     EffectDesaturation  = 1.0f;

	private DesaturationSettings          m_DesaturationSettings;
	private BloomSettingsInterface        m_BloomSettings;
	private CombinedPostEffect            m_Effect;

	private GameObject                    m_CopyCamGo;
	private Camera                        m_CopyCam;
	
	#endregion

	/// <summary>
	/// Fixes the target bloom look and builds the curves from the ease times as they are when the
	/// constructor runs.
	/// </summary>
	public EffectEagleVision() : base()
	{
		m_EagleVisionBloomSettings = new CustomBloomSettings();
		m_EagleVisionBloomSettings.Iterations = 1;
		m_EagleVisionBloomSettings.Size = 2.0f;
		m_EagleVisionBloomSettings.Blur = BloomSettings.BlurType.Fast;
		m_EagleVisionBloomSettings.Downsample = BloomSettings.DownsampleType.HalfLinear;
		m_EagleVisionBloomSettings.Exponent = Vector4.one;
		m_EagleVisionBloomSettings.Intensity = new Vector4(0.3014890f, 0.3014890f, 0.3014890f, 0.3014890f);
		m_EagleVisionBloomSettings.Ordering = BloomSettings.Order.BlurDownsample;
		m_EagleVisionBloomSettings.BloomResolution = BloomSettings.Resolution.Half;
		m_EagleVisionBloomSettings.Threshold = new Vector4(0.5024816f, 0.5024816f, 0.5024816f, 0.5024816f);

		UpdateCurves();
	}

	/// <summary>
	/// The ease-in curve rises from 0 to 1 over EaseInTime seconds, and the ease-out curve falls
	/// from 1 to 0 over EaseOutTime seconds.
	/// </summary>
	private void UpdateCurves()
	{
		m_EaseInCurve  = AnimationCurve.EaseInOut(0.0f, 0.0f, EaseInTime, 1.0f);
		m_EaseOutCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, EaseOutTime , 0.0f);
	}

	/// <summary>
	/// Copies field by field into a new CustomBloomSettings, so the destination is a separate
	/// object from the source.
	/// </summary>
	private static void CopyBoomSettings(out BloomSettingsInterface _destination, BloomSettingsInterface _source)
	{
		_destination = new CustomBloomSettings();
		_destination.Iterations = _source.Iterations;
		_destination.Size = _source.Size;
		_destination.Blur = _source.Blur;
		_destination.Downsample = _source.Downsample;
		_destination.Exponent = _source.Exponent;
		_destination.Intensity = _source.Intensity;
		_destination.Ordering = _source.Ordering ;
		_destination.BloomResolution = _source.BloomResolution;
		_destination.Threshold = _source.Threshold;
	}

	/// <summary>
	/// Discrete fields cannot blend, so they switch from the old values to the eagle-vision values
	/// at the halfway point. Numeric fields interpolate. For example, at _value 0.3 the old
	/// discrete settings stay and Size becomes old + 0.3 × (2 − old).
	/// </summary>
	private void LerpBloom(float _value, ref BloomSettingsInterface _settings)
	{
		if (_value < 0.5f)
		{
			_settings.Iterations = m_OldBloomSettings.Iterations;
			_settings.Blur = m_OldBloomSettings.Blur;
			_settings.Downsample = m_OldBloomSettings.Downsample;
			_settings.Ordering = m_OldBloomSettings.Ordering;
			_settings.BloomResolution = m_OldBloomSettings.BloomResolution;
		}
		else
		{
			_settings.Iterations = m_EagleVisionBloomSettings.Iterations;
			_settings.Blur = m_EagleVisionBloomSettings.Blur;
			_settings.Downsample = m_EagleVisionBloomSettings.Downsample;
			_settings.Ordering = m_EagleVisionBloomSettings.Ordering;
			_settings.BloomResolution = m_EagleVisionBloomSettings.BloomResolution;
		}

		_settings.Size = Mathf.Lerp(m_OldBloomSettings.Size, m_EagleVisionBloomSettings.Size, _value);
		_settings.Intensity = Vector4.Lerp(m_OldBloomSettings.Intensity, m_EagleVisionBloomSettings.Intensity, _value);
		_settings.Exponent = Vector4.Lerp(m_OldBloomSettings.Exponent, m_EagleVisionBloomSettings.Exponent, _value);
		_settings.Threshold = Vector4.Lerp(m_OldBloomSettings.Threshold, m_EagleVisionBloomSettings.Threshold, _value);
	}

	/// <summary>
	/// Restores default desaturation and the old bloom (amount 0), clears the vignette and shader
	/// amount, then unhooks the callback before the base teardown.
	/// </summary>
	public override void OnDestroy()
	{
		SetPostEffectParams(DefaultDesaturation, 0.0f);

		if (Camera.main != null)
		{
			Vignette v = Camera.main.GetComponent<Vignette>();
			v.SetVignetteColor(Vignette.Type.EagleVision, Color.black, 0.0f);
		}

		Shader.SetGlobalFloat("_EagleVisionAmount", 0.0f);

		Object.Destroy(m_CopyCamGo);

		DisconnectDelegate();
		base.OnDestroy();
	}

	/// <summary>
	/// Restarts the ease-in from now. It also captures the current desaturation as the value to
	/// blend from and later return to.
	/// </summary>
	public override void On()
	{
		if (IsActive)
			return;

		EffectManager.Instance.RegisterEffect(this);

		IsActive = true;
		WasActive = false;
		m_FadeStart = Singleton<Timer>.Instance.realTime;

		if (m_DesaturationSettings != null)
			DefaultDesaturation = m_DesaturationSettings.desaturation;

		ConnectDelegate();
	}


	/// <summary>
	/// Starts the ease-out curve from full strength at the current time, whatever point an ease-in
	/// had reached.
	/// </summary>
	public override void  Off()
	{
		if (IsActive || WasActive)
		{
			IsActive = false;

			WasActive = true;
			m_FadeStart = Singleton<Timer>.Instance.realTime;
		}
	}



	public override void Trigger()
	{
		EffectManager.Instance.RegisterEffect(this);
	}

	/// <summary>
	/// Removing the handler before adding it means repeated On calls leave only one subscription.
	/// </summary>
	private void ConnectDelegate()
	{
		 FxBasicBloom.DrawIntoBloomCallback -= DrawIntoBloomCallback2;
		 FxBasicBloom.DrawIntoBloomCallback += DrawIntoBloomCallback2;
	}

	private void DisconnectDelegate()
	{
		FxBasicBloom.DrawIntoBloomCallback -= DrawIntoBloomCallback2;
	}

	private void SetPostEffectParams(float _desaturation, float _amount)
	{
		if (m_DesaturationSettings != null)
		{
			m_DesaturationSettings.desaturation = _desaturation;
		}

		if (m_BloomSettings != null)
		{
			LerpBloom(_amount, ref m_BloomSettings);
		}

		if (m_Effect)
		{
			m_Effect.Refresh(true);
		}
	}

	/// <summary>
	/// Runs during the bloom pass and publishes the eased amount each time. The texture argument is
	/// not used.
	/// </summary>
	private void DrawIntoBloomCallback2(RenderTexture _bloomTexture)
	{
		float value = DoEaseInOut();

		Shader.SetGlobalFloat("_EagleVisionAmount", value);

	}

	private static void ExitRenderingToBloom(ref RenderBuffer rt, ref RenderBuffer rz)
	{
		Graphics.SetRenderTarget(rt, rz);
	}

	/// <summary>
	/// Saves the current colour and depth buffers before redirecting to the bloom texture.
	/// ExitRenderingToBloom must be given these buffers afterwards to restore them.
	/// </summary>
	private static void EnterRenderingToBloom(RenderTexture _bloomTexture, out RenderBuffer rt, out RenderBuffer rz)
	{
		rt = Graphics.activeColorBuffer;
		rz = Graphics.activeDepthBuffer;
		Graphics.SetRenderTarget(_bloomTexture);
	}

	/// <summary>
	/// When fully on, this returns 1 without touching the post effects. When fully off, it returns
	/// 0.
	/// </summary>
	private float DoEaseInOut()
	{
		float value = 0.0f;

		if (IsActive)
		{
			value = 1.0f;

			if (!WasActive)
			{
				value = DoEaseIn();
			}
		}
		else if (WasActive)
		{
			value = DoEaseOut();
		}
		

		return value;
	}

	private float DoEaseIn()
	{
		float value = m_EaseInCurve.Evaluate(Singleton<Timer>.Instance.realTime - m_FadeStart);

		// Once the curve is nearly at 1, it switches to the steady fully-on state, so later frames
		// skip this work.
		if (value > 0.99f)
		{
			WasActive = true;
		}

		// For example, with Default 0.25, Effect 1.0 and value 0.5, desaturation = 0.125 + 0.5 =
		// 0.625.
		float desaturation = DefaultDesaturation * (1 - value) + EffectDesaturation * value;
		Profiling.Start("EffectEagleVision.SetPostEffectParams", float.MaxValue);
		SetPostEffectParams(desaturation, value);
		Profiling.Stop();
		Vignette v = Camera.main.GetComponent<Vignette>();
		v.SetVignetteColor(Vignette.Type.EagleVision, Color.black, value);

		

		return value;
	}

	private float DoEaseOut()
	{
		float value = m_EaseOutCurve.Evaluate(Singleton<Timer>.Instance.realTime - m_FadeStart);

		float desaturation = DefaultDesaturation * (1 - value) + EffectDesaturation * value;

		// Clearing WasActive at zero ends the fade, so later frames return 0 and leave the post
		// effects alone.
		if (Mathf.Approximately(value, 0.0f))
		{
			WasActive = false;
		}

		SetPostEffectParams(desaturation, value);

		Vignette v = Camera.main.GetComponent<Vignette>();
		v.SetVignetteColor(Vignette.Type.EagleVision, Color.black, value);

		return value;
	}
}
