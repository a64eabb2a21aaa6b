/*
 * Holds the inventory screen's UI state and raises events when it changes: the screen mode, the
 * visible item list, the filter and sort order, and a six-slot forge. Callers change the forge
 * through AddToForge and RemoveFromForge, which choose slots via NextForgeIndex and fire per-slot
 * events plus OnForgeChange. The derived properties read the same m_forge array, together with
 * forge tables from TemplateManager and profile data from ProfileManager. From these they give the
 * required slot count, the outcome level and quality, the costs and whether forging can start.
 * While the forge holds no item, m_selectedItemToForge, set by the grid preview methods, supplies
 * the quality.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;
using AcierProtocol;
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	public class UIInventoryScreenData
	{
		public sealed class QualityRank
		{
			public Quality.EQuality Quality;

			public int Rank;
		}

		public class StateChangeData
		{
			public EScreenState OldState;

			public EScreenState NewState;
		}

		public enum EScreenState
		{
			Inventory,
			Details,
			Forge
		}

		private const int k_maxForgeSize = 6;

		public static readonly List<QualityRank> s_QualityRanks;

		/// <summary>
		/// Slot indices shown for each required forge size, read by IndexVisible; the gaps match
		/// where NextForgeIndex places elements, e.g. a four-slot forge uses slots 0, 1, 2 and 4.
		/// </summary>
		private static readonly int[] s_index3;

		private static readonly int[] s_index4;

		private static readonly int[] s_index5;

		private static readonly int[] s_index6;

		private readonly ItemCompareBase m_defaultSorting = new ItemCompareDefault();

		/// <summary>
		/// Null means no explicit sorting, and CurrentSorting then returns m_defaultSorting.
		/// </summary>
		private ItemCompareBase m_sorting;

		private Predicate<InventoryItemBase> m_filter = ItemFilters.FilterAll;

		private EScreenState m_state;

		/// <summary>
		/// Fixed six slots; empty slots are null and may sit between filled ones after
		/// RemoveFromForge.
		/// </summary>
		private InventoryElement[] m_forge = new InventoryElement[6];

		/// <summary>
		/// Element previewed in the forge grid; RequiredForgeSize uses its quality while the forge
		/// holds no item.
		/// </summary>
		private InventoryElement m_selectedItemToForge;

		private List<InventoryItemBase> m_inventory = new List<InventoryItemBase>();

		public EScreenState State
		{
			get
			{
				return m_state;
			}
			set
			{
				// Nothing fires when the state is unchanged; the old value is kept so the event
				// receives both.
				if (m_state != value)
				{
					EScreenState screenState = m_state;
					m_state = value;
					if (this.OnStateChanged != null)
					{
						this.OnStateChanged(new StateChangeData
						{
							NewState = m_state,
							OldState = screenState
						});
					}
				}
			}
		}

		public List<InventoryItemBase> VisibleInventory
		{
			get
			{
				return m_inventory;
			}
			set
			{
				// Fires on every assignment, even when the same list is set again.
				m_inventory = value;
				if (this.OnVisibleInventoryChange != null)
				{
					this.OnVisibleInventoryChange(m_inventory);
				}
			}
		}

		public Predicate<InventoryItemBase> CurrentFilter
		{
			get
			{
				return m_filter;
			}
			set
			{
				// Compared by delegate reference, so a separately created delegate for the same
				// method still counts as a change and fires OnFilterChange.
				if (!object.ReferenceEquals(value, m_filter))
				{
					m_filter = value;
					Trigger(this.OnFilterChange);
				}
			}
		}

		public ItemCompareBase CurrentSorting
		{
			get
			{
				// Never returns null: an unset sorting falls back to the default comparer.
				return m_sorting ?? m_defaultSorting;
			}
			set
			{
				if (m_sorting != value)
				{
					m_sorting = value;
					Trigger(this.OnSortingChange);
				}
			}
		}

		public bool CanUpdateInventory
		{
			get
			{
				// Inventory updates are blocked while IsForging is set.
				return !IsForging;
			}
		}

		public event Action<InventoryElement, InventoryElement> OnEquipItem;

		public event Action<InventoryElement, InventoryElement> OnUnEquipItem;

		public event Action<List<InventoryItemBase>> OnVisibleInventoryChange;

		public event Action OnFilterChange;

		public event Action OnSortingChange;

		public event Action<StateChangeData> OnStateChanged;

		public event Action<InventoryElement, int> OnAddedToForge;

		public event Action<InventoryElement, int> OnRemovedFromForge;

		public event Action OnForgeChange;

		public event Action OnForgeCleared;

		public event Action OnForgeShowGridPreview;

		public event Action OnForgeHideGridPreview;

		static UIInventoryScreenData()
		{
			List<QualityRank> list = new List<QualityRank>();
			list.Add(new QualityRank
			{
				Quality = Quality.EQuality.Common,
				Rank = 1
			});
			list.Add(new QualityRank
			{
				Quality = Quality.EQuality.Uncommon,
				Rank = 2
			});
			list.Add(new QualityRank
			{
				Quality = Quality.EQuality.Rare,
				Rank = 3
			});
			list.Add(new QualityRank
			{
				Quality = Quality.EQuality.Perfect,
				Rank = 4
			});
			list.Add(new QualityRank
			{
				Quality = Quality.EQuality.Perfect,
				Rank = 5
			});
			s_QualityRanks = list;
			s_index3 = new int[3]
			{
				0,
				1,
				2
			};
			s_index4 = new int[4]
			{
				0,
				1,
				2,
				4
			};
			s_index5 = new int[5]
			{
				0,
				1,
				2,
				3,
				5
			};
			s_index6 = new int[6]
			{
				0,
				1,
				2,
				3,
				4,
				5
			};
		}

		public void ResetSorting()
		{
			// Null makes CurrentSorting fall back to the default comparer and fires
			// OnSortingChange only if a custom sorting was set.
			CurrentSorting = null;
		}

		public void ItemEquipped(InventoryElement _newItem, InventoryElement _oldItem, bool _equipped)
		{
			// If _equipped is true but OnEquipItem has no handler, nothing fires, because the
			// unequip branch requires _equipped to be false.
			if (this.OnEquipItem != null && _equipped)
			{
				this.OnEquipItem(_newItem, _oldItem);
			}
			else if (this.OnUnEquipItem != null && !_equipped)
			{
				this.OnUnEquipItem(_newItem, _oldItem);
			}
		}

		public void ClearForge(bool _trigger = true)
		{
			// Replaces the array instead of nulling each slot and also drops the preview
			// selection; _trigger false clears without raising OnForgeCleared.
			m_forge = new InventoryElement[6];
			m_selectedItemToForge = null;
			if (this.OnForgeCleared != null && _trigger)
			{
				this.OnForgeCleared();
			}
		}

		public void AddToForge(InventoryElement _element)
		{
			// Elements that can't be forged are ignored and no event fires.
			if (_element.CanBeForged())
			{
				// A blueprint takes the slot of a blueprint already in the forge, so the forge
				// keeps at most one blueprint, and the old one is reported through
				// OnRemovedFromForge before it is overwritten.
				int forgeIndex = (_element.IsBlueprint() ? ForgeIndexBluePrint() : (-1));
				if (forgeIndex == -1)
				{
					forgeIndex = NextForgeIndex();
					if (forgeIndex == -1)
					{
						// -1 means the forge already holds RequiredForgeSize elements, so the
						// element is dropped without any event.
						return;
					}
				}
				else if (this.OnRemovedFromForge != null)
				{
					this.OnRemovedFromForge(m_forge[forgeIndex], forgeIndex);
				}
				m_forge[forgeIndex] = _element;
				if (this.OnAddedToForge != null)
				{
					this.OnAddedToForge(_element, forgeIndex);
				}
				Trigger(this.OnForgeChange);
			}
		}

		public int ForgeIndexBluePrint()
		{
			// Returns the first slot holding a blueprint, or -1 when there is none.
			for (int i = 0; i < m_forge.Length; i++)
			{
				if (m_forge[i] != null && m_forge[i].IsBlueprint())
				{
					return i;
				}
			}
			return -1;
		}

		public void RemoveFromForge(InventoryElement _element)
		{
			// Matches by id, so a different instance with the same id is removed too.
			int forgeIndex = ElementIndex(_element);
			if (forgeIndex != -1)
			{
				m_forge[forgeIndex] = null;
				if (this.OnRemovedFromForge != null)
				{
					this.OnRemovedFromForge(_element, forgeIndex);
				}
				Trigger(this.OnForgeChange);
			}
		}

		public int ElementIndex(InventoryElement _element)
		{
			// Null slots are skipped and elements match by id; gives -1 when absent.
			return m_forge.FindIndex((InventoryElement _x) => _x != null && _element.id == _x.id);
		}

		public InventoryElement ElementAt(int _index)
		{
			// No bounds check: _index must be within the six-slot array.
			return m_forge[_index];
		}

		public void ShowForgeGridPreview(InventoryElement _item)
		{
			InventoryElement selectedItemToForge = m_selectedItemToForge;
			m_selectedItemToForge = _item;
			// The selection is always updated, but the show event fires only when there was no
			// previous selection or its quality differs, since RequiredForgeSize depends only on
			// the quality.
			if (selectedItemToForge == null || selectedItemToForge.quality != _item.quality)
			{
				if (this.OnForgeShowGridPreview != null)
				{
					this.OnForgeShowGridPreview();
				}
			}
		}

		public void HideForgeGridPreview()
		{
			// Fires only when a preview was active.
			if (m_selectedItemToForge != null)
			{
				m_selectedItemToForge = null;
				if (this.OnForgeHideGridPreview != null)
				{
					this.OnForgeHideGridPreview();
				}
			}
		}

		public int ForgeSize
		{
			get
			{
				// Counts occupied slots wherever they are, not the highest used index.
				int count = 0;
				for (int i = 0; i < m_forge.Length; i++)
				{
					if (m_forge[i] != null)
					{
						count++;
					}
				}
				return count;
			}
		}

		public int RequiredForgeSize
		{
			get
			{
				ForgeMapping.NeededSlotCount[] neededSlotCounts = Singleton<StateManager>.Instance.TemplateManager.ForgeMapping.neededSlotCounts;
				Quality.EQuality quality = ForgedQuality;
				// With no item in the forge, ForgedQuality falls back to Uncommon, so the quality
				// of the previewed element is used instead when one is selected.
				if (!IsForgeValid && m_selectedItemToForge != null)
				{
					quality = m_selectedItemToForge.quality;
				}
				for (int i = 0; i < neededSlotCounts.Length; i++)
				{
					if (neededSlotCounts[i].quality == quality)
					{
						return neededSlotCounts[i].slotCount;
					}
				}
				// When the template has no entry for the quality, all six slots are required.
				return 6;
			}
		}

		public bool IsForgeFull
		{
			get
			{
				return ForgeSize >= RequiredForgeSize;
			}
		}

		public bool IsForgeEmpty
		{
			get
			{
				return ForgeSize == 0;
			}
		}

		private int NextForgeIndex()
		{
			// A full forge yields -1, which AddToForge treats as no room.
			if (IsForgeFull)
			{
				return -1;
			}
			int forgeSize = ForgeSize;
			int requiredForgeSize = RequiredForgeSize;
			// Picks the slot so filled slots follow the layouts in s_index3 to s_index6. With 0 to
			// 2 filled, the element goes to slots 0 to 2. With 3 filled, it goes to slot 4 in a
			// four-slot forge and slot 3 otherwise. With 4 filled, it goes to slot 5 in a
			// five-slot forge and slot 4 in a six-slot forge. Any other case defaults to slot 5.
			int result = 5;
			if (forgeSize >= 0 && forgeSize <= 2)
			{
				result = forgeSize;
			}
			if (forgeSize == 3 && requiredForgeSize == 4)
			{
				result = 4;
			}
			if (forgeSize == 3 && requiredForgeSize > 4)
			{
				result = 3;
			}
			if (forgeSize == 4 && requiredForgeSize == 5)
			{
				result = 5;
			}
			if (forgeSize == 4 && requiredForgeSize == 6)
			{
				result = 4;
			}
			// Gaps can make the chosen slot occupied: e.g. a six-slot forge with slots 0 to 2
			// filled and slot 1 removed has count 2, so slot 2 is picked, but it is taken, so the
			// scan uses the first empty slot below RequiredForgeSize, which is slot 1.
			if (m_forge[result] != null)
			{
				for (int i = 0; i < requiredForgeSize; i++)
				{
					if (m_forge[i] == null)
					{
						result = i;
						break;
					}
				}
			}
			return result;
		}

		public bool IndexVisible(int _index)
		{
			// -1 is always visible; required sizes other than 3 to 6 hide every index.
			if (_index == -1)
			{
				return true;
			}
			switch (RequiredForgeSize)
			{
			case 3:
				return s_index3.Contains(_index);
			case 4:
				return s_index4.Contains(_index);
			case 5:
				return s_index5.Contains(_index);
			case 6:
				return s_index6.Contains(_index);
			default:
				return false;
			}
		}

		public bool IsInForge(InventoryElement _element)
		{
			return m_forge.Exists((InventoryElement _x) => _x != null && _x.id.Equals(_element.id));
		}

		public List<string> ForgedIds
		{
			get
			{
				// Ids of the occupied slots, in slot order.
				return m_forge.Where((InventoryElement _x) => _x != null).Select((InventoryElement _x) => _x.id);
			}
		}

		public List<UIPopupResourcesContent.ResourceConfiguration> ForgeCostConfiguration
		{
			get
			{
				// Normal cost for the forged quality and outcome level; a forge short of
				// RequiredForgeSize adds to that amount the auto-completion cost for its current
				// slot count.
				Resource resource = NormalForgeCost();
				if (!IsForgeFull)
				{
					Resource resource2 = OverspendForgeCost();
					resource.amount += resource2.amount;
				}
				List<UIPopupResourcesContent.ResourceConfiguration> list = new List<UIPopupResourcesContent.ResourceConfiguration>();
				list.Add(new UIPopupResourcesContent.ResourceConfiguration
				{
					Resource = resource,
					HasEnoughResources = Singleton<StateManager>.Instance.ProfileManager.Profile.HasEnoughResources(resource)
				});
				return list;
			}
		}

		public Resource ReRollCost
		{
			get
			{
				// Without an item there is no forged quality, so the re-roll is reported as free;
				// a missing template entry below also gives zero.
				if (!IsForgeValid)
				{
					return new Resource
					{
						amount = 0L,
						type = EResourceType.SoftCurrency
					};
				}
				ForgeMapping.ReRollCost[] reRollCosts = Singleton<StateManager>.Instance.TemplateManager.ForgeMapping.reRollCosts;
				for (int i = 0; i < reRollCosts.Length; i++)
				{
					if (reRollCosts[i].quality == ForgedQuality)
					{
						return reRollCosts[i].cost;
					}
				}
				return new Resource
				{
					amount = 0L,
					type = EResourceType.SoftCurrency
				};
			}
		}

		public List<UIPopupResourcesContent.ResourceConfiguration> ReRollCostConfigurations
		{
			get
			{
				List<UIPopupResourcesContent.ResourceConfiguration> list = new List<UIPopupResourcesContent.ResourceConfiguration>();
				list.Add(new UIPopupResourcesContent.ResourceConfiguration
				{
					Resource = ReRollCost,
					HasEnoughResources = Singleton<StateManager>.Instance.ProfileManager.Profile.HasEnoughResources(ReRollCost)
				});
				return list;
			}
		}

		public int ForgeOutcomeLevel
		{
			get
			{
				// Blueprints are excluded, so only item levels are averaged.
				int itemCount = 0;
				int levelSum = 0;
				for (int i = 0; i < m_forge.Length; i++)
				{
					if (m_forge[i] != null && !m_forge[i].IsBlueprint())
					{
						levelSum += m_forge[i].itemData.level;
						itemCount++;
					}
				}
				// With no items the result is 0, below the minimum of 1 applied otherwise.
				if (itemCount == 0)
				{
					return 0;
				}
				// Average item level scaled by levelReferenceFactor, rounded half away from zero
				// and clamped to 1..maxAssassinLevel; e.g. levels 10 and 12 with a factor of 1
				// give 22 / 2 = 11.
				double outcomeLevel = Math.Round((double)(levelSum * Singleton<StateManager>.Instance.TemplateManager.ForgeMapping.levelReferenceFactor / itemCount), MidpointRounding.AwayFromZero);
				return UnityEngine.Mathf.Clamp((int)outcomeLevel, 1, Singleton<StateManager>.Instance.TemplateManager.Globals.maxAssassinLevel);
			}
		}

		public int MaxForgeLevel
		{
			get
			{
				int maxLevel = 0;
				for (int i = 0; i < m_forge.Length; i++)
				{
					// Elements without itemData are skipped; an empty forge gives 0.
					if (m_forge[i] != null && m_forge[i].itemData != null && m_forge[i].itemData.level > maxLevel)
					{
						maxLevel = m_forge[i].itemData.level;
					}
				}
				return maxLevel;
			}
		}

		public bool IsOutcomeKnown
		{
			get
			{
				return m_forge.Find((InventoryElement _x) => _x != null && _x.IsBlueprint()) != null;
			}
		}

		public EBlueprintType ForgeOutcomeType
		{
			get
			{
				InventoryElement inventoryElement = m_forge.Find((InventoryElement _x) => _x != null && _x.IsBlueprint());
				// IsOutcomeKnown tells whether this value comes from a blueprint or is only the
				// HAT default.
				return (inventoryElement != null) ? inventoryElement.blueprintData.type : EBlueprintType.HAT;
			}
		}

		public Quality.EQuality ForgeOutcomeQuality
		{
			get
			{
				// One step above ForgedQuality by underlying enum value, capped at 5; with an
				// empty forge this is one step above Uncommon.
				return (Quality.EQuality)Math.Min(5, (int)(ForgedQuality + 1));
			}
		}

		public Quality.EQuality ForgedQuality
		{
			get
			{
				InventoryElement inventoryElement = m_forge.Find((InventoryElement _x) => _x != null && _x.IsItem());
				// The first item slot decides; with no item the quality is Uncommon.
				return (inventoryElement != null) ? inventoryElement.quality : Quality.EQuality.Uncommon;
			}
		}

		public bool IsForging { get; set; }

		public bool IsForgeValid
		{
			get
			{
				// The forge is valid only with at least one item; blueprints alone don't count.
				return m_forge.Count((InventoryElement _x) => _x != null && _x.IsItem()) > 0;
			}
		}

		public bool ForgePossible
		{
			get
			{
				// The tutorial's forge step skips the inventory space checks.
				if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsForgeActive)
				{
					return true;
				}
				if (Singleton<StateManager>.Instance.ProfileManager.InventoryUsage <= Singleton<StateManager>.Instance.ProfileManager.InventorySize)
				{
					return true;
				}
				// When over capacity, the forged elements count as space that forging frees: e.g.
				// size 50, usage 53 and 4 elements in the forge give 1 free slot.
				int freeSlots = Singleton<StateManager>.Instance.ProfileManager.InventorySize + ForgeSize - Singleton<StateManager>.Instance.ProfileManager.InventoryUsage;
				if (freeSlots <= 0)
				{
					return false;
				}
				if (freeSlots > 1)
				{
					return true;
				}
				InventoryElement inventoryElement = m_forge.Find((InventoryElement _x) => _x != null && _x.IsBlueprint());
				// With exactly one free slot, forging is allowed only without a blueprint or with
				// a blueprint stack of at most 1.
				return inventoryElement == null || inventoryElement.stackSize <= 1;
			}
		}

		public bool CanBeAddedToForge(InventoryElement _element)
		{
			if (!_element.CanBeForged())
			{
				return false;
			}
			// A full forge rejects new elements unless it holds a blueprint; this check does not
			// look at whether _element itself is a blueprint.
			if (!IsForgeEmpty && IsForgeFull && ForgeIndexBluePrint() == -1)
			{
				return false;
			}
			// The first element in an empty forge must also be able to start a forge.
			if (ForgeSize == 0)
			{
				return _element.CanStartForge();
			}
			return true;
		}

		private Resource NormalForgeCost()
		{
			// The entry must match both ForgedQuality and ForgeOutcomeLevel; otherwise the cost is
			// zero soft currency.
			ForgeMapping.CostData.Entry entry = Singleton<StateManager>.Instance.TemplateManager.ForgeMapping.costData.entries.Find((ForgeMapping.CostData.Entry _x) => _x.quality == ForgedQuality && _x.level == ForgeOutcomeLevel);
			Resource result = new Resource
			{
				amount = 0L,
				type = EResourceType.SoftCurrency
			};
			if (entry != null)
			{
				result.type = entry.cost.type;
				result.amount = entry.cost.amount;
			}
			return result;
		}

		private Resource OverspendForgeCost()
		{
			ForgeMapping.AutoCompletionCost[] autoCompletionCosts = Singleton<StateManager>.Instance.TemplateManager.ForgeMapping.autoCompletionCosts;
			for (int i = 0; i < autoCompletionCosts.Length; i++)
			{
				// Matched on quality and the current occupied slot count; with no entry the cost
				// is zero hard currency.
				if (autoCompletionCosts[i].quality == ForgedQuality && autoCompletionCosts[i].occupiedSlots == ForgeSize)
				{
					return autoCompletionCosts[i].cost;
				}
			}
			return new Resource
			{
				amount = 0L,
				type = EResourceType.HardCurrency
			};
		}

		private void Trigger(Action _action)
		{
			// Invokes a parameterless event only when it has handlers.
			if (_action != null)
			{
				_action();
			}
		}
	}
}
