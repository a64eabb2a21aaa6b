using System.Linq;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MissionDetailsScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J05, the contract side: the assassin's contracts on the mission screen (the set-up of MissionScreenTests), its heroic rank switch and paid refresh.</summary>
	public class ContractTests : UITestBase
	{
		private readonly UIMissionManager m_manager;
		private Assets.Scripts.UI.HirelingScreen.HirelingData m_hirelings;

		public ContractTests()
		{
			new Assets.Scripts.Mission.UI.UILoadingScreen(); // UiMain's loading screen, hidden
			Assets.Scripts.UI.EnvironmentBridge.EnvironmentBridgeMain.ResetManager(); // as the UI scene's start-up does
			Player.Scenes.AnimusGlobe();
			UIScreen screen = Screen<UIScreen>(new GameObject("UIMissionsScreen"), EScreenID.Mission);
			m_manager = Child<UIMissionManager>(screen.gameObject, "Missions", 4);
			// The details' labels that show or hide with their row sit in a row of their own.
			var details = Get<MissionDetailsData>(m_manager, "m_missionDetailsData");
			foreach (string label in new[] { "m_LongDescription", "m_missionXPReward", "m_challengeXPReward" })
				Get<UILabel>(details, label).transform.parent = Child<Transform>(details.gameObject, label + "Row");
			GameObject pin = EngineHost.Prefab("EarthPin");
			Wire(pin.AddComponent<EarthPinBase>());
			Set(Get<Component>(m_manager, "m_earthPinManager"), "m_earthPinPrefab", pin);
			List<UIMissionItemCampaigns>("m_missionListCampaigns");
			List<UIMissionItemCampaign>("m_missionListCampaignMissions");
			List<UIMissionItemContract>("m_missionListContractMissions");
			EventDelegate.Add(screen.onInit, m_manager.ScreenInit);
			UISceneData data = OpenUI(screen, Screen<UIScreen>(new GameObject("UIShopScreen"), EScreenID.ShopScreen), HirelingScreen()); // the shop: where a short wallet is sent
			// The rank display over the screen, its heroic rank drop-down a panel of its own.
			var display = new GameObject("RankDisplay");
			display.transform.parent = data.AssassinContainer.transform;
			display.SetActive(false);
			var rank = display.AddComponent<Assets.Scripts.UI.Behaviours.UIAssassinRankDisplay>();
			var dropDown = new GameObject("RankDropDown");
			dropDown.transform.parent = display.transform;
			dropDown.SetActive(false);
			dropDown.AddComponent<UIPanel>();
			GameObject item = EngineHost.Prefab("RankItem");
			item.AddComponent<UIWidget>();
			Wire(item.AddComponent<Assets.Scripts.UI.Behaviours.UIDropDownItem>());
			var rankDropDown = dropDown.AddComponent<Assets.Scripts.UI.Behaviours.UIDropDown>();
			Set(rankDropDown, "m_listItem", item);
			Set(rank, "m_rankDropDown", Wire(rankDropDown));
			Wire(rank);
			dropDown.SetActive(true);
			display.SetActive(true);
			Set(data.AssassinContainer, "m_display", rank);
			Set(data, "m_backButton", Child<GenericBackButton>(data.gameObject, "BackButton"));
			Set(data, "m_loadAnimationManager", Assets.Scripts.UI.Loading.LoadAnimationManager.CreateNewInstance(data.transform)); // the pins' images load with it
		}

		public override void Dispose()
		{
			EngineHost.Prefabs.Remove("UI/Animus/Widgets/Assassin/AssassinPreviewFloor/AssassinPreviewFloorPlane"); // the globe scene's floor plane
			base.Dispose();
		}

		/// <summary>The hireling screen: its hireling list and navigation on one object, the tab prefab the list copies.</summary>
		private UIScreen HirelingScreen()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("UIMissionsHirelingScreen"), EScreenID.MissionHireling);
			var go = new GameObject("Hireling");
			go.transform.parent = screen.transform;
			go.SetActive(false);
			m_hirelings = go.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingData>();
			var navigation = go.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingNavigation>();
			Set(navigation, "m_hirelingData", m_hirelings);
			GameObject tab = EngineHost.Prefab("HirelingTab");
			tab.AddComponent<UIWidget>();
			Set(m_hirelings, "m_hirelingTabPrefab", Wire(tab.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingTab>(), 1).gameObject);
			Wire(m_hirelings, 1);
			Wire(navigation, 1);
			go.SetActive(true);
			EventDelegate.Add(screen.onInit, m_hirelings.ScreenInit);
			return screen;
		}

		/// <summary>A list's scroll view and its row prefab.</summary>
		private void List<TRow>(string _field) where TRow : UIMissionItemBase
		{
			var list = Get<UIMissionListBase>(m_manager, _field);
			var row = EngineHost.Prefab("Row");
			row.AddComponent<UIWidget>();
			var content = ScrollList(list, Wire(row.AddComponent<TRow>(), 1).gameObject);
			content.gameObject.AddComponent<Assets.Scripts.UI.Utils.UIFocusChildInScrollView>();
			Set(list, "m_wrapperContainer", content);
			Set(list, "m_itemAnchorTarget", Child<UIWidget>(list.gameObject, "AnchorTarget", 0));
		}

		private static MissionSelectionManager Selection { get { return StateManager.Instance.MissionSelectionManager; } }

		/// <summary>A tap on the list's primary action button, as its click handler passes it on.</summary>
		private void TapPrimary(string _list)
		{
			UIButton button = Get<UIMissionActionButtonBar>(Get<UIMissionSubMenuBase>(m_manager, _list), "m_actionButtonBar").GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary);
			UIButton.current = button;
			EventDelegate.Execute(button.onClick);
			UIButton.current = null;
		}

		private static string[] Shown(UIMissionListContractMissions _list)
		{
			var ids = new System.Collections.Generic.List<string>();
			foreach (Transform row in Get<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(_list, "m_wrapperContainer").Children)
				if (row.gameObject.activeSelf)
					ids.Add(row.GetComponent<UIMissionItemBase>().ItemId);
			ids.Sort();
			return ids.ToArray();
		}

		private static string[] Contracts(int _rank)
		{
			var ids = new System.Collections.Generic.List<string>();
			foreach (global::AcierProtocol.Mission mission in Profiles.CurrentAssassin == null ? new global::AcierProtocol.Mission[0] : Profiles.Profile.missionCollection.GetMissionsByAssassin(Profiles.CurrentAssassin.id).GetMissionsByAssassinAndRank(Profiles.CurrentAssassin.id, _rank).missions)
				ids.Add(mission.id);
			ids.Sort();
			return ids.ToArray();
		}

		private UIMissionListContractMissions OpenContracts()
		{
			Selection.SubMenuType = MissionSelectionManager.EMissionMenu.ContractMissions;
			UIScreenManager.Instance.ChangeScreen(EScreenID.Mission);
			var list = Get<UIMissionListContractMissions>(m_manager, "m_missionListContractMissions");
			Pump(() => list.CurrentSelected != null);
			SolraDor.Utils.Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.FlowHandler.OnEnterAnimusFromStartUp(); // the list's change animation waits for it
			return list;
		}

		/// <summary>A tap on the list's refresh button, then on the refresh popup's buy button.</summary>
		private void TapRefresh()
		{
			UIButton button = Get<UIMissionActionButtonBar>(Get<UIMissionSubMenuBase>(m_manager, "m_missionListContractMissions"), "m_actionButtonBar").GetButtonByType(UIMissionActionButtonBar.EButtonType.Secondary);
			UIButton.current = button;
			EventDelegate.Execute(button.onClick);
			UIButton.current = null;
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			TapPopupButton(0);
		}

		private static long Coins { get { return Profiles.Profile.GetResourceAmountByType(global::AcierProtocol.EResourceType.SoftCurrency); } }

		[Fact]
		public void TheContractListShowsTheAssassinsContractsOfTheChosenHeroicRank()
		{
			var list = OpenContracts();
			Assert.Equal(3, Contracts(0).Length);
			Assert.Equal(Contracts(0), Shown(list));

			Selection.HeroicMissionRank = 1;
			Pump(() => Shown(list).Length == 3 && Shown(list)[0] == Contracts(1)[0]);
			Assert.Equal(Contracts(1), Shown(list));
		}

		[Fact]
		public void APaidRefreshChargesTheStaticsCostAndShowsNewContracts()
		{
			var list = OpenContracts();
			string[] before = Contracts(0);
			long coins = Coins;
			TapRefresh();
			Pump(() => Coins == coins - 100);
			Assert.NotEqual(before, Contracts(0));
			Pump(() => Shown(list).Length == 3 && Shown(list)[0] == Contracts(0)[0]);
			Assert.Equal(Contracts(0), Shown(list));
		}

		[Fact]
		public void ARefreshAboveTheWalletGoesToTheShopAndKeepsTheContracts()
		{
			// The player's wallet (on the server) holds less than the statics' 100 coins.
			Me.Profile.resources.resources.First(r => r.type == global::AcierProtocol.EResourceType.SoftCurrency).amount = 50;
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			var list = OpenContracts();
			string[] before = Contracts(0);
			TapRefresh();
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);
			Assert.Equal(50, Coins);
			Assert.Equal(before, Contracts(0));
			Assert.Equal(before, Shown(list));
		}

		[Fact]
		public void AFriendsAssassinIsTheHirelingPickedAndIsFetchedByItsHirelingId()
		{
			// A friend (another device's player, the request accepted there).
			object[] args = { new global::AcierProtocol.RegisterUserRequest { username = "friend", password = "pw" }, null };
			Server.GetType().GetMethod("Register", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Server, args);
			var friend = (GameServer.Player)args[1];
			Me.Friends.Add(friend);
			friend.Friends.Add(Me);
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			string hireling = friend.Profile.assassins.assassins[0].id;

			UIScreenManager.Instance.ChangeScreen(EScreenID.MissionHireling);
			Pump(() => Profiles.LastSelectedHirelingId != null && (string)(Assets.Scripts.UI.Types.UIStringType)Profiles.LastSelectedHirelingId == hireling);

			// The preview's request: the friend's assassin by its hireling id, for the player's assassin.
			var result = (Assets.Scripts.Network.IAsyncDataResult<global::AcierProtocol.GetForeignAssassinResponse>)Call(_cb => Profiles.GetForeignAssassinByHirelingId(hireling, Profiles.CurrentAssassin.id, _cb));
			Assert.Equal(hireling, result.Result().assassin.id);
		}
	}
}
