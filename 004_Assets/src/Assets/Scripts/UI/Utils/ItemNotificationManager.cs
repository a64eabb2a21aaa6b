using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using SolraDor;

#region Assets.Scripts.UI.Utils
namespace Assets.Scripts.UI.Utils
{
	public class ItemNotificationManager
	{
		public List<EventDelegate> onInventoryNotificationChange = new List<EventDelegate>();

		/// <summary>
		/// _newInventory.elements and _equippedItems must be non-null.
		/// </summary>
		public void SendUpdate(Inventory _newInventory, Inventory _oldInventory, List<EquippedElement> _equippedItems)
		{
			LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;
			if (storage != null)
			{
				// All changes are grouped and saved once at the end of this block.
				storage.BeginGroupEdit();
				if (storage.ItemCount == 0)
				{
					// We didn't know about any item yet, meaning that we just added account inventory so we don't have
					// any previous record of items. Force that there is no previous profile to avoid showing all blink forever.
					_oldInventory = null;
				}

				// New items are highlighted
				for (int i = 0; i < _newInventory.elements.Length; ++i)
				{
					InventoryElement newItem = _newInventory.elements[i];
					// Items are matched by id against the old inventory. Items already present
					// keep their stored seen state.
					if (_oldInventory != null && _oldInventory.elements.FindIndex((_oldItem) => { return _oldItem.id == newItem.id; }) >= 0)
					{
						continue;
					}
					storage.ItemAdd(newItem.id);
				}

				// Equipped items is set to to not unseen.
				for (int i = 0; i < _equippedItems.Count; ++i)
				{
					EquippedElement element = _equippedItems[i];
					storage.ItemSetSeen(element.element.id, true);
				}

				storage.EndGroupEditAndSave();
			}
			// Listeners are notified even when no LocalStorage exists.
			EventDelegate.Execute(onInventoryNotificationChange);
		}
	}
}
#endregion
