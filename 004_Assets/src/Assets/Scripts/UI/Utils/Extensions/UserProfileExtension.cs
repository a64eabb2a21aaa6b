using System;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using SolraDor.Utils;

#region Assets.Scripts.UI.Utils.Extensions

namespace Assets.Scripts.UI.Utils.Extensions
{
	/// <summary>
	/// Extesnions for <see cref="UserProfile"/>.
	/// </summary>
	public static class UserProfileExtension
	{
		/// <summary>
		/// True if <see cref="_profile"/> is the profile of the local player. False otherwise.
		/// </summary>
		/// <param name="_profile">The profile to test.</param>
		public static bool IsPlayer(this UserProfile _profile)
		{
			// Matches on id only, so any copy of the local player's profile counts as the player,
			// not just the instance held by the ProfileManager.
			return Singleton<StateManager>.Instance.ProfileManager.Profile.id == _profile.id;
		}

		/// <summary>
		/// The number of assassins in the given profile.
		/// </summary>
		/// <param name="_profile">The profile to count the assassins in.</param>
		public static int AssassinCount(this UserProfile _profile)
		{
			// Only the outer container is checked for null. A present container is expected to
			// hold a non-null array.
			return _profile.assassins != null ? _profile.assassins.assassins.Length : 0;
		}

		/// <summary>
		/// Gets the assassin with the given id.
		/// </summary>
		/// <param name="_profile">The profile to look in.</param>
		/// <param name="_id">The assassin to look for.</param>
		/// <returns>The assassin if found. Null otherwise.</returns>
		public static Assassin GetAssassin(this UserProfile _profile, UIAssasinId _id)
		{
			// The assassins container must be present here. The first assassin with a matching id
			// is returned, and an unknown id gives null.
			for (int i = 0; i < _profile.assassins.assassins.Length; ++i)
			{
				if (_profile.assassins.assassins[i].id == _id)
				{
					return _profile.assassins.assassins[i];
				}
			}
			return null;
		}

		/// <summary>Get resource cost to unlock second class for profile.</summary>
		public static SecondSkillTreeCostMapping.SecondSkillTreeCostEntry GetSecondClassUnlockCost(this UserProfile _profile)
		{
			// Every assassin whose extended class is not Base has already had a second class
			// unlocked. That count picks the next cost entry.
			int numberOfSecondUnlocked = 0;
			for (int i = 0; i < _profile.assassins.assassins.Length; i++)
			{
				Assassin ass = _profile.assassins.assassins[i];
				if (ass.extendedClassTypeId != Assassin.EClassTypeId.Base)
				{
					numberOfSecondUnlocked++;
				}
			}

			// This is null once every cost entry has been used, because no entry exists for the
			// next unlock number.
			SecondSkillTreeCostMapping.SecondSkillTreeCostEntry second = Singleton<StateManager>.Instance.TemplateManager.SecondSkillTreeCostMapping.GetUnlockSecondClassUnlockResourceByIndex(numberOfSecondUnlocked);
			return second;
		}

		/// <summary>
		/// Table entries number their unlocks from 1, but the caller passes how many are already
		/// unlocked, counting from 0. With 0 unlocked it looks for unlockNumber 1, and with 2
		/// unlocked it looks for 3. It returns null when nothing matches.
		/// </summary>
		public static SecondSkillTreeCostMapping.SecondSkillTreeCostEntry GetUnlockSecondClassUnlockResourceByIndex(this SecondSkillTreeCostMapping _mapping, int _unlockNumber)
		{
			Debug.Log(_mapping.secondSkillTreeUnlockCosts.Length);
			for (int i = 0; i < _mapping.secondSkillTreeUnlockCosts.Length; ++i)
			{
				SecondSkillTreeCostMapping.SecondSkillTreeCostEntry second = _mapping.secondSkillTreeUnlockCosts[i];
				if (second.unlockNumber == _unlockNumber + 1)
				{
					return second;
				}
			}
			return null;
		}

		/// <summary>If profile has a resource of <see cref="EResourceType"/>.</summary>
		/// <returns>Amount of currency or 0.</returns>
		public static long GetResourceAmountByType(this UserProfile _profile, EResourceType _type)
		{
			// A profile without a resources container reports 0 for every type, the same as an
			// empty balance.
			if (_profile.resources != null)
			{
				return _profile.resources.GetResourceAmountByType(_type);
			}
			return 0;
		}

		/// <summary>Figure out of the profile can buy any more slots.</summary>
		/// <param name="_profile"></param>
		/// <returns>True if we have less counters than available slots to buy.</returns>
		public static bool CanBuyMoreAssassinSlots(this UserProfile _profile)
		{
			// The number of cost entries is the number of slots that can be bought. With 3 entries
			// and a counter of 3, no more slots can be bought.
			long counters = _profile.GetCounterAmountByType(ECounterType.BoughtAssassinSlots);
			int slots = Singleton<StateManager>.Instance.TemplateManager.AssassinSlotsCostsMapping.entries.Length;
			return counters < slots;
		}

		/// <summary> Gets amount of a given counter if it exist in the current profile. </summary>
		/// <returns>Amount of counter. 0 Otherwise.</returns>
		/// <param name="_profile">Profile to lookup in.</param>
		/// <param name="_type">The type of counter to find.</param>
		public static long GetCounterAmountByType(this UserProfile _profile, ECounterType _type)
		{
			if (_profile.counters != null)
			{
				for (int i = 0; i < _profile.counters.counters.Length; ++i)
				{
					Counter counter = _profile.counters.counters[i];
					// Counters are stored by enum ordinal and the first match wins. A missing
					// counter reads as 0, the same as a counter at zero.
					if (counter.ECounterTypeOrdinal == (int)_type)
					{
						return counter.num;
					}
				}
			}
			return 0;
		}

		/// <summary> Gets missions of a given rank. </summary>
		/// <returns> <see cref="ProgressionQuests.RankQuests"/> with given rank, null if doesn't exist. </returns>
		public static ProgressionQuests.RankQuests GetQuestByRank(this UserProfile _profile, int _rankId)
		{
			if (_profile.progressionQuests != null && _profile.progressionQuests.rankQuests != null)
			{
				for (int i = 0; i < _profile.progressionQuests.rankQuests.Length; ++i)
				{
					ProgressionQuests.RankQuests questOfRank = _profile.progressionQuests.rankQuests[i];
					if (questOfRank.rankIdx == _rankId)
					{
						return questOfRank;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the remaining time on the challenge with the least time left. -1 is returned if there are no quests in the profile or if the rank quests have no quests in them.
		/// </summary>
		/// <returns>The remaining time to the quest expiring. -1 if not found or no quests.</returns>
		public static long GetLowestRemainingQuestTimeInMilliSeconds(this UserProfile _profile)
		{
			// This returns -1 when there are no rank quests, 0 when the earliest one has already
			// expired, and the time left in milliseconds otherwise.
			if (_profile.progressionQuests != null &&
				_profile.progressionQuests.rankQuests != null &&
				_profile.progressionQuests.rankQuests.Length > 0)
			{
				long lowest = long.MaxValue;
				for (int i = 0; i < _profile.progressionQuests.rankQuests.Length; ++i)
				{
					ProgressionQuests.RankQuests rankQuests = _profile.progressionQuests.rankQuests[i];
					lowest = Math.Min((long)rankQuests.expiresAtTimeStamp, lowest);
				}
				// The value only stays at long.MaxValue if every rank quest carries that
				// timestamp. That case is reported as -1, like an empty list.
				if (lowest != long.MaxValue)
				{
					var now = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
					var expiration = ServerTimeManager.ToUtcTime(lowest);
					long expiresInMs = (long)(expiration - now).TotalMilliseconds;
					// Expired quests clamp to 0 so callers can tell "expired" apart from "no
					// quests" (-1).
					return Math.Max(expiresInMs, 0);
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets if the Mysterybox event is currently new.
		/// </summary>
		public static bool IsMysteryBoxOpen(this UserProfile _profile)
		{
			// Server time is compared with mysteryBoxExpireTime without conversion, so both are in
			// the same units. At exactly the expire time the box counts as closed.
			var currentTimeStamp = Singleton<StateManager>.Instance.ServerTimeManager.Time;
			return currentTimeStamp < _profile.mysteryBoxExpireTime;
		}

		/// <summary>Gets the <see cref="Assassin"/> with the highest item power in <see cref="_profile"/></summary>
		public static Assassin GetHighestAssassinByItemPower(this UserProfile _profile)
		{
			bool isUser = _profile.IsPlayer();
			Assassin[] assassins = _profile.assassins.assassins;
			// Array.Sort reorders the profile's own assassins array in place. After this call the
			// profile lists its assassins from highest power to lowest. The local player is ranked
			// by TotalItemPower and other profiles by their stored itemPower.
			Array.Sort(assassins, (_ass1, _ass2) => 
			{
	   			return (isUser ? _ass2.TotalItemPower() : _ass2.itemPower).CompareTo(isUser ? _ass1.TotalItemPower() : _ass1.itemPower);
			});
			// A profile with no assassins gives null.
			Assassin assassin = assassins.Length > 0 ? assassins[0] : null;
			return assassin;
		}

		/// <summary>
		/// Gets the item power of the assassin with the highest item power.
		/// </summary>
		/// <param name="_profile">The profile to get highest item power from.</param>
		/// <returns>The highest item power amongst the assassins in the profile. -1 if there is no assassins.</returns>
		public static long GetHighestAssassinItemPower(this UserProfile _profile)
		{
			bool isPlayerAssassin = _profile.IsPlayer();
			Assassin highestAssassinByItemPower = _profile.GetHighestAssassinByItemPower();
			// With no assassins this returns 0. The value comes from the same source the ranking
			// used, so it belongs to the assassin that was ranked first.
			long itemPower = 0;
			if (highestAssassinByItemPower != null)
			{
				itemPower = highestAssassinByItemPower.itemPower;
				if (isPlayerAssassin)
				{
					itemPower = highestAssassinByItemPower.TotalItemPower();
				}
			}
			return itemPower;
		}

		/// <summary> Checks if a profile has enough of a currency.</summary>
		/// <returns> <see cref="EnoughResources"/>.</returns>
		/// <param name="_profile">The profile to compare against.</param>
		/// <param name="_resource">The <see cref="Resources"/> to compare.</param>
		public static EnoughResources HasEnoughResources(this UserProfile _profile, Resource _resource)
		{
			return _profile.HasEnoughResources(new[] { _resource });
		}

		/// <summary> Checks if a profile has enough of a currency.</summary>
		/// <returns> <see cref="EnoughResources"/>.</returns>
		/// <param name="_profile">The profile to compare against.</param>
		/// <param name="_resources">The <see cref="Resources"/> to compare.</param>
		public static EnoughResources HasEnoughResources(this UserProfile _profile, AcierProtocol.Resources _resources)
		{
			// A null Resources becomes a null array, which yields an empty result.
			return _profile.HasEnoughResources(_resources == null ? null : _resources.resources);
		}

		/// <summary> Checks if a profile has enough of a currency.</summary>
		/// <returns> <see cref="EnoughResources"/>.</returns>
		/// <param name="_profile">The profile to compare against.</param>
		/// <param name="_resource">The <see cref="Resource"/> to compare.</param>
		public static EnoughResources HasEnoughResources(this UserProfile _profile, Resource[] _resource)
		{
			// A null array yields an empty EnoughResources. Each entry records what is required
			// next to what the profile currently has.
			EnoughResources result = new EnoughResources();
			if (_resource != null)
			{
				for (int i = 0; i < _resource.Length; ++i)
				{
					// _profile.resources is read directly, so the profile needs a resources
					// container whenever the array is non-empty.
					long currentAmount = _profile.resources.GetResourceAmountByType(_resource[i].type);
					result.AddResourceAndSetCurrent(_resource[i], currentAmount);
				}
			}
			return result;
		}

		/// <summary>
		/// Adds convenience messages for each resource that is not enough in the profile.
		/// </summary>
		public static void ShowMessageForMissingCurrency(this UserProfile _profile, Resource[] _resource)
		{
			// _resource must be non-null. One message is shown per short resource, and only Hard,
			// Soft and Social produce a message. Other types are silently skipped.
			for (int i = 0; i < _resource.Length; ++i)
			{
				long currentAmount = _profile.resources.GetResourceAmountByType(_resource[i].type);
				if (currentAmount < _resource[i].amount)
				{
					if (_resource[i].type == EResourceType.HardCurrency)
					{
						UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.kMoneyStatsScreensNotEnoughSoftCurrencyDetailsHard));
					}
					else if (_resource[i].type == EResourceType.SoftCurrency)
					{
						UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.kMoneyStatsScreensNotEnoughSoftCurrencyDetailsSoft));
					}
					else if (_resource[i].type == EResourceType.SocialCurrency)
					{
						UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.kMoneyStatsScreensNotEnoughSoftCurrencyDetailsSocial));
					}
				}
			}
		}

		/// <summary>
		/// This sums every expansion whose purchaseIndex is above the number of expansions already
		/// bought. With entries at indexes 1, 2 and 3 of 5 slots each and a counter of 1, it
		/// returns 10.
		/// </summary>
		public static uint GetRemainingInventoryExpansion(this UserProfile _profile)
		{
			uint expandableAmount = 0;
			var inventoryExpensions = Singleton<StateManager>.Instance.TemplateManager.InventorySlotsCostsMapping.entries;
			var nrTimesExpanded = _profile.GetCounterAmountByType(ECounterType.BoughtInventorySlots);
			for (int i = 0; i < inventoryExpensions.Length; ++i)
			{
				if (inventoryExpensions[i].purchaseIndex > nrTimesExpanded)
				{
					expandableAmount += inventoryExpensions[i].amount;
				}
			}
			return expandableAmount;
		}

		public static bool CanExpandInventory(this UserProfile _profile, int _inventorySpaceNeeded = 1)
		{
			// uint and int are both widened to long for the comparison, so a zero or negative
			// amount needed always returns true.
			return _profile.GetRemainingInventoryExpansion() >= _inventorySpaceNeeded;
		}

		/// <summary>
		/// Gets the amount of free space in the inventory.
		/// </summary>
		/// <returns>The free space in the inventory.</returns>
		public static int GetInventoryFreeSpace(this UserProfile _profile)
		{
			// The result is not clamped. An inventory holding more elements than maxSize gives a
			// negative number.
			return _profile.GetInventorySize() - _profile.GetInventoryUsage();
		}

		/// <summary>
		/// Gets the amount of used space in the inventory.
		/// </summary>
		/// <returns>The used space in the inventory.</returns>
		public static int GetInventoryUsage(this UserProfile _profile)
		{
			// Each element counts as one slot whatever its stack size. A missing elements array
			// counts as empty.
			return _profile.Inventory.elements != null ? _profile.Inventory.elements.Length : 0;
		}

		/// <summary>
		/// Gets the amount of space in the inventory.
		/// </summary>
		/// <returns>The space in the inventory.</returns>
		public static int GetInventorySize(this UserProfile _profile)
		{
			return _profile.Inventory.maxSize;
		}

		/// <summary>
		/// Determines if missions rewards can be sent to the player. Valid both if there is space in the inventory or in the mail box.
		/// </summary>
		/// <returns><c>true</c> if this instance can recive mission rewards the specified _profile; otherwise, <c>false</c>.</returns>
		public static bool CanReciveMissionRewards(this UserProfile _profile)
		{
			// Either condition is enough. Rewards go to mail while normal-priority mail is under
			// its limit. Otherwise the inventory needs a fixed 3 free slots.
			int mailLimit = MailExtensions.MailLimit(EMailPriority.Normal);

			return MailCache.NumberOfHeaders < mailLimit ||
				_profile.GetInventoryFreeSpace() >= 3;
		}

		/// <summary>
		/// Determines if mystery box chain rewards can be sent to the player. Valid both if there is space in the inventory or in the mail box.
		/// </summary>
		/// <returns><c>true</c> if this instance can recive mystery box chain rewards the specified _profile; otherwise, <c>false</c>.</returns>
		public static bool CanClaimMysteryBoxRewards(this UserProfile _profile, MysteryBoxChain _chain)
		{
			// A null chain is rejected before the mail check, so it can never pass on mail room
			// alone.
			if (_chain == null)
			{
				return false;
			}

			int mailLimit = MailExtensions.MailLimit(EMailPriority.Normal);
			// Mail room is checked first, which skips computing the space the chain needs.
			if (MailCache.NumberOfHeaders < mailLimit)
			{
				return true;
			}

			int spaceNeeded = _chain.GetInventorySpaceRequiredForClaim();
			return _profile.GetInventoryFreeSpace() >= spaceNeeded;
		}

		/// <summary>
		/// Determines if mystery box rewards can be sent to the player. Valid both if there is space in the inventory or in the mail box.
		/// </summary>
		/// <returns><c>true</c> if this instance can recive mystery box rewards the specified _profile; otherwise, <c>false</c>.</returns>
		public static bool CanClaimMysteryBoxRewards(this UserProfile _profile, EMysteryBoxType _mysteryBoxType, Quality.EQuality _quality)
		{
			int mailLimit = MailExtensions.MailLimit(EMailPriority.Normal);
			if (MailCache.NumberOfHeaders < mailLimit)
			{
				return true;
			}

			int spaceNeeded = _mysteryBoxType.GetInventorySpaceRequiredForClaim(_quality);
			return _profile.GetInventoryFreeSpace() >= spaceNeeded;
		}

		/// <summary>
		/// Gets the inventory element by custom item type.
		/// </summary>
		/// <returns>The first element in the inventory of the given custom type if any, otherwise null.</returns>
		/// <param name="_profile">The profile to check inside.</param>
		/// <param name="_type">The custom item type to look for.</param>
		public static InventoryElement GatInventoryElementByCustomType(this UserProfile _profile, ECustomLootTemplateType _type)
		{
			// The elements array must be non-null here. The first element of the type is returned,
			// whatever its quality.
			foreach (InventoryElement ie in _profile.Inventory.elements)
			{
				CustomLootData cld = ie.customLootData;
				if (cld != null && cld.customLootType == _type)
				{
					return ie;
				}
			}

			return null;
		}

		/// <summary>
		/// Based on if the blueprint exists in the inventory and that it is stackable it returns if the item has stack space.
		/// 
		/// Similar to CanReceiveItem but checks for blueprints of a certain type.
		/// </summary>
		/// <param name="_profile">Profile.</param>
		/// <param name="_type">Blueprint type.</param>
		public static bool HasInventoryStackSpaceForBlueprint(this UserProfile _profile, EBlueprintType _type)
		{
			// Only an existing stack of the same type that is below maxItemStackSize counts.
			// Blueprints ignore quality. An inventory without that type gives false.
			int maxStackSize = Singleton<StateManager>.Instance.TemplateManager.Globals.maxItemStackSize;
			InventoryElement[] inventory = _profile.Inventory.elements;
			for (int i = 0; i < inventory.Length; ++i)
			{
				BlueprintData blueprintData = inventory[i].blueprintData;
				if (blueprintData != null && blueprintData.type == _type)
				{
					if (inventory[i].stackSize < maxStackSize)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Based on if the module exists in the inventory and that it is stackable it returns if the item has stack space.
		/// 
		/// Similar to CanReceiveItem but checks for modules of a certain type and quality.
		/// </summary>
		/// <param name="_profile">Profile.</param>
		/// <param name="_moduleType">Module type.</param>
		/// <param name="_quality">Quality of module.</param>
		/// <returns>True if there is space for more modules of this type and of this quality. False otherwise</returns>
		public static bool HasInventoryStackSpaceForModule(this UserProfile _profile, EModuleType _moduleType, Quality.EQuality _quality)
		{
			int maxStackSize = Singleton<StateManager>.Instance.TemplateManager.Globals.maxItemStackSize;
			InventoryElement[] inventory = _profile.Inventory.elements;
			for (int i = 0; i < inventory.Length; ++i)
			{
				ModuleData moduleData = inventory[i].moduleData;
				// Both module type and quality must match an existing stack that is not yet full.
				if (moduleData != null && moduleData.moduleType == _moduleType && inventory[i].quality == _quality)
				{
					if (inventory[i].stackSize < maxStackSize)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Based on if the mystery box exists in the inventory and that it is stackable it returns if the mystery box has stack space.
		/// 
		/// Similar to CanReceiveItem but checks for mystery boxes of a certain type and quality.
		/// </summary>
		/// <param name="_profile">Profile.</param>
		/// <param name="_type">Mystery box type.</param>
		/// <param name="_quality">Quality of mystery box.</param>
		/// <returns>True if there is space for more mystery boxes of this type and of this rarity. False otherwise</returns>
		public static bool HasInventoryStackSpaceForMysteryBox(this UserProfile _profile, EMysteryBoxType _type, Quality.EQuality _quality)
		{
			int maxStackSize = Singleton<StateManager>.Instance.TemplateManager.Globals.maxItemStackSize;
			InventoryElement[] inventory = _profile.Inventory.elements;
			for (int i = 0; i < inventory.Length; ++i)
			{
				AcierProtocol.MysteryBoxData moduleData = inventory[i].mysteryBoxData;
				if (moduleData != null && moduleData.mysteryBoxType == _type && inventory[i].quality == _quality)
				{
					if (inventory[i].stackSize < maxStackSize)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This follows the same rule as modules: custom loot type and quality must match a stack
		/// below maxItemStackSize.
		/// </summary>
		public static bool HasInventoryStackSpaceForCustomLoot(this UserProfile _profile, ECustomLootTemplateType _type, Quality.EQuality _quality)
		{
			int maxStackSize = Singleton<StateManager>.Instance.TemplateManager.Globals.maxItemStackSize;
			InventoryElement[] inventory = _profile.Inventory.elements;
			for (int i = 0; i < inventory.Length; ++i)
			{
				CustomLootData lootData = inventory[i].customLootData;
				if (lootData != null && lootData.customLootType == _type && inventory[i].quality == _quality)
				{
					if (inventory[i].stackSize < maxStackSize)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the amount of inventory space needed for <see cref="_lootTemplates"/>>.
		/// </summary>
		public static int GetInventorySpaceNeededForLootTemplates(this LootTemplate[] _lootTemplates)
		{
			// Space is always measured against the local player's profile. Each item template
			// takes one slot. Resources and entitlements take none. Stackable kinds take a slot
			// only when no existing stack has room, and later entries of the same kind then share
			// that new slot. For example, three modules of one type and quality with no open stack
			// need 1 slot.
			int inventorySpaceNeeded = 0;
			if (_lootTemplates != null)
			{
				var myProfile = Singleton<StateManager>.Instance.ProfileManager;
				bool[] skip = new bool[_lootTemplates.Length];
				for (int i = 0; i < _lootTemplates.Length; ++i)
				{
					skip[i] = false;
				}

				UserProfile myUserProfile = myProfile.Profile;
				for (int i = 0; i < _lootTemplates.Length; ++i)
				{
					// Should we skip this entry?
					if (skip[i])
					{
						continue;
					}

					// An entry with none of the listed templates needs no space.
					LootTemplate lootTemplate = _lootTemplates[i];
					if (lootTemplate.resourceTemplate != null || lootTemplate.entitlementTemplate != null)
					{
						continue;
					}

					if (lootTemplate.itemTemplate != null)
					{
						inventorySpaceNeeded++;
					}
					else if (lootTemplate.moduleTemplate != null)
					{
						if (!myUserProfile.HasInventoryStackSpaceForModule(lootTemplate.moduleTemplate.type, lootTemplate.quality))
						{
							CheckForDuplicatedEntires(lootTemplate, i, _lootTemplates, ref skip); // to avoid duplicated modules/blueprints counted as a new space in inventory, because the player doesn't have space at that moment.
							inventorySpaceNeeded++;
						}
					}
					else if (lootTemplate.blueprintTemplate != null)
					{
						if (!myUserProfile.HasInventoryStackSpaceForBlueprint(lootTemplate.blueprintTemplate.type))
						{
							CheckForDuplicatedEntires(lootTemplate, i, _lootTemplates, ref skip);
							inventorySpaceNeeded++;
						}
					}
					else if (lootTemplate.mysteryBoxTemplate != null)
					{
						if (!myUserProfile.HasInventoryStackSpaceForMysteryBox(lootTemplate.mysteryBoxTemplate.type, lootTemplate.quality))
						{
							CheckForDuplicatedEntires(lootTemplate, i, _lootTemplates, ref skip);
							inventorySpaceNeeded++;
						}
					}
					else if (lootTemplate.customTemplate != null)
					{
						if (!myUserProfile.HasInventoryStackSpaceForCustomLoot(lootTemplate.customTemplate.type, lootTemplate.quality))
						{
							CheckForDuplicatedEntires(lootTemplate, i, _lootTemplates, ref skip);
							inventorySpaceNeeded++;
						}
					}
				}
			}
			return inventorySpaceNeeded;
		}

		/// <summary>
		/// Checks for duplicated entires of modules and blueprints, so those can be skipped in the mail loot for the inventory capacity check.
		/// Sets the flag <see cref="_checkedIndexes"/> to that the check to skip duplicates can be done.
		/// </summary>
		private static void CheckForDuplicatedEntires(LootTemplate _entry, int _startIndex, LootTemplate[] _lootTemplates, ref bool[] _checkedIndexes)
		{
			// Only entries after _startIndex are marked. Blueprints match on type alone, and the
			// other kinds match on type and quality. Entries of different kinds never match each
			// other.
			for (int i = _startIndex + 1; i < _lootTemplates.Length; ++i)
			{
				LootTemplate entry = _lootTemplates[i];

				if (_entry.moduleTemplate != null && entry.moduleTemplate != null)
				{
					if (_entry.moduleTemplate.type == entry.moduleTemplate.type && _entry.quality == entry.quality)
					{
						_checkedIndexes[i] = true;
					}
				}
				else if (_entry.blueprintTemplate != null && entry.blueprintTemplate != null)
				{
					if (_entry.blueprintTemplate.type == entry.blueprintTemplate.type)
					{
						_checkedIndexes[i] = true;
					}
				}
				else if (_entry.mysteryBoxTemplate != null && entry.mysteryBoxTemplate != null)
				{
					if (_entry.mysteryBoxTemplate.type == entry.mysteryBoxTemplate.type && _entry.quality == entry.quality)
					{
						_checkedIndexes[i] = true;
					}
				}
				else if (_entry.customTemplate != null && entry.customTemplate != null)
				{
					if (_entry.customTemplate.type == entry.customTemplate.type && _entry.quality == entry.quality)
					{
						_checkedIndexes[i] = true;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the user has inventory space for the specified loot templates or not.
		/// </summary>
		/// <param name="_lootTemplates">Loot templates.</param>
		public static bool HasInventorySpaceForLootTemplates(this LootTemplate[] _lootTemplates)
		{
			// A null array needs no space and returns true.
			if (_lootTemplates != null)
			{
				var myProfile = Singleton<StateManager>.Instance.ProfileManager;
				int inventoryFreeSpace = myProfile.InventoryFreeSpace;

				inventoryFreeSpace -= _lootTemplates.GetInventorySpaceNeededForLootTemplates();
				// The second test accepts loot that needs 0 slots even when the inventory is full
				// or overfull. For example, with free space at -2 and 0 slots needed, the result
				// is true.
				return inventoryFreeSpace >= 0 || inventoryFreeSpace == myProfile.InventoryFreeSpace;
			}
			return true;
		}

		/// <summary>
		/// Get the event score from the user profile
		/// </summary>
		public static long GetEventScore(this UserProfile _profile)
		{
			// A profile without event progress scores 0.
			if (_profile.eventsProgress == null)
			{
				return 0;
			};
			return _profile.eventsProgress.score;
		}

		/// <summary>
		/// UserProfile has a claimable event 
		/// </summary>
		public static bool HasClaimableEvent(this UserProfile _profile)
		{
			// There is no event in profile at all
			if (_profile.eventsProgress == null || _profile.eventsProgress.challengeEvents.Length == 0)
			{
				return false;
			}

			// Only CHALLENGE_COMPLETED counts as claimable. challengeEvents must be non-null
			// whenever eventsProgress exists.
			for (int i = 0; i < _profile.eventsProgress.challengeEvents.Length; ++i)
			{
				if (_profile.eventsProgress.challengeEvents[i].status == EEventChallengeStatus.CHALLENGE_COMPLETED)
				{
					return true;
				}
			}

			return false;
		}

		// Gets the player's progress based on the challenge id
		public static EventsProgress.ChallengeEvent GetEventsProgressChallenge(this UserProfile _profile, string _id)
		{

			// Ids are matched by exact ordinal string equality, and the first match is returned.
			if (_profile.eventsProgress == null)
			{
				return null;
			}

			for (int i = 0; i < _profile.eventsProgress.challengeEvents.Length; ++i)
			{
				EventsProgress.ChallengeEvent challenge = _profile.eventsProgress.challengeEvents[i];
				if (challenge.challengeId == _id)
				{
					return challenge;
				}
			}

			return null;
		}

		/// <summary>
		/// Called when we enter the mission lobby and when downloading a profile. (initial profile).
		/// Updates the local storage with data from the profile to ensure correct overview in
		/// for example campaign screen. 
		/// </summary>
		/// <param name="_profile">Profile.</param>
		public static void UpdateLocalStorageForNewProfile(this UserProfile _profile)
		{
			// If storage or the profile is missing, nothing is written. Flags are only ever set to
			// true here and never cleared.
			LocalStorage localStorage = LocalStorage.Instance;
			if (localStorage == null || _profile == null)
			{
				return;
			}

			// We need to make sure that all claimed entitlements are set in local storage
			if (_profile.entitlementInventory != null)
			{
				// entries must be non-null whenever entitlementInventory exists.
				for (int i = 0; i < _profile.entitlementInventory.entries.Length; ++i)
				{
					var entry = _profile.entitlementInventory.entries[i];
					localStorage.SetEntitlementShown(entry.gameIdGuid, true);
				}
			}

			// Go through all campaign missions to see if they have been completed
			// this way we will ensure that all tutorial entitlements are set in the local
			// storage
			var templateManager = Singleton<StateManager>.Instance.TemplateManager;
			var campaigns = templateManager.CampaignCatalog.campaigns;
			foreach (var campaign in campaigns)
			{
				for (int j = 0; j < campaign.missions.Length; ++j)
				{
					var missionThings = campaign.missions[j];
					for (int i = 0; i < missionThings.missions.Length; ++i)
					{
						var missionInfo = missionThings.missions[i];
						// A completed mission is marked both completed and unlocked. This keeps
						// screens that read only one of the flags consistent.
						if (missionInfo.HasCompletedMission())
						{
							SolraDor.Utils.Singleton<LocalStorage>.Instance.SetMissionProgressCompleted(missionInfo.baseName, true);
							SolraDor.Utils.Singleton<LocalStorage>.Instance.SetMissionProgressUnlocked(missionInfo.baseName, true);

							// Handle entitlements
							var desc = missionInfo.GetTutorialDescription();
							if (desc != null)
							{
								SolraDor.Utils.Singleton<LocalStorage>.Instance.SetEntitlementShown(desc.EntitlementGUID.Guid.ToString(), true);
							}
						}
					}
				}
			}

			// Achievements..
			for (int i = 0; i < _profile.achievements.entries.Length; ++i)
			{
				Achievement profileEntry = _profile.achievements.entries[i];
				// The achievements container must be present. Definitions unknown to the manager
				// are skipped, and only ranks in the Read state are copied.
				AchievementMapping.Definition definition = Singleton<StateManager>.Instance.AchievementsManager.GetAchievementMappingDefinition(profileEntry.definitionId);
				if (definition != null)
				{
					for (int j = 0; j < profileEntry.ranks.Length; ++j)
					{
						AchievementRank rank = profileEntry.ranks[j];
						if (rank.state == EAchievementState.Read)
						{
							SolraDor.Utils.Singleton<LocalStorage>.Instance.SetAchievementRead(definition.id, rank.idx);
						}
					}
				}
			}
		}
	}
}
#endregion
