/*
 * Places pooled on-screen icons over world positions and keeps icons whose target is off screen or
 * behind the camera pinned to the screen edge. Preload fills a shared pool and must run before
 * Get. Get hands out an inactive instance bound to an icon attachment, and Release returns it.
 * Each frame, LateUpdate projects the attachment's position and applies scale and alpha. SetIcon
 * swaps the material taken from IconManager and recomputes the pixel size from that material's
 * texture width and the DPI factor.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.UI.Ingame;
using Assets.Scripts.UI.NGUIExtentions;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

public class IconDisplay : MonoBehaviour
{
	/// <summary>
	/// Static and shared by every instance: while true, LateUpdate passes alpha 0 to SetAlpha
	/// instead of Alpha.
	/// </summary>
	public static bool ForceInvisible = true;
	private static GameObject Pool;

	private static Object Prefab;

	private static BBList<IconDisplay> Instances;
	private static int TintColorId;
	private static int IconId;
	private static int AlphaId;
	private float m_scale = 1f;
	private float m_iconSize = 128f;
	private float m_texSize = 128f;
	private float m_iconAlphaOffsetSize = 30f;
	private float m_texAlphaOffsetSize = 30f;
	private float m_alpha = 1f;
	private IconAttachment m_iconAttachment;
	private IconMaterial m_icon;
	private bool m_isOnBorder;
	private bool m_dirtyAlpha = true;
	private bool m_destroyMaterials;
	private UIPlayAudio m_audioClick;
	private UIPlayAudio m_audioClickDeny;
	private readonly float[] m_fadeScale = new float[] { 0.7f, 0.0f };
	/// <summary>
	/// Starts as the opposite of ForceInvisible's value at construction, so the first LateUpdate
	/// sees a difference and marks alpha dirty unless the flag changed in between.
	/// </summary>
	private bool m_ownOverrideValue = !ForceInvisible;
	private static bool NeedInitShaderPropertyIDs = true;

	public static ReadOnlyCollection<IconDisplay> ReadOnlyInstances => Instances == null ? null : Instances.AsReadOnly();
	public IconAttachment IconAttachment => m_iconAttachment;

	public override string ToString()
	{
		string text = string.Empty;
		text += " IconSize: " + m_iconSize;
		text += " Pos: " + transform.localPosition;
		return text + " localScale: " + transform.localScale;
	}

	/// <summary>
	/// Caches the shader property IDs only once, finds the pool object under the object tagged
	/// UiIconCamera, and pre-creates five instances there.
	/// </summary>
	public static void Preload()
	{
		Prefab = Resources.Load("UI/Combat/IconDisplay");
		if (NeedInitShaderPropertyIDs)
		{
			TintColorId = Shader.PropertyToID("_TintColor");
			IconId = Shader.PropertyToID("_icon");
			AlphaId = Shader.PropertyToID("_alpha");
			NeedInitShaderPropertyIDs = false;
		}
		GameObject gameObject = GameObject.FindGameObjectWithTag("UiIconCamera");
		Pool = gameObject.FindDirectChildByName(Constants.IconPoolTag);
		Instances = new BBList<IconDisplay>(5);
		for (int i = 0; i < 5; i++)
		{
			CreateIconDisplay();
		}
	}

	public static void Unload()
	{
		Prefab = null;
		Instances = null;
		Pool = null;
	}

	/// <summary>
	/// Reuses the first inactive pooled instance or creates a new one. Setting AdditionalScale to 0
	/// means the new icon starts at its plain size, with no fade-in enlargement.
	/// </summary>
	public static IconDisplay Get(IconAttachment _target)
	{
		IconDisplay iconDisplay = Instances.Find((IconDisplay _d) => !_d.gameObject.activeSelf);
		if (iconDisplay == null)
		{
			iconDisplay = CreateIconDisplay();
		}
		iconDisplay.gameObject.layer = ((!_target.IsInteractable) ? Layers.NonInteractableUiLayer : Layers.InteractableUiLayer);
		iconDisplay.gameObject.SetActive(true);
		iconDisplay.m_iconAttachment = _target;
		iconDisplay.AdditionalScale = 0f;
		return iconDisplay;
	}

	private static IconDisplay CreateIconDisplay()
	{
		GameObject gameObject = Object.Instantiate(Prefab) as GameObject;
		gameObject.transform.parent = Pool.transform;
		IconDisplay iconDisplay = gameObject.GetComponent<IconDisplay>();
		Instances.Add(iconDisplay);
		return iconDisplay;
	}

	public void UpdateInteractableLayer()
	{
		gameObject.layer = ((!m_iconAttachment.IsInteractable) ? Layers.NonInteractableUiLayer : Layers.InteractableUiLayer);
	}

	/// <summary>
	/// Deactivating the object is what makes it reusable, because Get only picks inactive
	/// instances.
	/// </summary>
	public void Release()
	{
		m_iconAttachment = null;
		gameObject.SetActive(false);
		m_dirtyAlpha = true;
	}

	public bool IsOnBorder => m_isOnBorder;

	private void DestroyInstancedMaterial()
	{
		if (m_destroyMaterials)
		{
			GetComponent<Renderer>().material.DestroyAuto();
		}
		m_destroyMaterials = false;
		m_alpha = 1f;
		m_dirtyAlpha = true;
	}

	/// <summary>
	/// Returns early for the same icon, so any instanced material and alpha are kept. The texture
	/// size comes from the material's _icon texture width, or from the reference size when the
	/// material has none.
	/// </summary>
	public void SetIcon(IconMaterial _icon)
	{
		if (_icon == m_icon)
		{
			return;
		}
		DestroyInstancedMaterial();
		m_icon = _icon;
		GetComponent<Renderer>().sharedMaterial = Singleton<IconManager>.Instance.GetMaterial(m_icon);
		if (GetComponent<Renderer>().material.HasProperty(IconId))
		{
			Texture texture = GetComponent<Renderer>().material.GetTexture(IconId);
			m_texSize = texture.width;
		}
		else
		{
			m_texSize = UIUtil.ReferenceIconSize;
		}
		UpdateScale();
		UpdateParameters();
	}

	public IconMaterial GetIcon()
	{
		return m_icon;
	}

	public bool OnTap(NavMeshAgent _agent)
	{
		if (m_iconAttachment.OnTap(_agent))
		{
			if (m_audioClick != null)
			{
				m_audioClick.Play();
			}
			return true;
		}
		if (m_audioClickDeny != null)
		{
			m_audioClickDeny.Play();
		}
		return false;
	}

	/// <summary>
	/// Enlarges the icon by the stored amount and shrinks it linearly to nothing over 0.25 s from
	/// the moment it was set. With 0.7 set at time T, it reads 1.7 at T, 1.35 at T+0.125 and 1 from
	/// T+0.25 on.
	/// </summary>
	public float AdditionalScale
	{
		get
		{
			return 1f + m_fadeScale[0] * (1f - System.Math.Min(LogicMain.CurrentTime - m_fadeScale[1], 0.25f) / 0.25f);
		}
		set
		{
			m_fadeScale[0] = value;
			m_fadeScale[1] = LogicMain.CurrentTime;
		}
	}

	public float IconSize => m_iconSize;

	public float Alpha
	{
		get
		{
			return m_alpha;
		}
		set
		{
			if (value != m_alpha)
			{
				m_dirtyAlpha = true;
				m_alpha = value;
			}
		}
	}

	/// <summary>
	/// Copies the shared material's properties into the renderer's own material and sets a mid-grey
	/// tint whose alpha is the clamped value. It flags that material for destruction in
	/// DestroyInstancedMaterial.
	/// </summary>
	private void SetAlpha(float _value)
	{
		if (!m_dirtyAlpha)
		{
			return;
		}
		m_destroyMaterials = true;
		Renderer iconRenderer = GetComponent<Renderer>();
		iconRenderer.material.CopyPropertiesFromMaterial(GetComponent<Renderer>().sharedMaterial);
		iconRenderer.material.SetColor(TintColorId, new Color(0.5f, 0.5f, 0.5f, Mathf.Clamp01(_value)));
	}

	private void Awake()
	{
		m_audioClick = gameObject.AddComponent<UIPlayAudio>();
		m_audioClick.AudioController = Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate;
		m_audioClick.PlayType = UIPlayAudio.EPlayType.StopAndPlay;
		m_audioClickDeny = gameObject.AddComponent<UIPlayAudio>();
		m_audioClickDeny.AudioController = Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_deny;
		m_audioClickDeny.PlayType = UIPlayAudio.EPlayType.StopAndPlay;
	}

	private void OnDestroy()
	{
		DestroyInstancedMaterial();
	}

	/// <summary>
	/// Projects the attachment to viewport space, re-centres it on the screen in pixels, then adds
	/// the attachment's 2D offset plus half a unit upward, scaled by the texture size and DPI
	/// factor.
	/// </summary>
	public void LateUpdate()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		Vector2 screenCenter = screenSize * 0.5f;
		float visibleSize = m_iconSize - m_iconAlphaOffsetSize;
		// On a 1920x1080 screen with a 128 px icon and a 30 px alpha offset, the visible size is
		// 98 and the half extent is (911, 491).
		Vector2 halfExtent = screenCenter - Vector2.one * (visibleSize * 0.5f);
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(m_iconAttachment.Position);
		Vector3 viewportPosition = Vector3.Scale(screenPoint, new Vector3(1f / Camera.main.pixelWidth, 1f / Camera.main.pixelHeight, 1f));
		Vector2 iconPosition = new Vector2(viewportPosition.x, viewportPosition.y);
		iconPosition -= new Vector2(0.5f, 0.5f);
		iconPosition = Vector2.Scale(iconPosition, screenSize);
		Vector3 offset = (new Vector3(0f, 0.5f) + m_iconAttachment.Offset2D) * m_texSize * m_scale;
		iconPosition.x += offset.x;
		iconPosition.y += offset.y;
		// Negative z means the point is behind the camera, and that case is treated as off screen
		// even when x and y fall inside the box.
		if (viewportPosition.z < 0f || iconPosition.x < 0f - halfExtent.x || iconPosition.x > halfExtent.x || iconPosition.y < 0f - halfExtent.y || iconPosition.y > halfExtent.y)
		{
			m_isOnBorder = true;
			if (viewportPosition.z < 0f)
			{
				// Behind the camera the projection is mirrored, so the sign is flipped to point
				// toward the real side.
				iconPosition.x = 0f - iconPosition.x;
				iconPosition.y = 0f - iconPosition.y;
			}
			if (iconPosition.sqrMagnitude < 1f)
			{
				// A point within one pixel of the centre has no usable direction, so it is placed
				// at the bottom edge.
				iconPosition = new Vector2(0f, 0f - halfExtent.y);
			}
			else
			{
				// Scales along the ray from the centre by the smaller factor, so the point meets
				// the nearest edge. From (2000, 200) with half extent (911, 491), the factors are
				// 0.4555 and 2.455, which gives (911, 91.1).
				float scaleX = Mathf.Abs(halfExtent.x / iconPosition.x);
				float scaleY = Mathf.Abs(halfExtent.y / iconPosition.y);
				if (scaleX < scaleY)
				{
					iconPosition *= scaleX;
				}
				else
				{
					iconPosition *= scaleY;
				}
			}
		}
		else
		{
			m_isOnBorder = false;
		}
		iconPosition += screenCenter;
		transform.position = new Vector3(iconPosition.x, iconPosition.y, 1f);
		float scale = m_iconSize * AdditionalScale;
		transform.localScale = new Vector3(scale, scale, 1f);
		if (ForceInvisible != m_ownOverrideValue)
		{
			m_dirtyAlpha = true;
			m_ownOverrideValue = ForceInvisible;
		}
		SetAlpha(ForceInvisible ? 0f : Alpha);
	}

	/// <summary>
	/// Writes m_alpha directly, so this does not mark alpha dirty the way the Alpha setter does.
	/// </summary>
	private void UpdateParameters()
	{
		if (GetComponent<Renderer>().material.HasProperty(AlphaId))
		{
			m_alpha = GetComponent<Renderer>().material.GetFloat(AlphaId);
		}
	}

	/// <summary>
	/// With a 128 px texture and a DPI factor of 1.5, the icon is 192 px (never below 16) and the
	/// alpha offset is 45 px.
	/// </summary>
	private void UpdateScale()
	{
		m_scale = UIUtil.CalculateScaleFactorFromDpi();
		m_iconSize = Mathf.RoundToInt(m_texSize * m_scale);
		m_iconSize = Mathf.Max(m_iconSize, 16f);
		m_iconAlphaOffsetSize = Mathf.RoundToInt(m_texAlphaOffsetSize * m_scale);
	}
}
