/*
 * Keeps the client view of one mystery box chain: the chain comes from StateManager.CurrentChain
 * at construction, and a list holds the element of the first rolled loot entry in each slot.
 * LootAgain, UpdateData and ClaimChain each send a blocking network request; only on success do
 * LootAgain and UpdateData replace the chain and rebuild the list before firing their event, while
 * ClaimChain just fires OnClaimedChain. ResetData drops the local chain, after which the box
 * properties fall back to StateManager.CurrentChain. The extension methods find the template
 * mapping entry for a box type and quality and derive localization values and claim space from it.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using Assets.Scripts.UI.ScreenManager;
using System.Collections.Generic;
using Assets.Scripts.UI.Localization;

using Assets.Scripts.UI.Network;

namespace Assets.Scripts.UI.Screens.MysteryBox
{
	public class MysteryBoxData
	{
		private List<InventoryElement> m_rolledElements;
		private MysteryBoxChain m_chain;
		private string m_boxId;
		/// <summary>
		/// Set once in the constructor: true only when a chain existed and its bonus already had
		/// rolled loot; later requests do not change it.
		/// </summary>
		private bool m_isPreRolled;

		public SimpleDelegate OnGeneralUpdate;
		public SimpleDelegate OnReset;
		public SimpleDelegate OnClaimedChain;
		public SimpleDelegate OnLootedAgain;

		public MysteryBoxData()
		{
			OnGeneralUpdate = new SimpleDelegate(this, typeof(MysteryBoxData));
			OnClaimedChain = new SimpleDelegate(this, typeof(MysteryBoxData));
			OnLootedAgain = new SimpleDelegate(this, typeof(MysteryBoxData));
			OnReset = new SimpleDelegate(this, typeof(MysteryBoxData));

			m_chain = Singleton<StateManager>.Instance.CurrentChain;
			m_isPreRolled = m_chain != null && m_chain.bonus.rolledLoot != null;
			UpdateRolledItemsList();
		}

		public List<InventoryElement> RolledElements
		{
			get { return m_rolledElements; }
			set { m_rolledElements = value; }
		}

		/// <summary>
		/// Template chain length plus one; for example a chainLength of 4 gives 5, the number of
		/// containers ChainManager builds, and it flags the last of them.
		/// </summary>
		public int OverallChainLenght
		{
			get
			{
				// Uses the local chain, or StateManager.CurrentChain when it is null, for instance
				// after ResetData.
				MysteryBoxChain chain = (Chain != null) ? Chain : Singleton<StateManager>.Instance.CurrentChain;
				return chain.Info().chainLength + 1;
			}
		}

		public Resource OverspendingCost
		{
			get
			{
				MysteryBoxChain chain = (Chain != null) ? Chain : Singleton<StateManager>.Instance.CurrentChain;
				return chain.Info().overspendingCost;
			}
		}

		public bool IsPreRolled
		{
			get { return m_isPreRolled; }
		}

		public Quality.EQuality RewardQuality
		{
			get
			{
				MysteryBoxChain chain = (Chain != null) ? Chain : Singleton<StateManager>.Instance.CurrentChain;
				return chain.Info().bonusQuality;
			}
		}

		public EMysteryBoxType BoxType
		{
			get
			{
				return (m_chain != null) ? m_chain.mysteryBoxType : Singleton<StateManager>.Instance.CurrentChain.mysteryBoxType;
			}
		}

		public Quality.EQuality BoxQuality
		{
			get
			{
				return (m_chain != null) ? m_chain.quality : Singleton<StateManager>.Instance.CurrentChain.quality;
			}
		}

		public string BoxId
		{
			get { return m_boxId; }
		}

		public MysteryBoxChain Chain
		{
			get { return m_chain; }
		}

		public int MysteryBoxesLeft
		{
			get
			{
				return Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.GetAmountOfBoxesByTypeAndQuality(BoxType, BoxQuality);
			}
		}

		/// <summary>
		/// True when the inventory holds no box of this type and quality; LootAgain then sends an
		/// empty box id and, for premium boxes, subtracts the overspending cost.
		/// </summary>
		public bool Overspending
		{
			get { return MysteryBoxesLeft < 1; }
		}

		public void LootAgain()
		{
			// Premium boxes turn wallet profile sync off before the request; on success the
			// overspending cost is subtracted from the wallet display locally.
			if (BoxType == EMysteryBoxType.PREMIUM)
			{
				Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
			}

			// Captured before the request, because the success callback replaces m_chain.
			bool newChain = (m_chain == null);
			string boxId = string.Empty;
			if (Overspending)
			{
				boxId = string.Empty;
			}
			else
			{
				// Reuses the last opened box id while the player still holds that item; otherwise
				// takes the first matching box, and since Overspending is false here at least one
				// is counted.
				if (Singleton<StateManager>.Instance.CurrentChain.lastUsedInventoryElementId.GetItemAmountWithId() > 0)
				{
					boxId = Singleton<StateManager>.Instance.CurrentChain.lastUsedInventoryElementId;
				}
				else
				{
					boxId = Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.GetAllMysteryBoxesOfTypeAndQuality(BoxType, BoxQuality)[0].id;
				}
			}

			// Type and quality come from StateManager.CurrentChain and are captured now, whereas
			// Overspending is read again when the request runs and again when the response
			// arrives.
			EMysteryBoxType type = Singleton<StateManager>.Instance.CurrentChain.mysteryBoxType;
			Quality.EQuality quality = Singleton<StateManager>.Instance.CurrentChain.quality;

			UINetworkAdaptor.BlockedNetworkRequest(delegate (System.AsyncCallback _asyncRequest)
			{
				Singleton<StateManager>.Instance.ProfileManager.OpenMysteryBox(quality, type, (string)(UIStringType)Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId, boxId, newChain, Overspending, _asyncRequest, null);
			}, null, delegate (System.IAsyncResult _result)
			{
				if (!_result.IsError())
				{
					if (newChain)
					{
						// A newly started chain resets the stored slot count to -1, as ResetData
						// also does.
						SolraDor.Utils.Singleton<LocalStorage>.Instance.MysteryBoxSlotCount = -1;
					}

					if (BoxType == EMysteryBoxType.PREMIUM)
					{
						if (Overspending)
						{
							Resource overspendingCost = Singleton<StateManager>.Instance.TemplateManager.MysteryBoxMapping.GetEntryByQualityAndType(BoxQuality, BoxType).overspendingCost;
							Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.SubtractAmount(overspendingCost.type, overspendingCost.amount);
						}
					}

					// The response chain becomes both the local and the global current chain, and
					// the list is rebuilt before OnLootedAgain so listeners see the new slots.
					m_chain = ((AsyncDataResult<OpenMysteryBoxResponse>)_result).Result().mysteryBoxChain;

					Singleton<StateManager>.Instance.CurrentChain = m_chain;
					UpdateRolledItemsList();
					OnLootedAgain.Trigger(this);
				}
			});
		}

		public void ClaimChain()
		{
			UINetworkAdaptor.BlockedNetworkRequest((System.AsyncCallback _asyncRequest) =>
			{
				Singleton<StateManager>.Instance.ProfileManager.ClaimMysteryBox(_asyncRequest, null);
			},
			null,
			(System.IAsyncResult _result) =>
			{
				if (!_result.IsError())
				{
					OnClaimedChain.Trigger(this);
				}
			});
		}

		/// <summary>
		/// Does nothing without a local chain; on success it refreshes m_chain, but not
		/// StateManager.CurrentChain, and rebuilds the list before OnGeneralUpdate.
		/// </summary>
		public void UpdateData()
		{
			if (Chain != null)
			{
				UINetworkAdaptor.BlockedNetworkRequest((System.AsyncCallback _asyncRequest) =>
				{
					Singleton<StateManager>.Instance.ProfileManager.GetMysteryBoxInfo(_asyncRequest, null);
				},
				null,
				(System.IAsyncResult _result) =>
				{
					if (!_result.IsError())
					{
						m_chain = ((AsyncDataResult<GetMysteryBoxInfoResponse>)_result).Result().mysteryBoxChain;
						UpdateRolledItemsList();
						OnGeneralUpdate.Trigger(this);
					}

				});
			}
		}

		public void ResetData()
		{
			m_chain = null;
			m_boxId = string.Empty;
			// OnReset fires after the chain is cleared, so listeners reading the box properties
			// get StateManager.CurrentChain values.
			OnReset.Trigger(this);
			SolraDor.Utils.Singleton<LocalStorage>.Instance.MysteryBoxSlotCount = -1;
		}

		public bool CanReciveMysteryBoxRewards()
		{
			return Singleton<StateManager>.Instance.ProfileManager.Profile.CanClaimMysteryBoxRewards(Singleton<StateManager>.Instance.CurrentChain);
		}

		/// <summary>
		/// Reads m_chain.slots directly, so m_chain must be set. The old list is cleared before
		/// being replaced, so a caller still holding it through RolledElements sees it empty.
		/// </summary>
		private void UpdateRolledItemsList()
		{
			if (m_rolledElements != null)
			{
				m_rolledElements.Clear();
			}
			m_rolledElements = new List<InventoryElement>();
			for (int i = 0; i < m_chain.slots.Length; ++i)
			{
				m_rolledElements.Add(m_chain.slots[i].rolledLoot[0].element);
			}
		}
	}

	public static class MysteryBoxExtensions
	{
		/// <summary>
		/// Linear scan returning the first entry matching both type and quality, or null; Info and
		/// FillMysteryBoxStringMapper use the result without a null check.
		/// </summary>
		public static MysteryBoxMapping.Entry GetEntryByQualityAndType(this MysteryBoxMapping _mapping, Quality.EQuality _quality, EMysteryBoxType _type)
		{
			MysteryBoxMapping.Entry entry = null;
			for (int i = 0; i < _mapping.entries.Length; ++i)
			{
				entry = _mapping.entries[i];
				if (_type == entry.type && _quality == entry.quality)
				{
					return entry;
				}
			}
			return null;
		}

		public static MysteryBoxMapping.Entry Info(this MysteryBoxChain _chain)
		{
			return Singleton<StateManager>.Instance.TemplateManager.MysteryBoxMapping.GetEntryByQualityAndType(_chain.quality, _chain.mysteryBoxType);
		}

		/// <summary>
		/// Always adds the chain length; each quality value is added only when a quality
		/// description exists for that quality, the description itself being checked only for
		/// presence.
		/// </summary>
		public static void FillMysteryBoxStringMapper(this EMysteryBoxType _type, Quality.EQuality _quality, ref StringMapper _mapper)
		{
			MysteryBoxMapping.Entry entry = Singleton<StateManager>.Instance.TemplateManager.MysteryBoxMapping.GetEntryByQualityAndType(_quality, _type);
			_mapper.Add("mysterybox_chain", entry.chainLength);
			ItemQualityDescription data = null;

			UINGUIFormattedText formattedText = UIItemUtil.GetFormattedColoredText(_quality);

			if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.ItemQualityDescriptions.TryGetValue((int)_quality, out data))
			{
				_mapper.Add("mysterybox_quality", formattedText);
			}

			formattedText = UIItemUtil.GetFormattedColoredText(entry.bonusQuality);
			if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.ItemQualityDescriptions.TryGetValue((int)entry.bonusQuality, out data))
			{
				_mapper.Add("mysterybox_bonus_quality", formattedText);
			}
		}

		/// <summary>
		/// Slots a claim needs: 0 for premium or 1 otherwise, plus 1 when the rolled slot count
		/// equals chainLength minus 1, minus 1 when exactly one such box remains. Example:
		/// non-premium, chainLength 5, 4 slots, one box left gives 1 + 1 - 1 = 1; premium with one
		/// box left and fewer slots gives -1.
		/// </summary>
		public static int GetInventorySpaceRequiredForClaim(this MysteryBoxChain _chain)
		{
			if (_chain == null)
			{
				return 0;
			}

			int slotNums = _chain.mysteryBoxType == EMysteryBoxType.PREMIUM ? 0 : 1;

			int rolled = _chain.slots.Length;
			int chainSize = _chain.Info().chainLength;
			if (rolled == chainSize - 1)
			{
				++slotNums;
			}
			UserProfile profile = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile;

			int inventoryBoxCount = profile.Inventory.GetAmountOfBoxesByTypeAndQuality(_chain.mysteryBoxType, _chain.quality);
			if (inventoryBoxCount == 1)
			{
				--slotNums;
			}
			return slotNums;
		}

		/// <summary>
		/// Same count without a chain, so the progress term is left out: 1 for non-premium or 0 for
		/// premium, less 1 when exactly one matching box remains.
		/// </summary>
		public static int GetInventorySpaceRequiredForClaim(this EMysteryBoxType _mysteryBoxType, Quality.EQuality _quality)
		{
			int slotNums = _mysteryBoxType == EMysteryBoxType.PREMIUM ? 0 : 1;

			UserProfile profile = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile;

			int inventoryBoxCount = profile.Inventory.GetAmountOfBoxesByTypeAndQuality(_mysteryBoxType, _quality);
			if (inventoryBoxCount == 1)
			{
				--slotNums;
			}
			return slotNums;
		}
	}
}
