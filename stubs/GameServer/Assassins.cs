// Part of the game-server stand-in: assassins, their equipment and their skill trees.
using System;
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>A new assassin's weapon damage with no weapon item equipped (the statics' classes carry none; the client's stats screen takes 6 for it).</summary>
		private const long BaseWeapon = 6;

		/// <summary>A level-1 assassin of the class, with the skill points the statics give up to level 1; it takes a free assassin slot (none: refused).</summary>
		private void AddAssassin(UserProfile _profile, AvatarClassDefinitions.AvatarClass _class, string _headGuid, AssassinName _name)
		{
			Pay(_profile, new[] { new Resource { type = EResourceType.AssassinSlot, amount = 1 } }, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			var assassin = new Assassin
			{
				id = Guid.NewGuid().ToString("N"),
				classTypeId = _class.classTypeId,
				extendedClassTypeId = Assassin.EClassTypeId.None,
				level = 1,
				hitPoints = _class.hitPoints,
				strength = _class.strength,
				baseWeapon = BaseWeapon,
				precision = _class.precision,
				armoreRating = _class.armoreRating,
				incognito = _class.incognito,
				evasion = _class.evasion,
				humanoidGuid = _class.humanoidGuid,
				weaponGuid = _class.weaponGuid,
				headGuid = _headGuid,
				colorSetting = _class.colorSetting,
				assassinName = _name,
				hirelingAssassins = new HirelingAssassins(),
				baseClassskillTiers = SkillTiers(_class),
				extendedClassskillTiers = new AssassinSkillTiers(), // no second class yet: its tree is empty
				skillWheel = new SkillWheel(), // no skill on the wheel yet
				skillPoints = m_statics.levelSkillPointMapping == null ? 0 : m_statics.levelSkillPointMapping.skillPointsPerLevel.Where(e => e.level <= 1).Sum(e => e.skillPoint),
			};
			_profile.assassins.assassins = _profile.assassins.assassins.Append(assassin).ToArray();
			_profile.lastUserAssassionId = assassin.id;
			foreach (HeroicRankMapping.Entry rank in m_statics.heroicRankMapping != null ? m_statics.heroicRankMapping.entries : new HeroicRankMapping.Entry[0])
				Contracts(_profile, assassin.id, rank.rankIdx);
			Count(_profile, ECounterType.CreatedAssassins, 1);
		}

		/// <summary>The class's tiers from the statics, every skill at level 0; the first tier is open, the others stay locked (a point remaining) until unlocked.</summary>
		private static AssassinSkillTiers SkillTiers(AvatarClassDefinitions.AvatarClass _class)
		{
			return new AssassinSkillTiers
			{
				skillTiers = _class.tiers.Select((t, i) => new AssassinSkillTier_
				{
					tier = t.id,
					pointsRemaining = i == 0 ? 0 : 1,
					skills = new AssassinSkills
					{
						activeSkill = new AssassinSkill { unlocked = i == 0 },
						passiveOneSkill = new AssassinSkill { unlocked = i == 0 },
						passiveTwoSkill = new AssassinSkill(),
					},
				}).ToArray(),
			};
		}

		private AvatarClassDefinitions.AvatarClass Class(Assassin.EClassTypeId _type)
		{
			AvatarClassDefinitions.AvatarClass found = m_statics.avatarClassDefinitions == null ? null : m_statics.avatarClassDefinitions.classes.FirstOrDefault(c => c.classTypeId == _type);
			if (found == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.AVATAR_CLASS_NOT_FOUND);
			return found;
		}

		private static Assassin FindAssassin(UserProfile _profile, string _id)
		{
			Assassin found = _profile.assassins.assassins.FirstOrDefault(a => a.id == _id);
			if (found == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_NOT_FOUND);
			return found;
		}

		private CreateAssassinResponse CreateAssassin(UserProfile _profile, CreateAssassinRequest _request)
		{
			if (_request.numAssassins != _profile.assassins.assassins.Length)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_COUNT_MISMATCH);
			AvatarClassDefinitions.AvatarClass avatarClass = Class(_request.classType);
			if (avatarClass.heads != null && _request.headGuid != avatarClass.heads.headGuid && !avatarClass.heads.headOptions.Contains(_request.headGuid))
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.INVALID_HEAD_GUID);
			AddAssassin(_profile, avatarClass, _request.headGuid, new AssassinName { overrideName = _request.customName, firstNameLocaId = _request.firstNameLocaId, lastNameLocaId = _request.lastNameLocaId });
			return new CreateAssassinResponse();
		}

		/// <summary>What the assassin wore goes back to the inventory; its slot is free again.</summary>
		private static DeleteAssassinResponse DeleteAssassin(UserProfile _profile, DeleteAssassinRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			_profile.assassins.assassins = _profile.assassins.assassins.Where(a => a != assassin).ToArray();
			Earn(_profile, EResourceType.AssassinSlot, 1);
			_profile.Inventory.elements = _profile.Inventory.elements.Concat(assassin.equippedElements.Select(e => e.element)).ToArray();
			return new DeleteAssassinResponse();
		}

		private static InventoryElement TakeElement(UserProfile _profile, string _id)
		{
			InventoryElement element = _profile.Inventory.elements.FirstOrDefault(e => e.id == _id);
			if (element == null)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_NOT_FOUND);
			_profile.Inventory.elements = _profile.Inventory.elements.Where(e => e != element).ToArray();
			return element;
		}

		/// <summary>Weapons (Sword..DualWield) take the weapon slot, Boots..Outfit the slots of the same order, modules the module slot.</summary>
		private static EInventorySlot Slot(InventoryElement _element)
		{
			if (_element.category == EInventoryElementCategory.InventoryModule)
				return EInventorySlot.SlotModule;
			if (_element.category != EInventoryElementCategory.InventoryItem || _element.itemData == null || _element.itemData.category == Item.EItemCategory.None)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_SLOT_NOT_EQUIPPABLE);
			int category = (int)_element.itemData.category;
			return (EInventorySlot)(category < 8 ? 1 : category - 6);
		}

		/// <summary>
		/// The element moves from the inventory to the assassin; what it replaces goes back to the inventory. A time module's
		/// expiry, unset, starts: the server's now (the replies' serverTime, ms since 1970) plus its duration (seconds).
		/// </summary>
		private static EquipElementResponse Equip(UserProfile _profile, EquipElementRequest _request, long _now)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			if (assassin.equippedElements.Any(e => e.element.id == _request.elementId))
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_ALREADY_EQUIPPED);
			InventoryElement element = _profile.Inventory.elements.FirstOrDefault(e => e.id == _request.elementId);
			if (element == null)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_NOT_FOUND);
			EInventorySlot slot = Slot(element);
			TakeElement(_profile, element.id);
			if (element.moduleData != null && element.moduleData.durationType == EDurationType.Time && element.moduleData.expireTimeStamp == 0)
				element.moduleData.expireTimeStamp = _now + element.moduleData.duration * 1000L;
			EquippedElement old = assassin.equippedElements.FirstOrDefault(e => e.slot == slot);
			if (old != null)
				_profile.Inventory.elements = _profile.Inventory.elements.Append(old.element).ToArray();
			assassin.equippedElements = assassin.equippedElements.Where(e => e != old).Append(new EquippedElement { element = element, slot = slot }).ToArray();
			return new EquipElementResponse();
		}

		private static UnequipElementResponse Unequip(UserProfile _profile, UnequipElementRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			EquippedElement worn = assassin.equippedElements.FirstOrDefault(e => e.element.id == _request.elementId);
			if (worn == null)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_NOT_FOUND);
			if (_profile.Inventory.elements.Length >= _profile.Inventory.maxSize)
				throw new Fault(ErrorCategory.SERVER_INVENTORY, ErrorCode.ITEM_FULL_INVENTORY);
			assassin.equippedElements = assassin.equippedElements.Where(e => e != worn).ToArray();
			_profile.Inventory.elements = _profile.Inventory.elements.Append(worn.element).ToArray();
			return new UnequipElementResponse();
		}

		private static AssassinSkillTier_ Tier(Assassin _assassin, AssassinSkillInTraining.SkillClass _class, int _tierId)
		{
			AssassinSkillTiers tiers = _class == AssassinSkillInTraining.SkillClass.ExtendedClass ? _assassin.extendedClassskillTiers : _assassin.baseClassskillTiers;
			if (_class == AssassinSkillInTraining.SkillClass.ExtendedClass && tiers == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_EXT_CLASS_NOT_SET);
			AssassinSkillTier_ tier = tiers == null ? null : tiers.skillTiers.FirstOrDefault(t => t.tier == _tierId);
			if (tier == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.INVALID_SKILL_CLASS);
			return tier;
		}

		/// <summary>One skill point raises the skill one level (up to 5); out of the tutorial the statics' training cost of that level is paid too.</summary>
		private T Train<T>(UserProfile _profile, string _assassinId, AssassinSkillInTraining.SkillClass _class, int _tierId, AssassinSkillInTraining.SkillType _type, bool _charged, T _response)
		{
			Assassin assassin = FindAssassin(_profile, _assassinId);
			AssassinSkills skills = Tier(assassin, _class, _tierId).skills;
			AssassinSkill skill = _type == AssassinSkillInTraining.SkillType.Active ? skills.activeSkill : _type == AssassinSkillInTraining.SkillType.PassiveOne ? skills.passiveOneSkill : skills.passiveTwoSkill;
			if (skill == null || !skill.unlocked)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.TIER_LOCKED);
			if (skill.level >= 5)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.SKILL_MAX_LEVEL_REACHED);
			if (assassin.skillPoints < 1)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_SKILLPOINTS);
			AvatarClassDefinitions.AvatarClass.AvatarTier tier = StaticTier(assassin, _class, _tierId);
			AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill data = tier == null ? null : _type == AssassinSkillInTraining.SkillType.Active ? tier.activeSkill : _type == AssassinSkillInTraining.SkillType.PassiveOne ? tier.passiveSkillOne : tier.passiveSkillTwo;
			var training = data == null ? null : data.trainingData.FirstOrDefault(t => t.level == skill.level + 1);
			if (_charged)
				Pay(_profile, training != null && training.costs != null ? training.costs.resources : null, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			assassin.skillPoints--;
			skill.level++;
			Count(_profile, ECounterType.InvestedSkillpoints, 1);
			return _response;
		}

		private AvatarClassDefinitions.AvatarClass.AvatarTier StaticTier(Assassin _assassin, AssassinSkillInTraining.SkillClass _class, int _tierId)
		{
			var type = _class == AssassinSkillInTraining.SkillClass.ExtendedClass ? _assassin.extendedClassTypeId : _assassin.classTypeId;
			return Class(type).tiers.FirstOrDefault(t => t.id == _tierId);
		}

		/// <summary>Pays the tier's unlock costs of the statics and opens its active and first passive skill.</summary>
		private UnlockTierResponse UnlockTier(UserProfile _profile, UnlockTierRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			AssassinSkillTier_ tier = Tier(assassin, _request.skillClass, _request.tierId);
			AvatarClassDefinitions.AvatarClass.AvatarTier costs = StaticTier(assassin, _request.skillClass, _request.tierId);
			Pay(_profile, costs != null && costs.tierPayUnlockCosts != null ? costs.tierPayUnlockCosts.resources : null, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			tier.skills.activeSkill.unlocked = true;
			tier.skills.passiveOneSkill.unlocked = true;
			tier.pointsRemaining = 0;
			return new UnlockTierResponse();
		}

		/// <summary>Pays the second passive's unlock costs of the statics and opens it.</summary>
		private UnlockPassiveSkillResponse UnlockPassive(UserProfile _profile, UnlockPassiveSkillRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			AssassinSkillTier_ tier = Tier(assassin, _request.skillClass, _request.tierId);
			AvatarClassDefinitions.AvatarClass.AvatarTier costs = StaticTier(assassin, _request.skillClass, _request.tierId);
			Pay(_profile, costs != null && costs.secondPassivePayUnlockCosts != null ? costs.secondPassivePayUnlockCosts.resources : null, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			tier.skills.passiveTwoSkill.unlocked = true;
			return new UnlockPassiveSkillResponse();
		}

		/// <summary>Pays the reset costs of the statics; the levels go back as skill points.</summary>
		private ResetSkillTreeResponse ResetSkillTree(UserProfile _profile, ResetSkillTreeRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			AssassinSkillTiers tiers = _request.skillClass == AssassinSkillInTraining.SkillClass.ExtendedClass ? assassin.extendedClassskillTiers : assassin.baseClassskillTiers;
			if (tiers == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.INVALID_SKILL_CLASS);
			Resources costs = m_statics.avatarClassDefinitions != null ? m_statics.avatarClassDefinitions.skilltreeResetCosts : null;
			Pay(_profile, costs != null ? costs.resources : null, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			foreach (AssassinSkill skill in tiers.skillTiers.SelectMany(t => new[] { t.skills.activeSkill, t.skills.passiveOneSkill, t.skills.passiveTwoSkill }))
			{
				assassin.skillPoints += skill.level;
				skill.level = 0;
			}
			return new ResetSkillTreeResponse();
		}

		/// <summary>Pays the statics' cost in the chosen currency for the n-th second tree and gives the assassin that class's tree.</summary>
		private SetExtendedClassTypeResponse SetExtendedClass(UserProfile _profile, SetExtendedClassTypeRequest _request)
		{
			Assassin assassin = FindAssassin(_profile, _request.assassinId);
			if (assassin.extendedClassTypeId != Assassin.EClassTypeId.None)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_EXT_CLASS_ALREADY_SET);
			AvatarClassDefinitions.AvatarClass avatarClass = Class(_request.extendedClassType);
			int number = _profile.assassins.assassins.Count(a => a.extendedClassTypeId != Assassin.EClassTypeId.None) + 1;
			SecondSkillTreeCostMapping.SecondSkillTreeCostEntry entry = m_statics.secondSkillTreeCostMapping == null ? null : m_statics.secondSkillTreeCostMapping.secondSkillTreeUnlockCosts.FirstOrDefault(e => e.unlockNumber == number);
			Pay(_profile, entry != null && entry.costOptions != null ? entry.costOptions.resources.Where(c => c.type == _request.costType) : null, ErrorCategory.SERVER_ASSASSIN, ErrorCode.NOT_ENOUGH_RESOURCES);
			assassin.extendedClassTypeId = _request.extendedClassType;
			assassin.extendedClassskillTiers = SkillTiers(avatarClass);
			return new SetExtendedClassTypeResponse();
		}

		private static UpdateSkillWheelResponse UpdateSkillWheel(UserProfile _profile, UpdateSkillWheelRequest _request)
		{
			FindAssassin(_profile, _request.assassinId).skillWheel = _request.skillWheel;
			return new UpdateSkillWheelResponse();
		}

		/// <summary>Another player's assassin, by user or user hash (and assassin id); the first one when no id is given.</summary>
		private GetForeignAssassinResponse ForeignAssassin(GetForeignAssassinRequest _request)
		{
			Player owner = m_byIdentity.Values.FirstOrDefault(p => p.Profile.id == _request.userId || p.Profile.userIdHash == _request.userIdHash);
			Assassin assassin = owner == null ? null : owner.Profile.assassins.assassins.FirstOrDefault(a => string.IsNullOrEmpty(_request.assassinId) || a.id == _request.assassinId);
			if (assassin == null)
				throw new Fault(ErrorCategory.SERVER_ASSASSIN, ErrorCode.ASSASSIN_NOT_FOUND);
			return new GetForeignAssassinResponse { assassin = assassin };
		}
	}
}
