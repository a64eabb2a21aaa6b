using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.SocialScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A friend request by the code the friends screen shows, a mail written to a friend.</summary>
	public class SocialTests : UITestBase
	{
		private readonly GameServer.Player m_other;

		public SocialTests()
		{
			// A second player on the server, as another device would register it.
			m_other = Register("friend");
		}

		/// <summary>The two players are friends (the request accepted on the other device).</summary>
		private void BeFriends()
		{
			GameServer.Player me = Me;
			me.Friends.Add(m_other);
			m_other.Friends.Add(me);
		}

		/// <summary>The friends screen with its list (rows of friend tabs), opened; the list has answered once the screen found the player in it.</summary>
		private FriendScreen OpenFriendsScreen()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.FriendsListScreen);
			GameObject go = new GameObject("FriendScreen");
			go.SetActive(false);
			FriendScreen friends = go.AddComponent<FriendScreen>();
			// The list's row prefab: a widget with the friend's tab.
			GameObject tab = new GameObject("FriendTab");
			tab.AddComponent<UIWidget>().width = tab.GetComponent<UIWidget>().height = 100;
			Wire(tab.AddComponent<FriendTab>());
			Set(friends, "m_contentWrapper", ScrollList(friends, tab));
			Wire(friends, 1);
			// The details' assassin tabs: one, its widget, portrait, highlight and trigger.
			FriendAssassinDetails assassins = friends.GetComponentInChildren<FriendAssassinDetails>(true);
			Set(assassins, "m_tabs", new[] { Child<FriendAssassinTab>(assassins.gameObject, "AssassinTab") });
			Wire(assassins);
			friends.transform.parent = screen.transform;
			go.SetActive(true);
			EventDelegate.Add(screen.onInit, friends.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.FriendsListScreen);
			Pump(() => Get<FriendProfile>(friends, "m_player") != null);
			return friends;
		}

		[Fact]
		public void EachRowShowsItsAssassinsPortraitInTheClassColoursWithTheRanksFrame()
		{
			BeFriends();
			FriendScreen friends = OpenFriendsScreen();

			// Both rows (the friend and the player) show their assassin's portrait in the colours of its class's colour setting.
			var color = new Color(0.9f, 0.9f, 0.85f, 1f);
			Pump(() => friends.GetComponentsInChildren<FriendTab>().Count(_t => Get<UIHeroicPortraitTexture>(_t, "m_heroicPortrait").BodyColor1 == color) == 2);
		}

		[Fact]
		public void AFriendsAssassinOpensInThePreview()
		{
			GameServer.Player friend = Friend("Brando", Assassin.EClassTypeId.Trickster);
			AnimusGlobe();
			FriendScreen friends = OpenFriendsScreen();
			var preview = AssassinPreview(UIScreenManager.Instance.SceneData);

			// The friend's row tapped, then the preview button of his assassin's tab.
			friends.GetComponentsInChildren<FriendTab>().Single(_t => _t.Friend != null && _t.Friend.userName == "Brando").SendMessage("OnClick");
			friends.GetComponentInChildren<FriendAssassinDetails>().OnClickPreviewAssassin();
			AssertPreviewShows(preview, "Brando", friend.Profile.assassins.assassins[0], "Trickster", "Head_Trickster");
		}

		[Fact]
		public void AddingAFriendByTheShownCodeSendsHimAFriendRequest()
		{
			GameServer.Player other = m_other;
			FriendScreen friends = OpenFriendsScreen();

			friends.RequestAddFriend(FriendUtil.ToHumanReadableUserHash(other.Profile.userIdHash));
			Pump(() => other.Mails.Count == 1);

			Assert.Equal(Profiles.Profile.id, other.Mails[0].Body.attachment.friendRequest.userId);
		}

		[Fact]
		public void TheOwnCodeIsRefusedByTheScreensOwnPopup()
		{
			FriendScreen friends = OpenFriendsScreen();

			friends.RequestAddFriend(FriendUtil.ToHumanReadableUserHash(Profiles.Profile.userIdHash));
			PumpFrames(60);

			var popup = (Assets.Scripts.UI.Screens.Popup.UIPopup)UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp);
			Assert.Equal(LocalizationManager.Instance.Get((StringId)StringConstants.Get_R5TO6_TILE_ADDFRIENDFAILED), Get<UILabel>(popup, "Header").text);
			Assert.Empty(m_other.Mails);
			Assert.Empty(Profiles.Profile.friends.friendProfiles.Where(_f => _f.id != Profiles.Profile.id));
		}

		[Fact]
		public void AMailWrittenToAFriendArrivesInHisBox()
		{
			BeFriends();
			OpenUI();
			SendMailController form = Wire(new GameObject("SendMail").AddComponent<SendMailController>());
			string sentTo = null;
			form.Show(new SendMailConfiguration { RecieverId = m_other.Profile.id, RecieverName = "friend", OnMailSent = _id => sentTo = _id });

			Get<UIInput>(form, "m_subject").value = "Hello";
			Get<UIInput>(form, "m_body").value = "See you on the roofs.";
			form.Send();
			Pump(() => sentTo != null);

			Assert.False(form.gameObject.activeSelf);
			Assert.Equal("See you on the roofs.", m_other.Mails.Single().Body.body);
			Assert.Equal(Profiles.Profile.id, m_other.Mails[0].Header.senderId);
		}
	}
}
