/*
 * Presents one reward slot: a portrait texture, an amount with an optional icon, a check mark, an
 * optional highlight and background, and a compare state passed to a CompareItemHandler. Clicks
 * arrive through NGUI's OnClick message and are forwarded to the controller once it is
 * initialized.
 */
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UIRewardItemViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIPortraitTexture m_rewardItemTexture;

		/// <summary>
		/// NullAllowed: prefabs may omit the highlight, and IsHighlighted handles that case.
		/// </summary>
		[SerializeField]
		[CheckAssigned(NullAllowed = true)]
		private GameObject m_highlight;

		[SerializeField]
		[CheckAssigned]
		private CompareItemHandler m_compareItemHandler;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_amountIcon;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_amountValue;

		[SerializeField]
		[CheckAssigned]
		private UIWidget m_amountContainer;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_amountAlignmentBox;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_checkMarkSprite;

		[SerializeField]
		[CheckAssigned(NullAllowed = true)]
		private UISprite m_backgroundSprite;

		[SerializeField]
		[CheckAssigned]
		private UIRewardItemController m_controller;

		#endregion

		#region Properties

		public UIPortraitTexture RewardItemTexture { get { return m_rewardItemTexture; } }

		/// <summary>
		/// Can return null, since the field allows an unassigned background.
		/// </summary>
		public UISprite BackgroundSprite { get { return m_backgroundSprite; } }

		public bool IsHighlighted
		{
			get
			{
				// With no highlight object, this always reads false and setting it does nothing.
				return m_highlight != null && m_highlight.activeSelf;
			}
			
			set
			{
				if (m_highlight != null)
				{
					m_highlight.SetActive(value);
				}
			}
		}

		public CompareItemHandler.EState CompareState
		{
			set
			{
				m_compareItemHandler.State = value;
			}
		}

		/// <summary>
		/// The number is always written. The icon is shown only for a non-empty sprite name; for
		/// null or empty it is hidden and keeps its previous sprite name. The alignment box is
		/// flagged last so the new widths are laid out together.
		/// </summary>
		public void SetupAmount(long _count, string _spriteName)
		{
			m_amountValue.SetNumber(_count);
			bool showIcon = !string.IsNullOrEmpty(_spriteName);
			if(showIcon)
			{
				m_amountIcon.spriteName = _spriteName;
			}
			m_amountIcon.gameObject.SetActive(showIcon);
			m_amountAlignmentBox.RepositionNow = true;
		}

		public bool IsAmountContainerVisible
		{
			get
			{
				return m_amountContainer.gameObject.activeSelf;
			}
			set
			{
				m_amountContainer.gameObject.SetActive(value);
			}
		}

		public bool IsCheckMarkVisible
		{
			get
			{
				return m_checkMarkSprite.gameObject.activeSelf;
			}
			set
			{
				m_checkMarkSprite.gameObject.SetActive(value);
			}
		}

		#endregion

		#region Events

		// method to be used by NGUI
		private void OnClick()
		{
			// Clicks arriving before the controller reports IsInitialized are ignored.
			if (m_controller.IsInitialized)
			{
				m_controller.OnClickRewardItem();
			}
		}

		#endregion
	}
}
