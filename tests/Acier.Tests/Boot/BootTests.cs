using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using AcierProtocol;
using Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Native;
using Assets.Scripts.Network.Error;
using LORNEREX.Mobile.Net;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Boot
{
	/// <summary>
	/// The first scene's Main run on the engine loop as Player runs it, against the in-process server stand-in, which
	/// the game finds through its own copy of BuildDefintion.xml pointing at the server's free port.
	/// </summary>
	[Collection("Engine")]
	public class BootTests : BootedGame
	{
		public BootTests() : base("boot")
		{
		}

		/// <summary>Every file under _from copied to the same place under _to.</summary>
		static void CopyTree(string _from, string _to)
		{
			foreach (string file in Directory.GetFiles(_from, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(_to, Path.GetRelativePath(_from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
		}

		/// <summary>The game's resources copied to _temp/Resources, with its build definition pointing at the server at _baseUrl.</summary>
		internal static string Resources(string _temp, string _baseUrl)
		{
			string resources = Path.Combine(_temp, "Resources");
			CopyTree(Path.Combine(Repo.Root, "004_Assets", "Resources"), resources);
			string build = Path.Combine(resources, "BuildDefintion.xml");
			File.WriteAllText(build, File.ReadAllText(build).Replace("http://127.0.0.1:8330/", _baseUrl));
			return resources;
		}

		/// <summary>A boot in a process where the game ran before starts as a new one: the game's objects, the singletons and registrations that outlive them go.</summary>
		internal static void Clean()
		{
			EngineHost.Reset();
			SharedMain.IsShuttingDown = false;
			Singleton<StateManager>.Shutdown();
			Singleton<UIScreenManager>.Shutdown();
			Singleton<UIScreenWidgetManager>.Shutdown();
			Singleton<SolraDor.Utils.Timer>.Shutdown();
			Singleton<Assets.Scripts.Mission.UI.UiMain>.Shutdown();
			typeof(Assets.Scripts.Audio.AudioManager).GetProperty("Instance").SetValue(null, null);	// its object went with the engine's; Main's boot makes a new one
			SolraDor.Messenger.Messenger.Instance.Clean();	// its listeners (the audio manager's) went with its manager's object only the first time: the manager is made once
			Singleton<Assets.Scripts.UI.Utils.UIDataMapper>.Shutdown();
			global::Database.HumanoidData.OnSceneUnload();	// the scene load's humanoid data (with AnimationMain, which it starts)
			Singleton<GlobalGameIDs>.Shutdown();	// Main resolves the global ids only where none exist yet
			typeof(LocalizationManager).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);	// its final language is set once
			var pins = (InterlockedObject<HostPinsetStore>)typeof(CertificateValidator).GetField("mHostPinsets", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			if (pins.Value != null) CertificateValidator.Deregister(pins.Value);
			var policy = (InterlockedObject<OverrideCertificatePolicyErrors>)typeof(CertificateValidator).GetField("mPolicyErrorOverride", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			if (policy.Value != null) CertificateValidator.Deregister(policy.Value);
			((InterlockedObject<Func<bool>>)typeof(NetworkMonitor).GetField("mRepairConnection", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Exchange(null);	// Main's proxy monitor registers once per process
		}

		/// <summary>Frames with the clock running, as Player runs them, until done (false after 20 s).</summary>
		private static bool Run(Func<bool> _done)
		{
			var clock = Stopwatch.StartNew();
			while (!_done())
			{
				if (clock.ElapsedMilliseconds > 20000) return false;
				EngineHost.Step();
				Thread.Sleep(1);
			}
			return true;
		}

		private static ErrorState BootError()
		{
			return (ErrorState)typeof(Main).GetField("m_errorState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main.Instance);
		}

		[Fact]
		public void TheBootRegistersWithTheServerAndShowsTheLicenceVerdict()
		{
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			UIPopup tapped = null;
			Assert.True(Run(() => (tapped = Player.Program.TapPopup()) != null));

			Assert.Null(BootError());
			UserProfile profile = StateManager.Instance.ProfileManager.Profile;
			Assert.NotNull(profile);
			Assert.True(profile.pirate);
			Assert.True(Main.Instance.IsNetworkEnabled);
			Assert.Equal(EScreenID.UIPopUpBare, tapped.ScreenId);
			// Past the popup: the first-contact file, the GameDB and the translations the game asks for (en_US), loaded.
			Assert.True(Run(() => Main.Instance.Startup.Translation != null && LocalizationManager.Instance.IsFinalLanguageInitilized && LocalizationManager.LanguageLoaded && LocalizationManager.Instance.CurrentLanguage == ELanguages.en_US));
			// The global ids come from the loaded GameDB (the intro's scene load asks for the alternative character mesh).
			Assert.True(Run(() => GlobalGameIDs.IsAvailable && GameID.IsValid(GlobalGameIDs.Instance.m_alternativeCharacterMesh)));
			Assert.NotNull(Main.Instance.GameDB.GetItem<HumanoidDef>(GlobalGameIDs.Instance.m_alternativeCharacterMesh));
			// A new player has not finished the intro: the start enters the intro's scene, not the globe.
			Assert.True(Run(() => Application.loadedLevelName == "TutorialScene_01"));
		}

		[Fact]
		public void AReturningPlayerWhoFinishedTheIntroBootsToTheMainMenu()
		{
			// A first start registers; the player finishes the intro through the game's own request, as the intro's end sends it.
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			Assert.True(Run(() => Main.Instance.IsNetworkEnabled && UiMain.IsAvailable));
			string player = StateManager.Instance.ProfileManager.Profile.id;
			bool finished = false;
			UiMain.Instance.TutorialManager.FinishCategory(ETutorialCategory.TutCatIntroMission, _ar => finished = true);
			Assert.True(Run(() => finished));

			// The second start logs in with the saved account, loads the globe and its UI scenes, and shows the startup screen.
			Clean();
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			Assert.True(Run(() =>
			{
				Player.Program.TapPopup();
				return UIScreenManager.IsAvailable && UIScreenManager.Instance.CurrentScreenId == EScreenID.Mission && UIDownloadScreen.Instance.State == UIDownloadScreen.EState.Hide;
			}));
			Assert.Equal("AnimusGlobe", Application.loadedLevelName);
			Assert.True(UIScreenManager.Instance.CurrentScreen.IsActivated);
			Assert.Equal(player, StateManager.Instance.ProfileManager.Profile.id);
			Assert.True(UiMain.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission).Finished);
		}

		[Fact]
		public void ASavedAccountTheServerDoesNotKnowGetsTheGamesErrorWhoseOkRetriesTheLogin()
		{
			NativeTools.SetStringInKeyChain("credentials", "{\"u\":\"gone\",\"p\":\"gone\"}");	// registered on an earlier server
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			UIPopup shown = null;
			Assert.True(Run(() => (shown = Player.Program.TapPopup()) != null));
			Assert.Equal(EScreenID.UIPopUp, shown.ScreenId);
			Assert.Equal(ErrorCode.SesssionNotOpen, BootError().ErrorCode);

			// Its OK starts the boot again, which logs in with the same account and is refused again: no new registration.
			Assert.True(Run(() => BootError() == null));
			Assert.True(Run(() => Player.Program.TapPopup() != null));
			Assert.Equal(ErrorCode.SesssionNotOpen, BootError().ErrorCode);
			Assert.Null(StateManager.Instance.ProfileManager.Profile);
		}

		[Fact]
		public void AServerThatRefusesTheVersionStopsTheBootAtTheGamesError()
		{
			m_server.ProtocolVersion = AcierProtocolConstants.protocolVersion + 1;
			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			UIPopup shown = null;
			Assert.True(Run(() => (shown = Player.Program.TapPopup()) != null));

			Assert.Equal(EScreenID.UIPopUp, shown.ScreenId);
			Assert.Equal(ErrorCode.NetworkProtocolVersionMismatch, BootError().ErrorCode);
			Assert.Null(StateManager.Instance.ProfileManager.Profile);
		}

		[Fact]
		public void ABundleWhoseCrcFailsGetsTheDownloadErrorWhoseOkDownloadsItAgain()
		{
			// The server serves a copy of the game's data whose intro scene bundle is not the file the bundle list's CRC names.
			string source = Path.Combine(Repo.Root, "004_Assets", "ServerData"), data = Path.Combine(m_temp, "ServerData");
			CopyTree(source, data);
			string bundle = Path.Combine(data, "Bundles", "tutorialscene_01.unity3d");
			File.WriteAllText(bundle, "corrupt");
			int port = m_server.Port;
			m_server.Stop();
			m_server.Start(port, data);

			new GameObject("__Main") { tag = "Main" }.AddComponent<Main>();
			Assert.True(Run(() =>
			{
				if (UIDownloadScreen.Instance == null || UIDownloadScreen.Instance.ErrorState == null) Player.Program.TapPopup();	// the licence verdict's
				return UIDownloadScreen.Instance != null && UIDownloadScreen.Instance.ErrorState != null && UIScreenManager.Instance.IsPopupOpen();
			}));
			Assert.Equal(ErrorCode.BundleDownloadCRCFailed, UIDownloadScreen.Instance.ErrorState.ErrorCode);

			// The popup's first button is its OK (not the update popup's Quit or Install): the download runs again, gets the right file and the boot goes on.
			File.WriteAllText(bundle, "");
			Assert.Equal(EScreenID.UIPopUp, Player.Program.TapPopup().ScreenId);
			Assert.True(Run(() => EngineHost.QuitRequested || Application.loadedLevelName == "TutorialScene_01"));
			Assert.False(EngineHost.QuitRequested);
		}
	}
}
