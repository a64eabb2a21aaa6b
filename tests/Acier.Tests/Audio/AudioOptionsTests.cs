using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Audio;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using UnityEngine;
using Xunit;
using static Acier.Tests.UI.UITestBase;

namespace Acier.Tests.Audio
{
	/// <summary>
	/// The audio as Main's boot sets it up (AudioManager.Init on the host's Audio/AudioManager prefab, with the served
	/// GameDB's sound and mix entries), the download screen's loading music, and the sound options screen's switches.
	/// </summary>
	[Collection("Engine")]
	public class AudioOptionsTests : IDisposable
	{
		private readonly string m_temp = Path.Combine(Path.GetTempPath(), "audio." + Guid.NewGuid().ToString("N"));

		public AudioOptionsTests()
		{
			string root = Repo.Root;
			var server = new GameServer.GameServer();
			server.Start(0, Path.Combine(root, "004_Assets", "ServerData"));	// its start makes the served GameDB_Win.bin
			server.Stop();
			Boot.BootTests.Clean();
			CleanAudioData();
			EngineHost.DataFolder = m_temp;
			EngineHost.ResourcesFolder = Path.Combine(root, "004_Assets", "Resources");
			EngineHost.Platform = RuntimePlatform.Android;
			Player.Scenes.Add();
			Main main = DisabledMain();
			// Main's boot, once the GameDB is in.
			AudioManager.Init();
			AudioManager.Instance.EventManager.ConnectEvents();
			AudioManager.Instance.Disabled = !main.BuildDefinition.AudioEnabled;
		}

		public void Dispose()
		{
			Boot.BootTests.Clean();
			EngineHost.Scenes.Clear();
			EngineHost.Prefabs.Clear();
			EngineHost.Platform = RuntimePlatform.LinuxPlayer;
			try { Directory.Delete(m_temp, true); } catch (IOException) { }
		}

		/// <summary>
		/// The audio of a new process: the database view, the resource manager and the ids resolved from an earlier
		/// GameDB go too, once the sound handles left by earlier tests are finalized (their finalizers reach the
		/// resource manager).
		/// </summary>
		private static void CleanAudioData()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			MissionLogic.MissionLogicFixture.ForgetAudioIds();
			typeof(AudioResourceManager).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		private static T Asleep<T>() where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		/// <summary>The music channel that plays, if any.</summary>
		private static AudioSource Music()
		{
			return UnityEngine.Object.FindObjectsOfType<AudioSource>().FirstOrDefault(_s => _s.name == "Music" && _s.isPlaying);
		}

		/// <summary>
		/// The sound options screen as its scene holds it: one switch (a slider with its highlighter) per setting,
		/// each slider's change calling OnToggle; then shown as the screen manager shows it (Init, Activate).
		/// </summary>
		private static Dictionary<ELayer, UISlider> OpenSoundOptions()
		{
			UIScreen screen = new GameObject("UISoundOptionsScreen").AddComponent<UIScreen>();
			SoundMenuNavigation menu = screen.gameObject.AddComponent<SoundMenuNavigation>();
			// The screen's buttons, asleep: only their click lists are used here.
			Set(menu, "m_backButton", Asleep<UIExtendedButton>());
			Set(menu, "m_resetButton", Asleep<UIButtonProxy>());
			Set(menu, "m_background", Child<UISprite>(screen.gameObject, "Background", 0));
			var sliders = new Dictionary<ELayer, UISlider>();
			var toggles = new List<SoundMenuNavigation.UISoundSliderMapEntry>();
			foreach (ELayer layer in new[] { ELayer.Master, ELayer.Music, ELayer.UI })
			{
				UISlider slider = Child<UISlider>(screen.gameObject, layer.ToString(), 0);
				slider.gameObject.AddComponent<BoxCollider>();
				GenericToggleHighlighter highlighter = slider.gameObject.AddComponent<GenericToggleHighlighter>();
				highlighter.Slider = slider;
				highlighter.SliderBackground = Child<UIWidget>(slider.gameObject, "Background", 0);
				highlighter.SliderThumb = Child<UIWidget>(slider.gameObject, "Thumb", 0);
				EventDelegate.Add(slider.onChange, () => menu.OnToggle(slider));
				toggles.Add(new SoundMenuNavigation.UISoundSliderMapEntry { Slider = slider, ControlledChannel = layer, GenericToggleHighlighter = highlighter });
				sliders[layer] = slider;
			}
			Set(menu, "m_toggles", toggles);
			EventDelegate.Add(screen.onInit, menu.ScreenInit);
			screen.Init();
			screen.Activate();
			return sliders;
		}

		[Fact]
		public void TheMusicSwitchOfTheSoundOptionsSilencesTheLoadingMusic()
		{
			AudioManager.Instance.EventManager.OnEnterDownloadScreen();
			EngineHost.RunFrames(30);
			AudioSource music = Music();
			Assert.NotNull(music);
			Assert.Equal(1f, music.volume);

			Dictionary<ELayer, UISlider> sliders = OpenSoundOptions();
			sliders[ELayer.Music].value = 0f;

			Assert.Equal(0f, music.volume);
			Assert.Equal(0f, AudioManager.Instance.GetVolume(ELayer.Music));
		}
	}
}
