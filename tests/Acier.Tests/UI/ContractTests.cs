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
	/// <summary>Choosing a mission, the contract side: the assassin's contracts on the mission screen (MissionScreenBase), its heroic rank switch and paid refresh.</summary>
	public class ContractTests : MissionScreenBase
	{
		private Assets.Scripts.UI.HirelingScreen.HirelingData m_hirelings;

		/// <summary>The shop (where a short wallet is sent) and the hireling screen.</summary>
		protected override UIScreen[] OtherScreens() => new[] { Screen<UIScreen>(new GameObject("UIShopScreen"), EScreenID.ShopScreen), HirelingScreen() };

		/// <summary>The hireling screen: its hireling list and navigation on one object, the tab prefab the list copies.</summary>
		private UIScreen HirelingScreen()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("UIMissionsHirelingScreen"), EScreenID.MissionHireling);
			var go = new GameObject("Hireling");
			go.transform.parent = screen.transform;
			// Kept inactive while it is wired: Unity defers Awake and OnEnable until activation,
			// so the hireling components first run with the fields set below.
			go.SetActive(false);
			m_hirelings = go.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingData>();
			var navigation = go.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingNavigation>();
			Set(navigation, "m_hirelingData", m_hirelings);
			GameObject tab = EngineHost.Prefab("HirelingTab");
			tab.AddComponent<UIWidget>();
			Set(m_hirelings, "m_hirelingTabPrefab", Wire(tab.AddComponent<Assets.Scripts.UI.HirelingScreen.HirelingTab>(), 1).gameObject);
			Wire(m_hirelings, 1);
			Wire(navigation, 1);
			// The preview test runs this onClick list directly.
			EventDelegate.Add(Get<UIButton>(navigation, "m_openPreviewButton").onClick, navigation.OnClickOpenPreview);
			go.SetActive(true);
			// The screen's init fills the hireling list.
			EventDelegate.Add(screen.onInit, m_hirelings.ScreenInit);
			return screen;
		}

		/// <summary>
		/// Ids of the active rows only, since the wrap content keeps inactive rows among its
		/// children; sorted so the comparison with Contracts ignores row order.
		/// </summary>
		private static string[] Shown(UIMissionListContractMissions _list)
		{
			var ids = new System.Collections.Generic.List<string>();
			foreach (Transform row in Get<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>(_list, "m_wrapperContainer").Children)
				if (row.gameObject.activeSelf)
					ids.Add(row.GetComponent<UIMissionItemBase>().ItemId);
			ids.Sort();
			return ids.ToArray();
		}

		/// <summary>
		/// The profile's missions for the current assassin at one heroic rank, sorted; empty when
		/// there is no current assassin.
		/// </summary>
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
			// The list has a selection once it is filled.
			Pump(() => list.CurrentSelected != null);
			SolraDor.Utils.Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.FlowHandler.OnEnterAnimusFromStartUp(); // the list's change animation waits for it
			return list;
		}

		/// <summary>A tap on the list's refresh button, then on the refresh popup's buy button.</summary>
		private void TapRefresh()
		{
			TapAction("m_missionListContractMissions", UIMissionActionButtonBar.EButtonType.Secondary);
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			TapPopupButton(0);
		}

		private static long Coins { get { return Profiles.Profile.GetResourceAmountByType(global::AcierProtocol.EResourceType.SoftCurrency); } }

		[Fact]
		public void TheContractListShowsTheAssassinsContractsOfTheChosenHeroicRank()
		{
			var list = OpenContracts();
			// The fixture has three contracts at rank 0, so an empty list cannot pass.
			Assert.Equal(3, Contracts(0).Length);
			Assert.Equal(Contracts(0), Shown(list));

			Selection.HeroicMissionRank = 1;
			// The rank change rebuilds the list over several frames, so wait until it shows rank
			// 1's first id.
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
			// 100 coins is the statics' refresh cost.
			Pump(() => Coins == coins - 100);
			// The refresh replaced the contracts in the profile.
			Assert.NotEqual(before, Contracts(0));
			// The list follows the profile only after its rebuild.
			Pump(() => Shown(list).Length == 3 && Shown(list)[0] == Contracts(0)[0]);
			Assert.Equal(Contracts(0), Shown(list));
		}

		[Fact]
		public void ARefreshAboveTheWalletGoesToTheShopAndKeepsTheContracts()
		{
			// The player's wallet (on the server) holds less than the statics' 100 coins.
			Me.Profile.resources.resources.First(r => r.type == global::AcierProtocol.EResourceType.SoftCurrency).amount = 50;
			// The server's wallet was changed, so reload it into the client profile.
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			var list = OpenContracts();
			string[] before = Contracts(0);
			TapRefresh();
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);
			// Nothing was charged.
			Assert.Equal(50, Coins);
			Assert.Equal(before, Contracts(0));
			// The list still shows the old contracts.
			Assert.Equal(before, Shown(list));
		}

		[Fact]
		public void TheHirelingPickedIsAFriendsAssassinAndItsPreviewShowsIt()
		{
			global::AcierProtocol.Assassin hireling = Friend("Brando", global::AcierProtocol.Assassin.EClassTypeId.Shadowblade).Profile.assassins.assassins[0];
			var preview = AssassinPreview(UIScreenManager.Instance.SceneData);
			UIScreenManager.Instance.ChangeScreen(EScreenID.MissionHireling);
			// The hireling id is a UIStringType and is cast to string to compare it with the
			// friend's assassin.
			Pump(() => Profiles.LastSelectedHirelingId != null && (string)(Assets.Scripts.UI.Types.UIStringType)Profiles.LastSelectedHirelingId == hireling.id);

			// The preview button: the friend's assassin by its hireling id.
			EventDelegate.Execute(Get<UIButton>(m_hirelings.GetComponent<Assets.Scripts.UI.HirelingScreen.HirelingNavigation>(), "m_openPreviewButton").onClick);
			AssertPreviewShows(preview, "Brando", hireling, "Shadowblade", "Head_Shadowblade");
		}
	}
}
