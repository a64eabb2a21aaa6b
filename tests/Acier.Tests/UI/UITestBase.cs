using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Assets.Scripts.UI;
using System.Linq;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Behaviours.Buttons.Headers;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Session;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using SolraDor.Utils;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.InfoPopup;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>
	/// The state the screens find once Main's boot is through: the engine host, the server stand-in, and the game's
	/// data store logged in as Main does it (version check, statics, first login). Main's object is there for its
	/// coroutines; its own Start (the boot) is left out by keeping the component disabled.
	/// </summary>
	[Collection("Engine")]
	public abstract class UITestBase : IDisposable
	{
		protected readonly GameServer.GameServer Server = new GameServer.GameServer();
		protected readonly string Temp = Path.Combine(Path.GetTempPath(), "ui3." + Guid.NewGuid().ToString("N"));
		protected NetworkDataStore Store;

		protected static ProfileManager Profiles { get { return StateManager.Instance.ProfileManager; } }

		/// <summary>The player as the server stand-in keeps him.</summary>
		protected GameServer.Player Me
		{
			get
			{
				var players = (System.Collections.Generic.Dictionary<string, GameServer.Player>)Server.GetType().GetField("m_byIdentity", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Server);
				return System.Linq.Enumerable.Single(players.Values, _p => _p.Profile.id == Profiles.Profile.id);
			}
		}

		protected UITestBase()
		{
			string root = Repo.Root;
			EngineHost.Reset();
			EngineHost.DataFolder = Temp;
			EngineHost.Platform = RuntimePlatform.Android;
			EngineHost.ResourcesFolder = Path.Combine(root, "004_Assets", "Resources");
			ShutdownSingletons();
			global::Player.Scenes.LoadAnimation(); // the spinners' prefab, the host's
			Server.Start(0, Path.Combine(root, "004_Assets", "ServerData"));

			// What Main's boot sets up before the screens run (Co_Initialize_Startup, DoStaticRequests, DoAccountRequests).
			SharedMain.IsShuttingDown = false;
			Main main = DisabledMain();
			// The providers that bring asset bundles, on the object Main's boot makes for them.
			GameObject provider = new GameObject("AsyncProvider");
			provider.transform.parent = main.transform;
			global::FensaZa.NetworkProvider.Instance.Initialize(provider, Server.BaseUrl);
			GlobalGameIDs.Initialize();
			GlobalGameIDs.Instance.InitializeIDs(main.GameDB);
			GameObject audio = new GameObject("AudioManager");
			Wire(audio.AddComponent<Assets.Scripts.Audio.AudioManagerInspector>());
			audio.AddComponent<Assets.Scripts.Audio.AudioManagerCoroutineHelper>();
			Assets.Scripts.Audio.AudioManager.Init();

			Exception error = null;
			Store = new NetworkDataStore(Server.BaseUrl + "api", true, _e => error = _e);
			Pump(() => Store.VersionChecked || error != null);
			Assert.Null(error);
			Profiles.SetDataStore(Store);
			Call(_cb => Profiles.GetStatics(_cb));
			// Each test's server is new: the device keeps no account from an earlier one.
			Assets.Scripts.Native.NativeTools.DeleteStringFromKeyChain("credentials");
			Store.FirstLogin();
			Pump(() => Store.State() != ESessionState.SessionStateOpening);
			Assert.Equal(ESessionState.SessionStateOpen, Store.State());
			Set(main, "IsNetworkEnabled", true);
		}

		/// <summary>Main's object, its Start (the boot) kept from running, with what the boot gives it: the build definition, the scene loader and the served GameDB.</summary>
		internal static Main DisabledMain()
		{
			Main main = new GameObject("__Main").AddComponent<Main>();
			main.enabled = false;
			Set(main, "BuildDefinition", new BuildDefinition());
			Set(main, "SceneLoader", new Assets.Scripts.Mission.SceneLoader());
			Set(main, "GameDB", new Database.GameDB(Path.Combine(Repo.Root, "004_Assets", "ServerData", "GameDB_Win.bin"), global::AcierProtocol.EQualityAssetBundle.High));
			return main;
		}

		private const string LoadAnimationPrefab = "UI/Animus/Widgets/LoadAnimationManager";

		/// <summary>The Animus globe scene (the host's): its environment bridge, as the UI scene's start-up finds it, and UiMain's loading screen, hidden.</summary>
		protected static void AnimusGlobe()
		{
			new Assets.Scripts.Mission.UI.UILoadingScreen();
			Assets.Scripts.UI.EnvironmentBridge.EnvironmentBridgeMain.ResetManager();
			global::Player.Scenes.AnimusGlobe();
		}

		/// <summary>
		/// The UI scene's assassin preview (the host's) on the Animus as its scene load leaves the humanoids: the humanoid prefabs,
		/// the enforced bundles (the animators') the load brings, then HumanoidData.OnSceneLoad for the Animus mission's era.
		/// The globe scene (its environment bridge) must be there.
		/// </summary>
		protected Assets.Scripts.UI.MVC.Controllers.Assassin.UIAssassinAndEquipmentPreviewController AssassinPreview(UISceneData _data)
		{
			global::Player.Humanoids.Add();
			bool loaded = false;
			var input = new global::FensaZa.Provider.MissionProviderInput { AssetBundles = new global::SharedBaseLib.Core.BBHashSet<AssetBundleData.AssetBundleInfo>(Main.Instance.GameDB.GetEnforcedLoadingAssetBundleInfos()) };
			global::FensaZa.NetworkProvider.Instance.Request<global::FensaZa.Provider.MissionData>((_result, _d) => loaded = _result.IsCompleted, input);
			Pump(() => loaded);
			Database.HumanoidData.OnSceneLoad(Assets.Scripts.Mission.Utilities.EnumExtensions.Fix(global::AcierProtocol.EEra.EEra_None));
			m_humanoids = true;
			global::Player.Scenes.AssassinPreview(_data);
			return _data.AssassinAndEquipmentPreview;
		}

		private bool m_humanoids;

		/// <summary>
		/// The preview open on the assassin (its player's name, its class), the character made from it (its head) standing on the
		/// preview's spot, seen by the environment's assassin camera.
		/// </summary>
		protected void AssertPreviewShows(Assets.Scripts.UI.MVC.Controllers.Assassin.UIAssassinAndEquipmentPreviewController _preview, string _player, global::AcierProtocol.Assassin _assassin, string _class, string _head)
		{
			Transform spot = UIScreenManager.Instance.SceneData.Placeholders.GetPlaceholder(Assets.Scripts.UI.ScreenManager.SceenPlaceholder.UIPlaceholders.EPlaceholderType.AssassinPreview).transform;
			Pump(() => spot.childCount > 0);
			var shown = _preview.GetComponentInChildren<Assets.Scripts.UI.MVC.Controllers.Assassin.UIAssassinModulePreviewController>().AssassinHandle;
			Assert.True(_preview.gameObject.activeSelf && spot.GetChild(0).gameObject.activeInHierarchy);
			Assert.True(Assets.Scripts.UI.EnvironmentBridge.EnvironmentBridgeMain.Instance.CameraMenuManager.AssassinCamera.gameObject.activeSelf);
			Assert.Equal(_assassin.id, shown.RawAssassin.id);
			Assert.Equal(_head, shown.Appearance.HeadDefinition.Name);
			// The character wears its head: the head's mesh merged into the body's.
			Assert.EndsWith("_MergedBodyHead_LOD0", spot.GetChild(0).GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);
			var view = Get<Assets.Scripts.UI.MVC.UIView.Assassin.UIAssassinAndEquipmentPreviewView>(_preview, "m_preview");
			Assert.Equal(new[] { _player, _class }, new[] { view.PlayerName, view.AssassinClass });
		}

		/// <summary>Another player on the server, as another device registers him.</summary>
		protected GameServer.Player Register(string _name)
		{
			object[] args = { new global::AcierProtocol.RegisterUserRequest { username = _name, password = "pw" }, null };
			Server.GetType().GetMethod("Register", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Server, args);
			return (GameServer.Player)args[1];
		}

		/// <summary>Gives the player an entitlement on the server; the next reply brings it.</summary>
		protected void Entitle(string _entitlement)
		{
			global::AcierProtocol.UserProfile mine = Me.Profile;
			mine.entitlementInventory.entries = mine.entitlementInventory.entries.Append(new global::AcierProtocol.EntitlementInventory.Entry { gameIdGuid = _entitlement }).ToArray();
		}

		/// <summary>The bars' one tab button (the shop's, unlocked, with its unlock evaluator and screen changer; the flow handler waits for the bottom bar's buttons) and the full-screen blocker.</summary>
		protected static void BottomBar(UISceneData _sceneData)
		{
			UIMenubars bars = _sceneData.UIMenuBars;
			UIButtonHeaderManager headers = Child<UIButtonHeaderManager>(bars.gameObject, "Headers", 0);
			GameObject tab = new GameObject("ShopTab");
			tab.SetActive(false);
			tab.transform.parent = headers.transform;
			UIButtonHeaderButton button = Wire(tab.AddComponent<UIButtonHeaderButton>());
			Set(button, "m_eHeaderType", UIButtonHeader.EHeaderType.Shop);
			Set(tab.AddComponent<UIButtonHeaderEvaluator>(), "m_buttonHeader", button);
			tab.AddComponent<UIScreenChanger>().ScreenID = EScreenID.ShopScreen;
			tab.SetActive(true);
			Set(headers, "m_bottomBarButtons", new UIButtonHeader[] { button });
			Set(bars, "m_buttonHeaderManager", headers);
			Set(_sceneData, "m_fullScreenBlocker", new GameObject("FullScreenBlocker"));
		}

		/// <summary>A friend of the player (another device's player, named, the request accepted there) whose assassin is of the class, as the statics make it.</summary>
		protected GameServer.Player Friend(string _name, global::AcierProtocol.Assassin.EClassTypeId _class)
		{
			GameServer.Player friend = Register(_name);
			friend.Profile.userName = _name;
			var avatar = Assets.Scripts.UI.Utils.Extensions.AvatarClassDefinitionsExtensions.GetDefinitionByType(StateManager.Instance.TemplateManager.AvatarDefinition, _class);
			global::AcierProtocol.Assassin assassin = friend.Profile.assassins.assassins[0];
			assassin.classTypeId = _class;
			assassin.humanoidGuid = avatar.humanoidGuid;
			assassin.headGuid = avatar.heads.headGuid;
			Me.Friends.Add(friend);
			friend.Friends.Add(Me);
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			return friend;
		}

		public virtual void Dispose()
		{
			if (m_humanoids)
				Database.HumanoidData.OnSceneUnload();
			Assets.Scripts.UI.Mail.MailCache.Clear(); // the mail cache lives as long as the process; the next test's player has no mail
			EngineHost.Prefabs.Remove(LoadAnimationPrefab);
			EngineHost.Prefabs.Remove("UI/Animus/Widgets/Assassin/AssassinPreviewFloor/AssassinPreviewFloorPlane"); // the globe scene's floor plane
			EngineHost.Reset();
			ShutdownSingletons();
			Server.Stop();
			try { Directory.Delete(Temp, true); } catch (IOException) { }
		}

		/// <summary>
		/// What the UI scenes and Main's boot give the screen manager: the shared UI root with the scene data, the
		/// menu bars with the wallet, the loading overlay and popup screens, then UIScreenManager.Initialize as Main calls it.
		/// </summary>
		protected UISceneData OpenUI(params UIScreen[] _screens)
		{
			GameObject root = new GameObject("UI Root");
			root.tag = "UISharedRoot";
			root.AddComponent<UIRoot>();
			UISceneData sceneData = root.AddComponent<UISceneData>();
			UIMenubars bars = Child<UIMenubars>(root, "Bars", 0);
			Set(bars, "m_walletHandler", Child<UIWalletHandler>(bars.gameObject, "Wallet"));
			Set(sceneData, "m_uiMenuBars", bars);
			Set(sceneData, "m_assassinContainer", Child<Assets.Scripts.UI.Behaviours.UIAssassinContainer>(root, "AssassinContainer", 0));
			sceneData.ShopDetails = Child<Assets.Scripts.UI.Screens.ShopScreen.UIShopDetails>(root, "ShopDetails", 0); // as the shop's scene registers it; a short wallet looks up its catalogue
			Screen<UILoadingOverlay>(root, EScreenID.LoadingOverlay);
			foreach (EScreenID id in new[] { EScreenID.UIPopUp, EScreenID.UIPopUpBare })
			{
				// The heading label sits in its container widget, the anchor target of the header.
				UIPopup popup = Screen<UIPopup>(root, id);
				Get<UILabel>(popup, "Header").transform.parent = Get<UIWidget>(popup, "HeaderContainer").transform;
				Set(popup, "m_buttonPrefab", ButtonPrefab(popup.gameObject));
			}
			foreach (UIScreen screen in _screens)
				screen.transform.parent = root.transform;
			UIScreenManager.Instance.SceneData = sceneData;
			UIScreenManager.Instance.Initialize();
			return sceneData;
		}

		protected internal static T Child<T>(GameObject _parent, string _name, int _depth = 1) where T : Component
		{
			return (T)Child(_parent, _name, typeof(T), _depth);
		}

		/// <summary>A child object with the component, its own linked objects in place before it wakes, as in a prefab.</summary>
		private static Component Child(GameObject _parent, string _name, Type _type, int _depth)
		{
			GameObject go = new GameObject(_name);
			go.transform.parent = _parent.transform;
			if (_type == typeof(Transform))
				return go.transform;
			go.SetActive(false);
			Component component = go.AddComponent(_type);
			if (typeof(Assets.Scripts.UI.Utils.UIPrefabProxy).IsAssignableFrom(_type))
				Set(component, "m_prefab", ButtonPrefab(go)); // a prefab proxy (a button) instantiates its button prefab when it wakes
			if (_depth > 0)
				Wire(component, _depth - 1);
			go.SetActive(true);
			return component;
		}

		/// <summary>The button prefab of the popups: a widget with the game's button.</summary>
		private static GameObject ButtonPrefab(GameObject _parent)
		{
			GameObject prefab = new GameObject("ButtonPrefab");
			prefab.transform.parent = _parent.transform;
			prefab.AddComponent<UIWidget>();
			Wire(prefab.AddComponent<Assets.Scripts.UI.UIExtendedButton>());
			Wire(prefab.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonLabelHandler>());
			return prefab;
		}

		/// <summary>
		/// Gives a component the objects its scene or prefab links in its inspector fields: each empty [SerializeField]
		/// field of a concrete component type (or GameObject) gets a child object of its own; an array or list field, as the
		/// engine loads it, is empty rather than null.
		/// </summary>
		protected static T Wire<T>(T _component, int _depth = 0) where T : Component
		{
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			for (Type t = _component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (var field in t.GetFields(flags))
				{
					if (field.GetCustomAttributes(typeof(SerializeField), true).Length == 0 && !field.IsPublic || field.GetValue(_component) != null)
						continue;
					if (field.FieldType.IsArray)
						field.SetValue(_component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
					else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
						field.SetValue(_component, Activator.CreateInstance(field.FieldType));
					else if (field.FieldType == typeof(GameObject))
						field.SetValue(_component, Child(_component.gameObject, field.Name, typeof(Transform), 0).gameObject);
					else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
						field.SetValue(_component, Child(_component.gameObject, field.Name, field.FieldType, _depth));
				}
			return _component;
		}

		/// <summary>A list as the screens' scenes hold it: a vertical scroll view (with its panel) under the parent, its wrap content, and the row prefab the content copies.</summary>
		protected static Assets.Scripts.UI.Interaction.UIExtendedWrapContent ScrollList(Component _parent, GameObject _row)
		{
			GameObject view = new GameObject("ScrollView");
			view.AddComponent<Assets.Scripts.UI.Interaction.UIWrapScrollView>().movement = UIScrollView.Movement.Vertical;
			view.transform.parent = _parent.transform;
			var content = Child<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(view, "Content", 0);
			Set(content, "m_childPrefab", _row);
			return content;
		}

		protected static T Screen<T>(GameObject _parent, EScreenID _id) where T : UIScreen
		{
			T screen = Child<T>(_parent, _id.ToString());
			Set(screen, "m_id", _id);
			return screen;
		}

		protected static T Get<T>(object _target, string _field)
		{
			for (Type t = _target.GetType(); t != null; t = t.BaseType)
			{
				var field = t.GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (field != null)
					return (T)field.GetValue(_target);
			}
			throw new MissingMemberException(_target.GetType().Name, _field);
		}

		/// <summary>Sets a field or property as the scene (an inspector field) or Main's boot does.</summary>
		protected internal static void Set(object _target, string _name, object _value)
		{
			for (Type t = _target.GetType(); t != null; t = t.BaseType)
			{
				var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
				var field = t.GetField(_name, flags);
				if (field != null) { field.SetValue(_target, _value); return; }
				var prop = t.GetProperty(_name, flags);
				if (prop != null) { prop.SetValue(_target, _value); return; }
			}
			throw new MissingMemberException(_target.GetType().Name, _name);
		}

		/// <summary>A tap on a button of the popup screen now shown, as its button's click handler passes it on.</summary>
		protected static void TapPopupButton(int _index)
		{
			Tap(((UIPopup)UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp)).GetButton(_index));
		}

		/// <summary>A free assassin slot for the player, as a bought one leaves it (here through the cheat page's request).</summary>
		protected void FreeAssassinSlot()
		{
			Assert.False(Assets.Scripts.UI.Utils.Extensions.NetworkExtensions.IsError(Call(_cb => Profiles.UserProfileCheat(global::AcierProtocol.CheatRequest.CheatType.ADD_RESOURCES, "", new CheatParameters { Param1 = 1, Param2 = (int)global::AcierProtocol.EResourceType.AssassinSlot }, _cb))));
		}

		/// <summary>The shared popup shows an error (the game's popup for a refused request).</summary>
		protected static bool ErrorPopupShown()
		{
			return UIScreenManager.Instance.IsPopupOpen() && ((UIPopup)UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp)).CurrentContentType == UIPopup.EContentType.ErrorMessage;
		}

		/// <summary>Frames run, as many as given, while the replies come.</summary>
		protected void PumpFrames(int _frames)
		{
			int frames = 0;
			Pump(() => ++frames > _frames);
		}

		/// <summary>The shared popup's header text.</summary>
		protected static string PopupHeader()
		{
			return Get<UILabel>(UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp), "Header").text;
		}

		/// <summary>A tap on the button, as NGUI runs its click handlers (the button current meanwhile).</summary>
		protected static void Tap(UIButton _button)
		{
			UIButton.current = _button;
			EventDelegate.Execute(_button.onClick);
			UIButton.current = null;
		}

		/// <summary>
		/// The info popup as its prefab has it (its panel, the heading in its container, its buttons with their sounds),
		/// with the content view of one type already loaded under its content parent, its list rows made of the given row component.
		/// </summary>
		protected static UIInfoPopup InfoPopup<TContent, TRow>(UIInfoPopup.EContentType _type) where TContent : Assets.Scripts.UI.InfoPopup.InfoPopUpContentView where TRow : Component
		{
			GameObject go = new GameObject("InfoPopup");
			go.AddComponent<UIPanel>();
			UIInfoPopup popup = Wire(go.AddComponent<UIInfoPopup>(), 1);
			Get<UIExtendedLabel>(popup, "m_headerText").transform.parent = Get<UIWidget>(popup, "m_headerContainer").transform;
			foreach (string button in new[] { "m_singleButton", "m_primaryButton", "m_secondaryButton" })
				Get<Assets.Scripts.UI.Utils.UIButtonProxy>(popup, button).Button.gameObject.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonSounds>();
			GameObject content = new GameObject(_type + "Content");
			content.transform.parent = Get<UIWidget>(popup, "m_contentParent").transform;
			content.AddComponent<UIWidget>();
			TContent view = Wire(content.AddComponent<TContent>(), 1);
			GameObject row = new GameObject("StatRow"); // a row of the content's stats list: a widget with its value handler
			row.transform.parent = content.transform;
			row.AddComponent<UIWidget>();
			Wire(row.AddComponent<TRow>());
			Set(view.GetComponentInChildren<Assets.Scripts.UI.InfoPopup.Misc.InfoStatsListHandler>(true), "m_statItemPrefab", row);
			var handle = Activator.CreateInstance(typeof(UIInfoPopup).GetNestedType("PrefabHandle", System.Reflection.BindingFlags.NonPublic));
			Set(handle, "Type", _type);
			Set(handle, "PrefabPath", "UI/InfoPopup/" + _type);
			Set(handle, "CachedInstance", content);
			Get<System.Collections.IList>(popup, "m_prefabs").Add(handle);
			return popup;
		}

		private static void ShutdownSingletons()
		{
			Singleton<StateManager>.Shutdown();
			Singleton<UIScreenManager>.Shutdown();
			Singleton<Assets.Scripts.Mission.UI.UiMain>.Shutdown();
			Singleton<SolraDor.Utils.Timer>.Shutdown();
			Singleton<global::SharedBaseLib.System.Cache.Manager>.Shutdown(); // its folder, made as it starts, went with the last test's data folder
			typeof(Assets.Scripts.Audio.AudioManager).GetProperty("Instance").SetValue(null, null);
		}

		/// <summary>Runs frames as Main's Update does (the store pumped each frame) until done.</summary>
		protected void Pump(Func<bool> _done, int _ms = 10000)
		{
			var clock = Stopwatch.StartNew();
			while (!_done())
			{
				Assert.True(clock.ElapsedMilliseconds < _ms, "timed out");
				EngineHost.Step();
				SolraDor.Utils.Timer.Instance.Step();
				if (Store != null)
					Store.Update();
				Thread.Sleep(1);
			}
		}

		/// <summary>Starts a ProfileManager call and pumps until its callback ran; returns the result.</summary>
		protected IAsyncResult Call(Action<AsyncCallback> _start)
		{
			IAsyncResult result = null;
			_start(_r => result = _r);
			Pump(() => result != null);
			return result;
		}
	}
}
