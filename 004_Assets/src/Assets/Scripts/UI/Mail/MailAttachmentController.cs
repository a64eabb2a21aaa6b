/*
 * Fills and drives the attachment panel of one opened mail. UpdateData keeps the header and body,
 * then shows either a friend request or a gift of items, resources or entitlements in the reward
 * item, the labels and one of two backgrounds, and asks the alignment box to lay out again; when
 * that finishes, OnLayoutFinished is raised. The accept and reject buttons are hooked up only
 * while the object is enabled and hand the stored header and body to OnProcessMailRequest with
 * true or false. ClaimReward plays the collect animation for the stored gift, so UpdateData must
 * run before it and before any button press.
 */
using AcierProtocol;
using static AcierProtocol.Quality;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Mail
{
	public class MailAttachmentController : MonoBehaviour
	{
		public event MailAttachmentController.HandleLayoutFinished OnLayoutFinished;

		public void Hide()
		{
			this.m_rewardItem.Close();
			base.gameObject.SetActive(false);
		}

		public void UpdateData(MailHeader _header, MailBody _body)
		{
			this.m_header = _header;
			this.m_body = _body;
			// The reward item is reset before either handler fills it. For attachment types other
			// than Player, Gift and ClaimReward neither handler runs, so labels and backgrounds
			// keep whatever an earlier call set.
			this.m_rewardItem.Close();
			MailAttachment attachment = _body.attachment;
			if (_header.attachmentType == EMailAttachmentType.Player)
			{
				this.HandleFriendRequest(attachment.friendRequest, _body.attachment);
			}
			else if (_header.attachmentType == EMailAttachmentType.Gift || _header.attachmentType == EMailAttachmentType.ClaimReward)
			{
				this.HandleGift(attachment.gift);
			}
			this.m_rejectButton.isEnabled = _body.CanBeRejected();
			// The relayout finishes later and reports back through OnPositionFinished.
			this.m_vBox.RepositionNow = true;
			string text = _body.IsItemGift() ? LocalizationManager.Instance.Get((StringId)4565, null) : LocalizationManager.Instance.Get((StringId)8407, null);
			// The label is optional here; item gifts get one caption and every other attachment
			// gets another.
			if (this.m_countLabelName != null)
			{
				this.m_countLabelName.text = text;
			}
		}

		public void ClaimReward(bool _isSentToInventory, EventDelegate.Callback _animationFinished = null, EventDelegate.Callback _resourceMovedFinished = null)
		{
			// A resource gift whose reward object is showing animates only its first resource,
			// starting from the reward sprite, and only when the amount is above zero.
			if (this.m_body.IsResourceGift() && this.m_rewardObject.activeSelf)
			{
				Resource resource = this.m_body.attachment.gift.resources.resources[0];
				if (resource.amount > 0L)
				{
					UIRecivedItemManager recivedItemMgr = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
					recivedItemMgr.StartReciveCoinAnimation(resource, this.m_rewardSprite.gameObject, null, false, _animationFinished, _resourceMovedFinished, _isSentToInventory);
				}
			}
			else if (this.m_rewardItem.IsActive)
			{
				// Otherwise the claim goes through the reward item, but only if it is active. If
				// neither branch applies, nothing runs and the callbacks are never called.
				this.m_rewardItem.Close();
				if (this.m_body.IsResourceGift())
				{
					this.m_rewardItem.ClaimReward(true, null, _animationFinished, _resourceMovedFinished);
				}
				if (this.m_body.IsItemGift() || this.m_body.IsEntitlementGift())
				{
					this.m_rewardItem.ClaimReward(true, null, _animationFinished, _resourceMovedFinished);
				}
			}
		}

		private void Awake()
		{
			// Lets the accept button report clicks while disabled, which is why OnAccept checks
			// isEnabled itself and can answer a blocked claim with a deny sound.
			this.m_acceptButton.AllowDisabledClick = true;
			// Both backgrounds stay hidden until a handler picks one.
			this.m_backgroundLarge.gameObject.SetActive(false);
			this.m_backgroundSmall.gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			// Paired with the removals in OnDisable so the handlers do not pile up when the panel
			// is enabled again.
			EventDelegate.Add(this.m_rejectButton.onClick, new EventDelegate.Callback(this.OnReject));
			EventDelegate.Add(this.m_acceptButton.onClick, new EventDelegate.Callback(this.OnAccept));
			EventDelegate.Add(this.m_vBox.OnReposition, new EventDelegate.Callback(this.OnPositionFinished));
		}

		private void OnDisable()
		{
			EventDelegate.Remove(this.m_rejectButton.onClick, new EventDelegate.Callback(this.OnReject));
			EventDelegate.Remove(this.m_acceptButton.onClick, new EventDelegate.Callback(this.OnAccept));
			EventDelegate.Remove(this.m_vBox.OnReposition, new EventDelegate.Callback(this.OnPositionFinished));
		}

		private void OnReject()
		{
			if (this.OnProcessMailRequest != null)
			{
				this.OnProcessMailRequest(false, this.m_header, this.m_body);
			}
		}

		private void OnAccept()
		{
			// A gift that cannot be claimed yet gets a deny sound and an on-screen message, and no
			// request is sent.
			if (this.m_body.attachment.gift != null && !this.m_body.CanClaim())
			{
				AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_deny);
				Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get((StringId)4625, null), false, null);
			}
			else if (this.m_acceptButton.isEnabled && this.OnProcessMailRequest != null)
			{
				AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
				this.OnProcessMailRequest(true, this.m_header, this.m_body);
			}
		}

		private void OnPositionFinished()
		{
			if (this.OnLayoutFinished != null)
			{
				this.OnLayoutFinished();
			}
		}

		private void HandleFriendRequest(MailFriendRequest _request, MailAttachment _attachment)
		{
			this.m_rewardItem.Hide();
			this.m_acceptButton.isEnabled = true;
			this.m_rewardSprite.gameObject.SetActive(true);
			this.m_rankAvatar.gameObject.SetActive(true);
			this.m_titleLabel.text = _request.userName;
			this.m_rewardLabel.text = LocalizationManager.Instance.Get((StringId)1521, null);
			// Only the first resource of an attached gift is shown. With no gift or a zero amount
			// the reward object is hidden, and with no gift the sprite name is empty.
			Resource resource = (_attachment.gift != null) ? _attachment.gift.resources.resources[0] : null;
			if (resource == null || resource.amount == 0L)
			{
				this.m_rewardObject.SetActive(false);
			}
			else
			{
				this.m_rewardValueLabel.text = LocalizationManager.Instance.GetInteger(resource.amount, null);
				this.m_rewardObject.SetActive(true);
			}
			this.m_rewardSprite.spriteName = ((resource == null) ? string.Empty : Singleton<UIDataMapper>.Instance.CurrencyDescriptions[(int)resource.type].SmallIconName);
			UIItemUtil.UpdateRankAvatarByLvl(_request.userlevel, this.m_rankAvatar);
			// For a player the title background spans top -30 and bottom -84, taken from
			// s_playerAnchor.
			this.m_titleBackground.topAnchor.absolute = (int)MailAttachmentController.s_playerAnchor.y;
			this.m_titleBackground.bottomAnchor.absolute = (int)MailAttachmentController.s_playerAnchor.x;
			this.m_acceptButton.TranslationKey = (int)MailAttachmentController.s_acceptId.Value;
			this.m_backgroundLarge.gameObject.SetActive(true);
			this.m_backgroundSmall.gameObject.SetActive(false);
		}

		private void HandleGift(MailGift _gift)
		{
			// Only one kind is shown, in this order: items, then resources, then a non-empty
			// entitlement list. If none is present only the layout and button text below change.
			if (_gift.elements != null)
			{
				this.HandleItemGift(_gift.elements);
			}
			else if (_gift.resources != null)
			{
				this.HandleResourceGift(_gift.resources);
			}
			else if (_gift.entitlements != null && _gift.entitlements.Length > 0)
			{
				this.HandleEntitlementGift(_gift.entitlements);
			}
			// For gifts the title background spans top 0 and bottom -54, taken from s_itemAnchor.
			this.m_titleBackground.topAnchor.absolute = (int)MailAttachmentController.s_itemAnchor.y;
			this.m_titleBackground.bottomAnchor.absolute = (int)MailAttachmentController.s_itemAnchor.x;
			this.m_acceptButton.TranslationKey = (int)MailAttachmentController.s_claimId.Value;
			this.m_backgroundLarge.gameObject.SetActive(false);
			this.m_backgroundSmall.gameObject.SetActive(true);
		}

		private void HandleItemGift(InventoryElements _elements)
		{
			this.m_rewardItem.Show();
			this.m_rankAvatar.gameObject.SetActive(false);
			string title = string.Empty;
			int elementCount = _elements.elements.Length;
			// The first element is read before the count check, so at least one element is
			// expected.
			InventoryElement inventoryElement = _elements.elements[0];
			// One element shows its own title and item; several show only their count under a
			// shared plural title.
			if (elementCount == 1)
			{
				title = inventoryElement.GetTitle();
				this.m_rewardItem.Initialize(inventoryElement, true, true);
			}
			else
			{
				this.m_rewardItem.Initialize(elementCount);
				title = LocalizationManager.Instance.Get((StringId)4637, null);
			}
			this.m_titleLabel.text = title;
			this.m_rewardObject.SetActive(false);
			this.m_acceptButton.isEnabled = this.m_body.CanClaim();
		}

		private void HandleResourceGift(AcierProtocol.Resources _resources)
		{
			this.m_rewardItem.Show();
			this.m_rankAvatar.gameObject.SetActive(false);
			int resourceCount = _resources.resources.Length;
			string title = string.Empty;
			if (resourceCount == 1)
			{
				Resource resource = _resources.resources[0];
				ResourceDescription resourceDescription;
				// If the resource type has no description, the title stays empty and the reward
				// item is not filled. The value row shows only when a currency icon is found too.
				if (Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)resource.type, out resourceDescription))
				{
					title = LocalizationManager.Instance.Get(resourceDescription.InfoHeadingId, null);
					this.m_rewardItem.Initialize(resource, default(EQuality?));
					this.m_rewardValueLabel.text = LocalizationManager.Instance.GetInteger(resource.amount, null);
					this.m_rewardLabel.text = LocalizationManager.Instance.Get((StringId)4565, null);
					CurrencyDescription currencyDescription;
					if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)resource.type, out currencyDescription))
					{
						this.m_rewardSprite.spriteName = currencyDescription.SmallIconName;
						this.m_rewardObject.SetActive(true);
					}
					else
					{
						this.m_rewardObject.SetActive(false);
					}
				}
			}
			else
			{
				this.m_rewardItem.Initialize(resourceCount);
				title = LocalizationManager.Instance.Get((StringId)4637, null);
				this.m_rewardObject.SetActive(false);
			}
			this.m_titleLabel.text = title;
			this.m_acceptButton.isEnabled = this.m_body.CanClaim();
		}

		private void HandleEntitlementGift(string[] _entitlements)
		{
			this.m_rewardItem.Show();
			this.m_rankAvatar.gameObject.SetActive(false);
			// Starts with the same shared title id the item and resource branches use for several
			// entries. A single entitlement replaces it with its own name key, but only when the
			// definition exists and the key is a valid StringId.
			int titleId = 4637;
			int entitlementCount = _entitlements.Length;
			if (entitlementCount == 1)
			{
				string entitlement = _entitlements[0];
				EntitlementDefinition entitlementByGUID = EntitlementExtensions.GetEntitlementByGUID(entitlement);
				if (entitlementByGUID != null && StringId.ValidStringId(entitlementByGUID.NameLocaKey.Key))
				{
					titleId = entitlementByGUID.NameLocaKey.Key;
				}
			}
			this.m_rewardItem.Initialize(entitlementCount);
			this.m_titleLabel.text = LocalizationManager.Instance.Get((StringId)titleId, null);
			this.m_rewardObject.SetActive(false);
			this.m_acceptButton.isEnabled = this.m_body.CanClaim();
		}

		/// <summary>
		/// Public field raised by OnAccept with true and by OnReject with false, carrying the
		/// header and body from the last UpdateData.
		/// </summary>
		public MailAttachmentController.ProcessMailRequestHandler OnProcessMailRequest;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_titleLabel;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_rewardValueLabel;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_rewardLabel;

		[CheckAssigned]
		[SerializeField]
		private UIButtonProxy m_rejectButton;

		[SerializeField]
		[CheckAssigned]
		private UIButtonProxy m_acceptButton;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_rewardSprite;

		[SerializeField]
		[CheckAssigned]
		private UITexture m_rankAvatar;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_titleBackground;

		[SerializeField]
		[CheckAssigned]
		private UIRewardItemController m_rewardItem;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_vBox;

		[CheckAssigned]
		[SerializeField]
		private GameObject m_rewardObject;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_backgroundSmall;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_backgroundLarge;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_countLabelName;

		/// <summary>
		/// Set by UpdateData and read by the button handlers and ClaimReward.
		/// </summary>
		private MailHeader m_header;

		private MailBody m_body;

		private static readonly StringId s_claimId = new StringId(1808);

		private static readonly StringId s_acceptId = new StringId(5677);

		/// <summary>
		/// x is used as the bottom anchor offset and y as the top one; s_playerAnchor follows the
		/// same layout.
		/// </summary>
		private static readonly Vector2 s_itemAnchor = new Vector2(-54f, 0f);

		private static readonly Vector2 s_playerAnchor = new Vector2(-84f, -30f);

		public delegate void HandleLayoutFinished();

		/// <summary>
		/// _accept is true for the accept button and false for reject.
		/// </summary>
		public delegate void ProcessMailRequestHandler(bool _accept, MailHeader _mail, MailBody _mailBody);
	}
}
