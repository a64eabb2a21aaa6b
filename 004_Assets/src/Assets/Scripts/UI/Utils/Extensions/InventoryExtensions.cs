using AcierProtocol;
using Assets.Scripts.UI.State;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
	/// <summary>
	/// What kind of thing an inventory element holds, and whether the local player's inventory has room for it.
	/// </summary>
	public static class InventoryExtensions
	{
		public static bool IsItem(this InventoryElement _element)
		{
			return _element.itemData != null;
		}

		public static bool IsModule(this InventoryElement _element)
		{
			return _element.moduleData != null;
		}

		public static bool IsBlueprint(this InventoryElement _element)
		{
			return _element.blueprintData != null;
		}

		public static bool IsMysteryBox(this InventoryElement _element)
		{
			return _element.mysteryBoxData != null;
		}

		public static bool IsCustomLoot(this InventoryElement _element)
		{
			return _element.customLootData != null;
		}

		/// <summary>
		/// The local player's inventory element of that technical name (exact match), or null.
		/// </summary>
		public static InventoryElement FindItemWithTechnicalName(this string _technicalName)
		{
			foreach (InventoryElement element in Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.elements)
			{
				if (element.technicalName == _technicalName)
				{
					return element;
				}
			}
			return null;
		}

		/// <summary>
		/// How many the local player holds of the inventory element with that id (its stack size); 0 when it is gone.
		/// </summary>
		public static int GetItemAmountWithId(this string _id)
		{
			foreach (InventoryElement element in Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.elements)
			{
				if (element.id == _id)
				{
					return element.stackSize;
				}
			}
			return 0;
		}

		public static bool HasInventorySpaceForItem(this InventoryElement _element)
		{
			return HasInventorySpaceForItem(new[] { _element });
		}

		/// <summary>
		/// Items take a slot each; stackable kinds take one only when no stack of theirs has room.
		/// Loot that needs no slot fits even into a full inventory.
		/// </summary>
		public static bool HasInventorySpaceForItem(this InventoryElement[] _elements)
		{
			var profileManager = Singleton<StateManager>.Instance.ProfileManager;
			UserProfile profile = profileManager.Profile;
			int needed = 0;
			foreach (InventoryElement element in _elements)
			{
				if (element.itemData != null
					|| (element.moduleData != null && !profile.HasInventoryStackSpaceForModule(element.moduleData.moduleType, element.quality))
					|| (element.blueprintData != null && !profile.HasInventoryStackSpaceForBlueprint(element.blueprintData.type))
					|| (element.mysteryBoxData != null && !profile.HasInventoryStackSpaceForMysteryBox(element.mysteryBoxData.mysteryBoxType, element.quality))
					|| (element.customLootData != null && !profile.HasInventoryStackSpaceForCustomLoot(element.customLootData.customLootType, element.quality)))
				{
					needed++;
				}
			}
			return needed == 0 || profileManager.InventoryFreeSpace >= needed;
		}
	}
}
