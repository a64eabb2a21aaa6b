using AcierProtocol;
using UnityEngine;

/// <summary>
/// Fades the renderers under its object in or out through the alpha of their _FadeColor over
/// FadeDuration seconds; a finished fade out leaves them disabled. OnFadeDoneCallback runs at the end.
/// </summary>
public class ObjectFade : MonoBehaviour
{
	public delegate void FadeDoneCallback(GameObject _gameObject, MonoBehaviour _fadeBehaviour);

	public class Description
	{
		public bool fadeIn;
		public EFadeMode fadeMode;
		public float fadeDuration;
		public FadeDoneCallback onFadeDoneCallback;
	}

	private const string kFadeColor = "_FadeColor";

	private bool m_fadeIn = true;
	private float m_elapsedTime;

	public float FadeDuration = 1f;
	public EFadeMode FadeMode;
	public FadeDoneCallback OnFadeDoneCallback;

	public bool FadeInProgress { get; set; }

	/// <summary>
	/// Set when a fade has run to its end.
	/// </summary>
	public bool FadeDone { get; private set; }

	public static bool CanBeFaded(Material _mat)
	{
		return _mat != null && _mat.HasProperty(kFadeColor);
	}

	public void InitFromDescription(Description _desc)
	{
		m_fadeIn = _desc.fadeIn;
		FadeMode = _desc.fadeMode;
		FadeDuration = _desc.fadeDuration;
		OnFadeDoneCallback = _desc.onFadeDoneCallback;
	}

	public Description GetDescription()
	{
		return new Description { fadeIn = m_fadeIn, fadeMode = FadeMode, fadeDuration = FadeDuration, onFadeDoneCallback = OnFadeDoneCallback };
	}

	public void FadeIn()
	{
		Reset(true, true);
	}

	public void FadeOut()
	{
		Reset(false, true);
	}

	/// <summary>
	/// Starts from the faded-out end for a fade in, from the visible end for a fade out; the fade
	/// runs only when _startAnimation is set.
	/// </summary>
	public void Reset(bool _fadeIn, bool _startAnimation)
	{
		m_fadeIn = _fadeIn;
		m_elapsedTime = _fadeIn ? 0f : FadeDuration;
		ReenableRenderers();
		SetAlpha(_fadeIn ? 0f : 1f);
		FadeInProgress = _startAnimation;
		FadeDone = false;
	}

	public void ReenableRenderers()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
			renderer.enabled = true;
	}

	private void Update()
	{
		if (!FadeInProgress)
			return;
		m_elapsedTime += m_fadeIn ? Time.deltaTime : -Time.deltaTime;
		SetAlpha(FadeDuration > 0f ? Mathf.Clamp01(m_elapsedTime / FadeDuration) : (m_fadeIn ? 1f : 0f));
		if (m_fadeIn ? m_elapsedTime >= FadeDuration : m_elapsedTime <= 0f)
		{
			FadeInProgress = false;
			FadeDone = true;
			if (!m_fadeIn)
			{
				foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
					renderer.enabled = false;
			}
			if (OnFadeDoneCallback != null)
				OnFadeDoneCallback(gameObject, this);
		}
	}

	private void SetAlpha(float _alpha)
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			foreach (Material material in renderer.materials)
			{
				if (!CanBeFaded(material))
					continue;
				Color color = material.GetColor(kFadeColor);
				color.a = _alpha;
				material.SetColor(kFadeColor, color);
			}
		}
	}
}
