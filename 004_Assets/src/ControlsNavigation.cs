/*
 * Drives a controls options screen whose five settings (sensitivity, X and Y axis inversion,
 * left-handed layout and parkour preview) are held in private fields that mirror both the sliders
 * and PlayerPrefs. On screen init, Initialize loads stored values over the field defaults and
 * pushes them into the sliders. It then runs each Update handler so the input handler, camera and
 * UI flags match, and writes the result back. After that, slider changes and the step buttons
 * update the fields and apply them at once, while PlayerPrefs is written again on reset and on
 * leaving. Every handler added in OnScreenInit is removed in OnScreenDestroy.
 */
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

public class ControlsNavigation : UIScreenChild
{
	[SerializeField]
	private UIButton m_backButton;

	[SerializeField]
	private UIButtonProxy m_resetButton;

	[SerializeField]
	private UISlider m_invertXAxis;

	[SerializeField]
	private UISlider m_invertYAxis;

	[SerializeField]
	private UISlider m_toggleLeftHanded;

	[SerializeField]
	private UISlider m_toggleParkourPreview;

	[SerializeField]
	private UISlider m_sensitivitySlider;

	[SerializeField]
	private UIButtonProxy m_sensitivityIncreaseButton;

	[SerializeField]
	private UIButtonProxy m_sensitivityDecreaseButton;

	[SerializeField]
	private UISprite m_background;

	/// <summary>
	/// Defaults used when no stored value exists; ResetDefault restores these same values.
	/// Sensitivity stays within 0..1.
	/// </summary>
	private float m_sensitivity = 0.5f;

	private bool m_XInverted;

	private bool m_YInverted;

	private bool m_leftHanded;

	/// <summary>
	/// Parkour preview defaults to shown, while the other toggles default to off.
	/// </summary>
	private bool m_showParkourPreview = true;

	protected override void OnScreenInit()
	{
		Initialize();
		// Outside the animus scene the background is partly transparent (alpha 0.8); inside it,
		// the background is fully opaque.
		if (!Main.Instance.SceneLoader.InAnimus)
		{
			m_background.alpha = 0.8f;
		}
		else
		{
			m_background.alpha = 1f;
		}
		EventDelegate.Add(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Add(m_resetButton.onClick, ResetDefault);
		EventDelegate.Add(m_sensitivitySlider.onChange, UpdateSensitivity);
		EventDelegate.Add(m_sensitivityIncreaseButton.onClick, IncreaseSensitivity);
		EventDelegate.Add(m_sensitivityDecreaseButton.onClick, DecreaseSensitivity);
		EventDelegate.Add(m_invertXAxis.onChange, UpdateXAxis);
		EventDelegate.Add(m_invertYAxis.onChange, UpdateYAxis);
		EventDelegate.Add(m_toggleLeftHanded.onChange, UpdateLeftHanded);
		EventDelegate.Add(m_toggleParkourPreview.onChange, UpdateParkourPreview);
		m_sensitivitySlider.onDragFinished += OnSliderDragFinished;
		m_invertXAxis.onDragFinished += OnSliderDragFinished;
		m_invertYAxis.onDragFinished += OnSliderDragFinished;
		m_toggleLeftHanded.onDragFinished += OnSliderDragFinished;
		m_toggleParkourPreview.onDragFinished += OnSliderDragFinished;
	}

	protected override void OnScreenDestroy()
	{
		EventDelegate.Remove(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Remove(m_resetButton.onClick, ResetDefault);
		EventDelegate.Remove(m_sensitivitySlider.onChange, UpdateSensitivity);
		EventDelegate.Remove(m_sensitivityIncreaseButton.onClick, IncreaseSensitivity);
		EventDelegate.Remove(m_sensitivityDecreaseButton.onClick, DecreaseSensitivity);
		EventDelegate.Remove(m_invertXAxis.onChange, UpdateXAxis);
		EventDelegate.Remove(m_invertYAxis.onChange, UpdateYAxis);
		EventDelegate.Remove(m_toggleLeftHanded.onChange, UpdateLeftHanded);
		EventDelegate.Remove(m_toggleParkourPreview.onChange, UpdateParkourPreview);
		m_sensitivitySlider.onDragFinished -= OnSliderDragFinished;
		m_invertXAxis.onDragFinished -= OnSliderDragFinished;
		m_invertYAxis.onDragFinished -= OnSliderDragFinished;
		m_toggleLeftHanded.onDragFinished -= OnSliderDragFinished;
		m_toggleParkourPreview.onDragFinished -= OnSliderDragFinished;
	}

	/// <summary>
	/// Saving before Initialize is required: Initialize starts with ReadSettings, so it reads back
	/// the defaults just stored. Without the save, it would restore the old stored values.
	/// </summary>
	private void ResetDefault()
	{
		m_XInverted = false;
		m_YInverted = false;
		m_sensitivity = 0.5f;
		m_leftHanded = false;
		m_showParkourPreview = true;
		SaveSettings();
		Initialize();
	}

	private void OnSliderDragFinished()
	{
	}

	public override void OnBackKey()
	{
		GoBackToPreviousScreen();
	}

	/// <summary>
	/// Saves first, then replaces this screen with the screen recorded as previous.
	/// </summary>
	private void GoBackToPreviousScreen()
	{
		SaveSettings();
		Singleton<UIScreenManager>.Instance.PopScreen();
		Singleton<UIScreenManager>.Instance.PushScreen(Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen));
	}

	/// <summary>
	/// The fields set the sliders, and the Update handlers then read the sliders back into the
	/// fields. For example, a stored sensitivity of 0.7 goes into the slider and returns through
	/// Clamp01.
	/// </summary>
	private void Initialize()
	{
		ReadSettings();
		m_invertXAxis.value = (m_XInverted ? 1 : 0);
		m_invertYAxis.value = (m_YInverted ? 1 : 0);
		m_toggleLeftHanded.value = (m_leftHanded ? 1 : 0);
		m_sensitivitySlider.value = m_sensitivity;
		// The parkour slider is inverted: 0 means shown and 1 means hidden, which matches the <
		// 0.5 test in UpdateParkourPreview.
		m_toggleParkourPreview.value = (m_showParkourPreview ? 0 : 1);
		UpdateSensitivity();
		UpdateParkourPreview();
		UpdateLeftHanded();
		UpdateXAxis();
		UpdateYAxis();
		SaveSettings();
	}

	private void UpdateParkourPreview()
	{
		// Slider value 0 gives true and value 1 gives false.
		m_showParkourPreview = m_toggleParkourPreview.value < 0.5f;
		AcierInputHandler.Instance.ShowParcourFeedback = m_showParkourPreview;
	}

	private void UpdateSensitivity()
	{
		m_sensitivity = Mathf.Clamp01(m_sensitivitySlider.value);
		AcierInputHandler.Instance.InputSensitivity = m_sensitivity;
	}

	private void IncreaseSensitivity()
	{
		// The step is the reciprocal of the slider's step count. With numberOfSteps 5, t = 0.2, so
		// 0.5 becomes 0.7. With 0 or 1 steps a fixed 0.1 is used, and Clamp01 caps the result at
		// 1.
		float t = ((m_sensitivitySlider.numberOfSteps > 1) ? (1f / (float)m_sensitivitySlider.numberOfSteps) : 0.1f);
		m_sensitivity = Mathf.Clamp01(m_sensitivitySlider.value + t);
		AcierInputHandler.Instance.InputSensitivity = m_sensitivity;
		m_sensitivitySlider.value = m_sensitivity;
	}

	private void DecreaseSensitivity()
	{
		// Same step as IncreaseSensitivity, subtracted. For example, 0.1 - 0.2 clamps to 0.
		float t = ((m_sensitivitySlider.numberOfSteps > 1) ? (1f / (float)m_sensitivitySlider.numberOfSteps) : 0.1f);
		m_sensitivity = Mathf.Clamp01(m_sensitivitySlider.value - t);
		AcierInputHandler.Instance.InputSensitivity = m_sensitivity;
		m_sensitivitySlider.value = m_sensitivity;
	}

	private void UpdateXAxis()
	{
		// Toggle sliders count as on only above the midpoint 0.5.
		m_XInverted = m_invertXAxis.value > 0.5f;
		CameraEvents.FlipXAxis = m_XInverted;
	}

	private void UpdateYAxis()
	{
		m_YInverted = m_invertYAxis.value > 0.5f;
		CameraEvents.FlipYAxis = m_YInverted;
	}

	private void UpdateLeftHanded()
	{
		m_leftHanded = m_toggleLeftHanded.value > 0.5f;
		UiMain.UIAlignmentRightHanded = m_leftHanded;
	}

	/// <summary>
	/// Only keys already present overwrite the fields; a missing key leaves the current value,
	/// which on first use is the default. Stored sensitivity is clamped to 0..1.
	/// </summary>
	private void ReadSettings()
	{
		if (PlayerPrefs.HasKey("Sensitivity"))
		{
			m_sensitivity = Mathf.Clamp01(PlayerPrefs.GetFloat("Sensitivity"));
		}
		if (PlayerPrefs.HasKey("XInverted"))
		{
			m_XInverted = PlayerPrefsExtension.GetBool("XInverted");
		}
		if (PlayerPrefs.HasKey("YInverted"))
		{
			m_YInverted = PlayerPrefsExtension.GetBool("YInverted");
		}
		if (PlayerPrefs.HasKey("LeftHanded"))
		{
			m_leftHanded = PlayerPrefsExtension.GetBool("LeftHanded");
		}
		if (PlayerPrefs.HasKey("ShowParkourPreview"))
		{
			m_showParkourPreview = PlayerPrefsExtension.GetBool("ShowParkourPreview");
		}
	}

	/// <summary>
	/// Writes all five values every time. Called from Initialize, ResetDefault and
	/// GoBackToPreviousScreen.
	/// </summary>
	private void SaveSettings()
	{
		PlayerPrefs.SetFloat("Sensitivity", m_sensitivity);
		PlayerPrefsExtension.SetBool("XInverted", m_XInverted);
		PlayerPrefsExtension.SetBool("YInverted", m_YInverted);
		PlayerPrefsExtension.SetBool("LeftHanded", m_leftHanded);
		PlayerPrefsExtension.SetBool("ShowParkourPreview", m_showParkourPreview);
	}
}
