/*
 * Runs the sound options screen, where each slider works as an on/off toggle for master volume,
 * one audio layer, or the theme song. On init, settings are loaded from PlayerPrefs into the
 * AudioManager and then written back, and they are saved again on reset and on leaving. After each
 * change ApplySliderConfiguration repositions every slider and enables or disables its collider,
 * because muting master or music locks dependent toggles. Slider events are acted on only while
 * the screen is active.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.System.Extensions;
using UnityEngine;
using System.Linq;

public class SoundMenuNavigation : UIScreenChild
{
	/// <summary>
	/// Links one slider to what it controls. For the Master channel, IsThemeToggle chooses between
	/// master volume and the theme song.
	/// </summary>
	[Serializable]
	public class UISoundSliderMapEntry
	{
		public UISlider Slider;

		public ELayer ControlledChannel;

		public bool IsThemeToggle;

		public GenericToggleHighlighter GenericToggleHighlighter;
	}

	private static class OptionStrings
	{
		public const string MasterVolume = "MasterVolume";

		public const string MusicVolume = "MusicVolume";

		public const string UiVolume = "UIVolume";

		public const string ThemeOn = "ThemeOn";
	}

	[SerializeField]
	private UIExtendedButton m_backButton;

	[SerializeField]
	private UIButtonProxy m_resetButton;

	[SerializeField]
	private List<UISoundSliderMapEntry> m_toggles;

	[SerializeField]
	private UISprite m_background;

	/// <summary>
	/// Gates OnToggle: it is true only between the screen's activate and deactivate callbacks, so
	/// slider changes made while inactive, for example during OnScreenInit, do nothing.
	/// </summary>
	private bool m_listenToEvents;

	protected override void OnScreenInit()
	{
		m_background.alpha = ((!Main.Instance.SceneLoader.InAnimus) ? 0.8f : 1f);
		EventDelegate.Add(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Add(m_resetButton.onClick, ResetDefault);
		EventDelegate.Add(m_screen.onActivate, OnActivateListeners);
		EventDelegate.Add(m_screen.onDeActivate, OnDeactivateListeners);
		// Saving right after reading stores the current AudioManager value for every key, so keys
		// that were missing now exist.
		ReadSettings();
		SaveSettings();
	}

	private void OnDeactivateListeners()
	{
		m_listenToEvents = false;
	}

	public void OnActivateListeners()
	{
		m_listenToEvents = true;
	}

	protected override void OnScreenDestroy()
	{
		EventDelegate.Remove(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Remove(m_resetButton.onClick, ResetDefault);
		if (m_screen != null)
		{
			EventDelegate.Remove(m_screen.onActivate, OnActivateListeners);
			EventDelegate.Remove(m_screen.onDeActivate, OnDeactivateListeners);
		}
	}

	private void ResetDefault()
	{
		// Sets everything to full volume with the theme on, saves it, then reads it back so the
		// sliders are refreshed.
		AudioManager.Instance.Volume = 1f;
		AudioManager.Instance.SetVolume(ELayer.Effect, 1f);
		AudioManager.Instance.SetVolume(ELayer.Music, 1f);
		AudioManager.Instance.SetVolume(ELayer.UI, 1f);
		AudioManager.Instance.SetVolume(ELayer.Environment, 1f);
		AudioManager.Instance.ThemeSongOn = true;
		SaveSettings();
		ReadSettings();
	}

	public void OnToggle(UISlider _toggle)
	{
		if (!m_listenToEvents)
		{
			return;
		}
		UISoundSliderMapEntry uISoundSliderMapEntry = m_toggles.FirstOrDefault((UISoundSliderMapEntry x) => x.Slider == _toggle);
		if (uISoundSliderMapEntry == null)
		{
			return;
		}
		if (!IsSliderInteractible(uISoundSliderMapEntry))
		{
			return;
		}
		// The slider is treated as binary: 0.7 sets the channel to 1 and 0.3 sets it to 0.
		bool isOn = _toggle.value >= 0.5f;
		float value = (!isOn) ? 0 : 1;
		switch (uISoundSliderMapEntry.ControlledChannel)
		{
		case ELayer.Master:
			if (!uISoundSliderMapEntry.IsThemeToggle)
			{
				AudioManager.Instance.Volume = value;
			}
			else
			{
				AudioManager.Instance.ThemeSongOn = isOn;
			}
			break;
		default:
			AudioManager.Instance.SetVolume(uISoundSliderMapEntry.ControlledChannel, value);
			break;
		}
		// Re-applied because changing master or music changes which other toggles can be used.
		ApplySliderConfiguration();
	}

	private void SetSliderPosition(bool _isOn, UISoundSliderMapEntry _slider)
	{
		int value = ((!_isOn) ? 0 : 1);
		_slider.Slider.value = value;
		_slider.GenericToggleHighlighter.OnValueChange();
	}

	public override void OnBackKey()
	{
		GoBackToPreviousScreen();
	}

	private void GoBackToPreviousScreen()
	{
		SaveSettings();
		// Each volume is reported as on only when its stored value is exactly 1.
		TrackingManager.AddSoundsTrackPoint(PlayerPrefs.GetFloat("MasterVolume") == 1f, PlayerPrefs.GetFloat("UIVolume") == 1f, PlayerPrefs.GetFloat("MusicVolume") == 1f, PlayerPrefsExtension.GetBool("ThemeOn"), true);
		Singleton<UIScreenManager>.Instance.PopScreen();
		// Pops this screen and pushes the screen recorded as previous.
		Singleton<UIScreenManager>.Instance.PushScreen(Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen));
	}

	/// <summary>
	/// Reads PlayerPrefs rather than the AudioManager, and a missing master key counts as volume 1,
	/// so not muted. The setter writes 0 or 1 and stores it only when the AudioManager is
	/// available.
	/// </summary>
	public static bool IsMute
	{
		get
		{
			bool hasVolume = PlayerPrefs.HasKey("MasterVolume");
			float volume = ((!hasVolume) ? 1f : PlayerPrefs.GetFloat("MasterVolume"));
			return Math.Abs(volume) < 0.001f;
		}
		set
		{
			if (AudioManager.IsAvailable)
			{
				AudioManager.Instance.Volume = ((!value) ? 1f : 0f);
				PlayerPrefs.SetFloat("MasterVolume", AudioManager.Instance.Volume);
			}
		}
	}

	private void ReadSettings()
	{
		if (PlayerPrefs.HasKey("MusicVolume"))
		{
			AudioManager.Instance.SetVolume(ELayer.Music, PlayerPrefs.GetFloat("MusicVolume"));
		}
		if (PlayerPrefs.HasKey("UIVolume"))
		{
			AudioManager.Instance.SetVolume(ELayer.UI, PlayerPrefs.GetFloat("UIVolume"));
		}
		if (PlayerPrefs.HasKey("ThemeOn"))
		{
			AudioManager.Instance.ThemeSongOn = PlayerPrefsExtension.GetBool("ThemeOn");
		}
		if (PlayerPrefs.HasKey("MasterVolume"))
		{
			AudioManager.Instance.Volume = PlayerPrefs.GetFloat("MasterVolume");
		}
		ApplySliderConfiguration();
		// Environment is set to full on every read, and no key is stored for it or for the effect
		// layer.
		AudioManager.Instance.SetVolume(ELayer.Environment, 1f);
	}

	private void ApplySliderConfiguration()
	{
		foreach (UISoundSliderMapEntry toggle in m_toggles)
		{
			bool isOn = IsSliderOn(toggle);
			bool isInteractible = IsSliderInteractible(toggle);
			// A locked toggle is drawn in the off position even if its setting is on.
			SetSliderPosition(isOn && isInteractible, toggle);
			toggle.Slider.GetComponent<Collider>().enabled = isInteractible;
		}
	}

	/// <summary>
	/// Master below 0.5 locks everything except the master volume toggle. Otherwise, music below
	/// 0.5 locks only the theme toggle. Example: with master at 1 and music at 0, the theme toggle
	/// gives false and the UI toggle gives true.
	/// </summary>
	private static bool IsSliderInteractible(UISoundSliderMapEntry _volumeInterface)
	{
		if (AudioManager.Instance.Volume < 0.5f)
		{
			return _volumeInterface.ControlledChannel == ELayer.Master && !_volumeInterface.IsThemeToggle;
		}
		if (AudioManager.Instance.GetVolume(ELayer.Music) < 0.5f)
		{
			return _volumeInterface.ControlledChannel != ELayer.Master || !_volumeInterface.IsThemeToggle;
		}
		return true;
	}

	private static bool IsSliderOn(UISoundSliderMapEntry _slider)
	{
		if (_slider.IsThemeToggle)
		{
			return AudioManager.Instance.ThemeSongOn;
		}
		// Master reads AudioManager.Volume and other channels read their own layer's volume, with
		// on meaning 0.5 or more.
		return ((_slider.ControlledChannel == ELayer.Master) ? AudioManager.Instance.Volume : AudioManager.Instance.GetVolume(_slider.ControlledChannel)) >= 0.5f;
	}

	/// <summary>
	/// Only master, music, UI and theme settings are persisted.
	/// </summary>
	private void SaveSettings()
	{
		PlayerPrefs.SetFloat("MasterVolume", AudioManager.Instance.Volume);
		PlayerPrefs.SetFloat("MusicVolume", AudioManager.Instance.GetVolume(ELayer.Music));
		PlayerPrefs.SetFloat("UIVolume", AudioManager.Instance.GetVolume(ELayer.UI));
		PlayerPrefsExtension.SetBool("ThemeOn", AudioManager.Instance.ThemeSongOn);
	}
}
