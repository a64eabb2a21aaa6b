using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.AccordionTab;
using Assets.Scripts.UI.MVC.Controllers.Accordion;
using Assets.Scripts.UI.MVC.Controllers.Leaderboard;
using Assets.Scripts.UI.MVC.UIView.Accordion;
using Assets.Scripts.UI.MVC.Models.Accordion;
using Assets.Scripts.UI.MVC.Models.Rankings;
using Assets.Scripts.UI.MVC.Controllers.Rankings;
using Assets.Scripts.UI.MVC.UIView.Rankings;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Leaderboard;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The leaderboard screen loads the boards on opening and shows them in its accordion.</summary>
	public class LeaderboardTests : UITestBase
	{
		private UILeaderboardScreenChild OpenLeaderboard()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.LeaderboardScreen);
			UILeaderboardScreenChild child = new GameObject("Leaderboard").AddComponent<UILeaderboardScreenChild>();
			// One accordion in the scene, linked from the screen and from the leaderboard's accordion controller; its tab prefabs are buttons.
			var view = new GameObject("AccordionView").AddComponent<UIAccordionRootView>();
			view.transform.parent = child.transform;
			Set(view, "m_categoryTabPrefab", Tab<UIAccordionLeaderboardCategoryTab>(view));
			Set(view, "m_entryTabPrefab", Tab<UIAccordionLeaderboardEntryTab>(view));
			Wire(view);
			var root = Child<UIAccordionRootController>(child.gameObject, "Accordion", 0);
			Set(root, "m_accordionRootView", view);
			Set(child, "m_accordionRootController", root);
			Set(Child<UILeaderboardAccordionController>(child.gameObject, "AccordionController", 0), "m_accordionRootController", root);
			Set(child, "m_leaderboardAccordionController", child.GetComponentInChildren<UILeaderboardAccordionController>());
			Wire(child, 4);
			// Each view of the scene sits on its widget, its view root; the anchor targets the views name are widgets.
			foreach (var v in child.GetComponentsInChildren<Assets.Scripts.UI.MVC.UIView.UIViewPresenterBase>(true))
			{
				if (v.ViewRoot == null)
					Set(v, "m_view", v.gameObject.AddComponent<UIWidget>());
				foreach (var f in v.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
					if (f.FieldType == typeof(UIRect) && f.GetValue(v) == null)
						f.SetValue(v, Child<UIWidget>(v.gameObject, f.Name));
			}
			// The ranks list: rows of rank entries.
			GameObject row = new GameObject("RankEntry");
			row.AddComponent<UIWidget>().width = row.GetComponent<UIWidget>().height = 100;
			Set(row.AddComponent<UIRankEntryController>(), "m_rankEntryView", Wire(row.AddComponent<UIRankEntryView>()));
			var list = child.GetComponentInChildren<UIRankEntriesWrapperView>();
			Set(list, "m_wrapperContainer", ScrollList(list, row));
			child.transform.parent = screen.transform;
			EventDelegate.Add(screen.onInit, child.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.LeaderboardScreen);
			Pump(() => Get<GetLeaderBoardsResponse>(child, "m_leaderboardResult") != null);
			return child;
		}

		private static T Tab<T>(Component _parent) where T : UIAccordionBaseTab
		{
			GameObject tab = new GameObject(typeof(T).Name);
			tab.transform.parent = _parent.transform;
			tab.AddComponent<UIWidget>();
			tab.AddComponent<UIButton>();
			return Wire(tab.AddComponent<T>());
		}

		[Fact]
		public void OpeningLoadsTheBoardsAndTheFriendsTabListsThePlayer()
		{
			UILeaderboardScreenChild child = OpenLeaderboard();
			var root = Get<UIAccordionRootController>(child, "m_accordionRootController");
			// The globals header sorts first: it is the one selected.
			var header = (UIAccordionCategoryLeaderboardModel)root.CurrentSelectedTab.ModelData;
			Assert.Equal(ELeaderboardType.GlobalsHeader, header.Type);

			Tap(Category(root, ELeaderboardType.GlobalFriends));

			var entries = Get<UIRankEntryBaseModel[]>(child.GetComponentInChildren<UIRankEntriesWrapperController>(), "m_rankEntries");
			Assert.Equal(Profiles.Profile.userName, entries.Single().Name);
			Assert.Equal(1, entries.Single().Position);
		}

		[Fact]
		public void TheEventTabListsThePlayersInTheEventByEventScore()
		{
			// The player, a friend and a stranger (another device's player) in the server's event, with their event scores.
			GameServer.Player stranger = Register("Nello");
			stranger.Profile.userName = "Nello";
			GameServer.Player friend = Friend("Brando", Assassin.EClassTypeId.Thief);
			string eventId = Me.Profile.eventsProgress.mainEventId;
			Me.Profile.eventsProgress.score = 30;
			friend.Profile.eventsProgress = new EventsProgress { mainEventId = eventId, score = 50 };
			stranger.Profile.eventsProgress = new EventsProgress { mainEventId = eventId, score = 10 };

			UILeaderboardScreenChild child = OpenLeaderboard();
			var root = Get<UIAccordionRootController>(child, "m_accordionRootController");
			Tap(Category(root, ELeaderboardType.EventsAll));

			var entries = Get<UIRankEntryBaseModel[]>(child.GetComponentInChildren<UIRankEntriesWrapperController>(), "m_rankEntries");
			Assert.Equal(new[] { "Brando", Profiles.Profile.userName, "Nello" }, entries.Select(_e => _e.Name));
			Assert.Equal(new long[] { 50, 30, 10 }, entries.Select(_e => _e.Score));
			Assert.Equal("aUI_icon_assassin", entries[1].RelationIconName); // the player's own row
		}

		/// <summary>The accordion's category tab of that board, its button.</summary>
		private static UIButton Category(UIAccordionRootController _root, ELeaderboardType _type)
		{
			return Get<System.Collections.Generic.List<UIAccordionBaseTab>>(_root, "m_children").Single(_t => _t.ModelData is UIAccordionCategoryLeaderboardModel m && m.Type == _type).GetComponent<UIButton>();
		}

		/// <summary>The globe scene (its environment bridge), the leaderboard with the friends board shown, and the UI scene's assassin preview.</summary>
		private Assets.Scripts.UI.MVC.Controllers.Assassin.UIAssassinAndEquipmentPreviewController OpenFriendsBoard(out UILeaderboardScreenChild _child)
		{
			AnimusGlobe();
			_child = OpenLeaderboard();
			var root = Get<UIAccordionRootController>(_child, "m_accordionRootController");
			Tap(Category(root, ELeaderboardType.GlobalFriends));
			return AssassinPreview(UIScreenManager.Instance.SceneData);
		}

		/// <summary>The board's row that shows the player of that name.</summary>
		private static UIRankEntryController Row(UILeaderboardScreenChild _child, string _name)
		{
			return _child.GetComponentsInChildren<UIRankEntryController>().Single(_r => Get<UIRankEntryBaseModel>(_r, "m_rankModel")?.Name == _name);
		}

		[Fact]
		public void AFriendsRowShowsTheFriendsAssassinInThePreview()
		{
			GameServer.Player friend = Friend("Brando", Assassin.EClassTypeId.Thief);
			UILeaderboardScreenChild child;
			var preview = OpenFriendsBoard(out child);

			Row(child, "Brando").OnControllerClicked(); // as the row's button does
			AssertPreviewShows(preview, "Brando", friend.Profile.assassins.assassins[0], "Thief", "Head_Thief");
		}

		[Fact]
		public void ARowWhoseAssassinIsGoneShowsTheErrorPopupAndNoPreview()
		{
			GameServer.Player friend = Friend("Brando", Assassin.EClassTypeId.Thief);
			UILeaderboardScreenChild child;
			var preview = OpenFriendsBoard(out child);
			friend.Profile.assassins.assassins = new Assassin[0]; // deleted on the friend's device since the board came

			Row(child, "Brando").OnControllerClicked();
			Pump(() => UIScreenManager.Instance.IsPopupOpen() && UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp).IsActivated);
			PumpFrames(30);
			Assert.Equal("Error", PopupHeader());
			Assert.False(preview.gameObject.activeSelf);
			Assert.Equal(0, UIScreenManager.Instance.SceneData.Placeholders.transform.GetChild(0).childCount);
		}
	}
}
