// Part of the game-server stand-in: the in-game shop, slots, selling, the forge and mystery boxes, priced from the statics.
using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		private static InventoryElement AddElement(UserProfile _profile, InventoryElement _element)
		{
			if (_profile.Inventory.elements.Length >= _profile.Inventory.maxSize)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_FULL_INVENTORY);
			_element.id = Guid.NewGuid().ToString("N");
			_element.createdAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			_profile.Inventory.elements = _profile.Inventory.elements.Append(_element).ToArray();
			return _element;
		}

		/// <summary>The bundles of the statics' two shop tables (in-game and hard currency).</summary>
		private IEnumerable<ShopBundle> Bundles()
		{
			return new[] { m_statics.shopTable, m_statics.hcShopTable }.Where(t => t != null).SelectMany(t => t.bundles);
		}

		/// <summary>Each shop bundle's payout loot templates, with their bundle.</summary>
		private IEnumerable<(ShopBundle b, LootTemplate l)> Payouts()
		{
			return Bundles().Where(b => b.payout != null).SelectMany(b => b.payout.lootTemplates.Select(l => (b, l)));
		}

		/// <summary>The bundle's price comes from the statics' in-game shop table (a real-money bundle is paid only through its receipt), not from the request; its item goes to the inventory, or its entitlements (a heroic rank) to the profile.</summary>
		private PurchaseInGameItemResponse Purchase(UserProfile _profile, PurchaseInGameItemRequest _request)
		{
			ShopBundle bundle = m_statics.shopTable == null ? null : m_statics.shopTable.bundles.FirstOrDefault(b => b.id == _request.itemId && b.enabled);
			if (bundle == null)
				throw new Fault(ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.SHOP_ITEM_NOT_FOUND);
			if (_profile.Inventory.elements.Length + PayoutElements(bundle).Count() > _profile.Inventory.maxSize)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_FULL_INVENTORY);
			Pay(_profile, bundle.costs != null ? bundle.costs.resources : null, ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.INSUFFICIENT_FUNDS);
			PayOut(_profile, bundle);
			return new PurchaseInGameItemResponse();
		}

		/// <summary>The bundle's loot templates that pay out an inventory element (all but its resources and entitlements).</summary>
		private static IEnumerable<LootTemplate> PayoutElements(ShopBundle _bundle)
		{
			return _bundle.payout != null ? _bundle.payout.lootTemplates.Where(l => l.resourceTemplate == null && l.entitlementTemplate == null) : Enumerable.Empty<LootTemplate>();
		}

		/// <summary>The bundle's payout into the profile: its resources into the wallet, its entitlements granted, each other loot template as an element of its kind.</summary>
		private void PayOut(UserProfile _profile, ShopBundle _bundle)
		{
			foreach (LootTemplate loot in _bundle.payout != null ? _bundle.payout.lootTemplates.Where(l => l.resourceTemplate != null) : Enumerable.Empty<LootTemplate>())
				Earn(_profile, loot.resourceTemplate.minResource.type, loot.resourceTemplate.minResource.amount);
			foreach (LootTemplate loot in PayoutElements(_bundle))
				AddElement(_profile, Element(loot, _bundle.quality, _bundle.itemDefGuid, _bundle.nameLangKey, _bundle.descLangKey));
			Grant(_profile, _bundle.payout != null ? _bundle.payout.lootTemplates : Enumerable.Empty<LootTemplate>());
		}

		/// <summary>The element a loot template pays out: a box or blueprint of its type, a module with its modifiers and duration, or an item of its category at its level.</summary>
		private static InventoryElement Element(LootTemplate _loot, Quality.EQuality _quality, string _guid, LangKey _name, LangKey _desc)
		{
			if (_loot != null && _loot.moduleTemplate != null)
				return new InventoryElement { guid = _guid, category = EInventoryElementCategory.InventoryModule, stackSize = 1, quality = _quality, isEquipable = true, langKey = _name, descriptionlangKey = _desc,
					moduleData = new ModuleData { moduleType = _loot.moduleTemplate.type, durationType = _loot.moduleTemplate.durationType, duration = _loot.moduleTemplate.duration, modifications = _loot.moduleTemplate.skills } };
			if (_loot != null && _loot.mysteryBoxTemplate != null)
				return new InventoryElement { guid = _guid, category = EInventoryElementCategory.InventoryMysteryBox, stackSize = 1, quality = _quality, langKey = _name, descriptionlangKey = _desc, mysteryBoxData = new MysteryBoxData { mysteryBoxType = _loot.mysteryBoxTemplate.type } };
			if (_loot != null && _loot.blueprintTemplate != null)
				return new InventoryElement { guid = _guid, category = EInventoryElementCategory.InventoryBlueprint, stackSize = 1, quality = _quality, langKey = _name, descriptionlangKey = _desc, blueprintData = new BlueprintData { type = _loot.blueprintTemplate.type } };
			return new InventoryElement { guid = _guid, category = EInventoryElementCategory.InventoryItem, stackSize = 1, quality = _quality, isEquipable = true, langKey = _name, descriptionlangKey = _desc,
				itemData = _loot == null || _loot.itemTemplate == null ? null : new ItemData { category = _loot.itemTemplate.category, level = _loot.level, baseValue = _loot.itemTemplate.minBaseStatValue } };
		}

		private static readonly Random s_random = new Random();

		/// <summary>One of the statics' loot templates (the shop bundles' payouts) that the filter names, by template name or item category, picked at random.</summary>
		private InventoryElement Roll(LootFilter _filter)
		{
			var templates = Payouts().Where(x => x.l.itemTemplate != null && _filter != null
					&& (x.l.name == _filter.lootTemplateName || _filter.lootTypes != null && _filter.lootTypes.itemCategories.Contains(x.l.itemTemplate.category))).ToList();
			if (templates.Count == 0)
				throw new Fault(ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.MYSTERY_BOX_NOT_FOUND);
			var pick = templates[s_random.Next(templates.Count)];
			InventoryElement element = Element(pick.l, pick.l.quality, pick.l.guid, pick.b.nameLangKey, pick.b.descLangKey);
			element.id = Guid.NewGuid().ToString("N");
			return element;
		}

		private static long CounterValue(UserProfile _profile, ECounterType _type)
		{
			return _profile.counters.counters.Where(c => c.ECounterTypeOrdinal == (long)_type).Sum(c => c.num);
		}

		/// <summary>The n-th slot purchase costs the statics' entry n, paid in the chosen currency.</summary>
		private PurchaseAssassinSlotResponse PurchaseAssassinSlot(UserProfile _profile, PurchaseAssassinSlotRequest _request)
		{
			if (_request.alreadyPurchasedAssassinSlots != CounterValue(_profile, ECounterType.BoughtAssassinSlots))
				throw new Fault(ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.SLOTS_AMOUNT_MISMATCH);
			var entry = m_statics.assassinSlotCostsMapping == null ? null : m_statics.assassinSlotCostsMapping.entries.FirstOrDefault(e => e.purchaseIndex == _request.alreadyPurchasedAssassinSlots);
			if (entry == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.MAX_ASSASSIN_SLOTS_REACHED);
			Pay(_profile, entry.costs.resources.Where(c => c.type == _request.paymentResource), ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.INSUFFICIENT_FUNDS);
			Earn(_profile, EResourceType.AssassinSlot, Math.Max(1, m_statics.globals != null ? m_statics.globals.numAssassinSlotsPerPurchase : 1));
			Count(_profile, ECounterType.BoughtAssassinSlots, 1);
			return new PurchaseAssassinSlotResponse();
		}

		private PurchaseInventorySlotResponse PurchaseInventorySlot(UserProfile _profile, PurchaseInventorySlotRequest _request)
		{
			if (_request.alreadyPurchasedInventorySlots != CounterValue(_profile, ECounterType.BoughtInventorySlots))
				throw new Fault(ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.SLOTS_AMOUNT_MISMATCH);
			var entry = m_statics.inventorySlotCostsMapping == null ? null : m_statics.inventorySlotCostsMapping.entries.FirstOrDefault(e => e.purchaseIndex == _request.alreadyPurchasedInventorySlots + 1); // 1-based, as the client reads it
			if (entry == null)
				throw new Fault(ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.INVENTORY_SLOTS_MAXIMUM_REACHED);
			Pay(_profile, entry.costs.resources.Where(c => c.type == _request.paymentResource), ErrorCategory.SERVER_INGAME_SHOP, ErrorCode.INSUFFICIENT_FUNDS);
			_profile.Inventory.maxSize += (int)entry.amount;
			Count(_profile, ECounterType.BoughtInventorySlots, 1);
			return new PurchaseInventorySlotResponse();
		}

		/// <summary>Only items sell, for the statics' soft-currency amount of their quality and level.</summary>
		private SellItemResponse Sell(UserProfile _profile, SellItemRequest _request)
		{
			InventoryElement element = _profile.Inventory.elements.FirstOrDefault(e => e.id == _request.itemId);
			if (element == null)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_NOT_FOUND);
			if (element.category != EInventoryElementCategory.InventoryItem)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_ONLY_ITEMS_CAN_BE_SOLD);
			int level = element.itemData != null ? element.itemData.level : 0;
			var price = m_statics.itemSellMapping == null ? null : m_statics.itemSellMapping.qualityMapping.Where(q => q.quality == element.quality).SelectMany(q => q.levelMappings).FirstOrDefault(l => l.level == level);
			TakeElement(_profile, element.id);
			Earn(_profile, EResourceType.SoftCurrency, price != null ? price.amount : 0);
			return new SellItemResponse();
		}

		/// <summary>The elements melt into one of the first one's kind, at their average level times the statics' level factor (as the client shows it); the statics' cost for that quality and level is paid.</summary>
		private InventoryElement Forge(Player _player, string[] _elementIds)
		{
			UserProfile profile = _player.Profile;
			var elements = _elementIds.Select(id => profile.Inventory.elements.FirstOrDefault(e => e.id == id)).ToList();
			if (elements.Count == 0 || elements.Contains(null))
				throw new Fault(ErrorCategory.SERVER_FORGE, elements.Count == 0 ? ErrorCode.FORGE_NEED_AT_LEAST_ONE_ITEM : ErrorCode.ITEM_NOT_FOUND);
			if (elements.Any(e => e.quality != elements[0].quality))
				throw new Fault(ErrorCategory.SERVER_FORGE, ErrorCode.FORGE_QUALITIES_DO_NOT_MATCH);
			double factor = m_statics.forgeMapping != null ? m_statics.forgeMapping.levelReferenceFactor : 1;
			int level = Math.Max(1, (int)Math.Round(elements.Average(e => e.itemData != null ? e.itemData.level : 0) * factor, MidpointRounding.AwayFromZero));
			var cost = m_statics.forgeMapping == null || m_statics.forgeMapping.costData == null ? null : m_statics.forgeMapping.costData.entries.FirstOrDefault(c => c.quality == elements[0].quality && c.level == level);
			Pay(profile, cost != null && cost.cost != null ? new[] { cost.cost } : null, ErrorCategory.SERVER_FORGE, ErrorCode.NOT_ENOUGH_RESOURCES);
			foreach (InventoryElement element in elements)
				TakeElement(profile, element.id);
			_player.Forged = AddElement(profile, Rolled(elements[0], level));
			return _player.Forged;
		}

		private static InventoryElement Rolled(InventoryElement _from, int _level)
		{
			return new InventoryElement
			{
				guid = _from.guid, category = _from.category, quality = _from.quality, templateName = _from.templateName, langKey = _from.langKey,
				descriptionlangKey = _from.descriptionlangKey, stackSize = 1, isEquipable = _from.isEquipable, technicalName = _from.technicalName,
				itemData = _from.itemData == null ? null : new ItemData { category = _from.itemData.category, level = _level, baseValue = _from.itemData.baseValue },
			};
		}

		/// <summary>The last forged element is rolled again, for the statics' reroll cost of its quality.</summary>
		private InventoryElement Reroll(Player _player)
		{
			UserProfile profile = _player.Profile;
			InventoryElement last = _player.Forged;
			if (last == null || !profile.Inventory.elements.Contains(last))
				throw new Fault(ErrorCategory.SERVER_FORGE, ErrorCode.FORGE_NO_OR_INVALID_DATA_FOUND_FOR_REROLL);
			var cost = m_statics.forgeMapping == null ? null : m_statics.forgeMapping.reRollCosts.FirstOrDefault(c => c.quality == last.quality);
			Pay(profile, cost != null && cost.cost != null ? new[] { cost.cost } : null, ErrorCategory.SERVER_FORGE, ErrorCode.NOT_ENOUGH_RESOURCES);
			TakeElement(profile, last.id);
			_player.Forged = AddElement(profile, Rolled(last, last.itemData != null ? last.itemData.level : 0));
			return _player.Forged;
		}

		/// <summary>Opens the box element named (or, overspending, none, paying the statics' overspending cost); each open rolls one slot from the box table's loot filter; the chain stays open until claimed.</summary>
		private MysteryBoxChain OpenMysteryBox(Player _player, OpenMysteryBoxRequest _request)
		{
			UserProfile profile = _player.Profile;
			var entry = m_statics.mysteryBoxMapping == null ? null : m_statics.mysteryBoxMapping.entries.FirstOrDefault(e => e.quality == _request.quality && e.type == _request.mysteryBoxType);
			if (entry == null)
				throw new Fault(ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.MYSTERY_BOX_NOT_FOUND);
			MysteryBoxChain chain = _request.startChain || _player.MysteryBoxChain == null ? new MysteryBoxChain { mysteryBoxType = entry.type, quality = entry.quality, bonus = LootSlot(Roll(entry.bonusLootFilter)) } : _player.MysteryBoxChain;
			chain.bonus.rolledLoot[0].element.quality = entry.bonusQuality;
			if (chain.slots.Length >= entry.chainLength)
				throw new Fault(ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.MYSTERY_BOX_CHAIN_NOT_FOUND);
			if (_request.overspending)
				Pay(profile, entry.overspendingCost != null ? new[] { entry.overspendingCost } : null, ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.NOT_ENOUGH_RESOURCES);
			else
			{
				InventoryElement box = profile.Inventory.elements.FirstOrDefault(e => e.id == _request.itemId && e.category == EInventoryElementCategory.InventoryMysteryBox);
				if (box == null)
					throw new Fault(ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.MYSTERY_BOX_NOT_FOUND);
				TakeElement(profile, box.id);
				chain.lastUsedInventoryElementId = box.id;
			}
			InventoryElement rolled = Roll(entry.lootFilter);
			chain.slots = chain.slots.Append(LootSlot(rolled)).ToArray();
			_player.MysteryBoxChain = chain;
			return chain;
		}

		private static MysteryBoxChain.Slot LootSlot(InventoryElement _element)
		{
			return new MysteryBoxChain.Slot { rolledLoot = new[] { new MysteryBoxChain.RolledLoot { element = _element } } };
		}

		/// <summary>The chain's rolled elements go to the inventory, with the bonus (rolled when the chain began) once the whole chain is opened.</summary>
		private ClaimMysteryBoxResponse ClaimMysteryBox(Player _player)
		{
			MysteryBoxChain chain = _player.MysteryBoxChain;
			if (chain == null)
				throw new Fault(ErrorCategory.SERVER_MYSTERY_BOX, ErrorCode.MYSTERY_BOX_CHAIN_NOT_FOUND);
			var entry = m_statics.mysteryBoxMapping.entries.First(e => e.quality == chain.quality && e.type == chain.mysteryBoxType);
			foreach (MysteryBoxChain.Slot slot in chain.slots.Concat(chain.slots.Length >= entry.chainLength ? new[] { chain.bonus } : new MysteryBoxChain.Slot[0]))
				foreach (MysteryBoxChain.RolledLoot loot in slot.rolledLoot.Where(l => l.element != null))
				{
					AddElement(_player.Profile, loot.element);
					loot.inInventory = true;
				}
			_player.MysteryBoxChain = null;
			return new ClaimMysteryBoxResponse();
		}
	}
}
