using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The mail screen lists the player's mails, shows the first one and accepts its friend request.</summary>
	public class MailTests : UITestBase
	{
		private MailScreen m_mail;

		/// <summary>The mail screen's scene: the header list (a scroll view of header rows) and the mail view with its two body panels.</summary>
		private void OpenMailScreen()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.MailScreen);
			screen.gameObject.SetActive(false);
			m_mail = Child<MailScreen>(screen.gameObject, "Mail", 1);
			MailController view = Get<MailController>(m_mail, "m_mailController");
			MailHeadersController headers = Get<MailHeadersController>(m_mail, "m_headersController");
			Set(headers, "m_mailController", view); // the list reads the same mail view
			Wire(headers, 1);
			Wire(view, 1);
			Wire(Get<SendMailController>(m_mail, "m_sendMailController"), 1);
			Set(view, "m_tween", Child<BBTweenAlpha>(view.gameObject, "Tween", 0));
			Set(view, "m_bodyController", new[] { Child<MailBodyController>(view.gameObject, "Body0", 2), Child<MailBodyController>(view.gameObject, "Body1", 2) });
			GameObject row = EngineHost.Prefab("MailHeader");
			row.AddComponent<UIWidget>().height = 100;
			Wire(row.AddComponent<MailHeaderController>());
			Set(headers, "m_wrapper", ScrollList(headers, row));
			// The friends a mail can be sent to, in a list of their own.
			RecieverListController recievers = Get<RecieverListController>(m_mail, "m_recievers");
			GameObject reciever = EngineHost.Prefab("Reciever");
			reciever.AddComponent<UIWidget>().height = 100;
			reciever.AddComponent<UIButton>();
			Child<UILabel>(reciever, "Name", 0);
			Set(recievers, "m_wrapper", ScrollList(recievers, reciever));
			EventDelegate.Add(screen.onInit, m_mail.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.MailScreen);
			Pump(() => screen.IsActivated);
		}

		private const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;

		/// <summary>Another player on the server, as another device registers him.</summary>
		private GameServer.Player Other()
		{
			return Register("friend");
		}

		/// <summary>The shown mail's attachment panel, once its body came.</summary>
		private MailAttachmentController ShownAttachment()
		{
			MailAttachmentController attachment = null;
			Pump(() => (attachment = m_mail.GetComponentsInChildren<MailAttachmentController>(true).FirstOrDefault(_a => Get<MailBody>(_a, "m_body") != null)) != null);
			return attachment;
		}

		private static void TapAccept(MailAttachmentController _attachment)
		{
			EventDelegate.Execute(Get<Assets.Scripts.UI.Utils.UIButtonProxy>(_attachment, "m_acceptButton").Button.onClick);
		}

		[Fact]
		public void AcceptingAFriendRequestMailMakesBothFriends()
		{
			// The other player asks for friendship, as his friends screen sends it.
			GameServer.Player other = Other(), me = Me;
			Server.GetType().GetMethod("SendFriendRequest", Private).Invoke(Server, new object[] { other, new SendFriendRequestRequest { userIdHash = me.Profile.userIdHash } });
			OpenMailScreen();

			TapAccept(ShownAttachment());
			Pump(() => me.Friends.Count == 1);

			Assert.Same(other, me.Friends[0]);
			Assert.Empty(me.Mails);
		}

		[Fact]
		public void TheReceiverListOffersTheFriendsNotThePlayer()
		{
			Friend("Brando", Assassin.EClassTypeId.Thief);
			OpenMailScreen();

			Tap(Get<UIButton>(m_mail, "m_sendButton"));
			PumpFrames(2);

			// The server's friend list holds the player's own entry too; the list offers only the friend.
			RecieverListController recievers = Get<RecieverListController>(m_mail, "m_recievers");
			Assert.Equal(new[] { "Brando" }, recievers.GetComponentsInChildren<UILabel>().Select(_l => _l.text));
			Tap(recievers.GetComponentInChildren<UIButton>());
			Assert.Equal("Brando", Get<UILabel>(Get<SendMailController>(m_mail, "m_sendMailController"), "m_recieverName").text);
		}

		[Fact]
		public void AGiftItemIsNotClaimedIntoAFullInventory()
		{
			GameServer.Player me = Me;
			var sword = new InventoryElement { id = "gift", guid = StateManager.Instance.TemplateManager.ShopTable.bundles[0].itemDefGuid, category = EInventoryElementCategory.InventoryItem, itemData = new ItemData() };
			var gift = new MailAttachment { gift = new MailGift { elements = new InventoryElements { elements = new[] { sword } } } };
			Server.GetType().GetMethod("Deliver", Private).Invoke(null, new object[] { me, Other(), EMailAttachmentType.MailAttachmentTypeGift, gift, "A gift", "" });
			me.Profile.Inventory.maxSize = 0; // full: the next reply brings it
			OpenMailScreen();

			TapAccept(ShownAttachment());
			PumpFrames(60); // time for a reply, had anything been sent

			// Nothing was sent: no refusal from the server shows, the mail stays.
			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.Single(me.Mails);
			Assert.Empty(Profiles.Profile.Inventory.elements);
		}
	}
}
