/*
 * Extension methods that search avatar class definitions by linear scans over arrays: whether a
 * class type is defined, which skill, slot or tier holds a skill id, and the training cost of a
 * skill rank. The skill lookups walk tiers in array order and test the active skill before the two
 * passive skills, so the first match wins. GetCost uses GetSkill to find its skill. A miss returns
 * false, null, None, -1 or a new empty tier, depending on the method.
 */
using AcierProtocol;
using Assets.Scripts.UI.Types;
using Database;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class AvatarExtensions
    {
        /// <summary>
        /// Returns true on the first class whose type matches; an empty classes array gives false.
        /// </summary>
        public static bool IsValidClassType(this AvatarClassDefinitions _avatarClassDefinitions, Assassin.EClassTypeId _type)
        {
            for (var i = 0; i < _avatarClassDefinitions.classes.Length; i++)
            {
                var avatarClass = _avatarClassDefinitions.classes[i];
                if (avatarClass.classTypeId == _type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the skill through GetSkill, then the first training entry whose level equals the
        /// rank; returns null if no entry has that level.
        /// </summary>
        public static TrainingCost GetCost(this AvatarClassDefinitions.AvatarClass _def, UISkillId _id, int _rank, Assassin _assassin)
        {
            var skill = _def.GetSkill(_id);
            for (int i = 0; i < skill.trainingData.Length; i++)
            {
                var td = skill.trainingData[i];
                if (td.level == _rank)
                {
                    // The cost object and its time come from the assassin; only Resources is taken
                    // from the matched training entry.
                    var cost = _assassin.GetTrainingTimeSeconds();
                    cost.Resources = td.costs.resources;
                    return cost;
                }
            }
            return null;
        }

        public static AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill GetSkill(this AvatarClassDefinitions.AvatarClass _def, UISkillId _id)
        {
            for (int i = 0; i < _def.tiers.Length; i++)
            {
                if (_def.tiers[i].activeSkill.guid == _id)
                {
                    return _def.tiers[i].activeSkill;
                }
                if (_def.tiers[i].passiveSkillOne.guid == _id)
                {
                    return _def.tiers[i].passiveSkillOne;
                }
                if (_def.tiers[i].passiveSkillTwo.guid == _id)
                {
                    return _def.tiers[i].passiveSkillTwo;
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown tier id yields a freshly built default tier rather than null.
        /// </summary>
        public static AvatarClassDefinitions.AvatarClass.AvatarTier GetSkillTier(this AvatarClassDefinitions.AvatarClass _def, int _id)
        {
            for (var i = 0; i < _def.tiers.Length; i++)
            {
                if (_def.tiers[i].id == _id)
                {
                    return _def.tiers[i];
                }
            }
            return new AvatarClassDefinitions.AvatarClass.AvatarTier();
        }

        /// <summary>
        /// Tests slots in the same order as GetSkill, so both agree on which slot a repeated id
        /// belongs to.
        /// </summary>
        public static AssassinSkillInTraining.SkillType GetSkillType(this AvatarClassDefinitions.AvatarClass _def, UISkillId _id)
        {
            for (var i = 0; i < _def.tiers.Length; i++)
            {
                if (_def.tiers[i].activeSkill.guid == _id)
                {
                    return AssassinSkillInTraining.SkillType.Active;
                }
                if (_def.tiers[i].passiveSkillOne.guid == _id)
                {
                    return AssassinSkillInTraining.SkillType.PassiveOne;
                }
                if (_def.tiers[i].passiveSkillTwo.guid == _id)
                {
                    return AssassinSkillInTraining.SkillType.PassiveTwo;
                }
            }
            return AssassinSkillInTraining.SkillType.None;
        }

        /// <summary>
        /// Returns the tier's id, not its position; pass it to GetTierIndex to get the array index.
        /// </summary>
        public static int GetTierId(this AvatarClassDefinitions.AvatarClass _def, UISkillId _id)
        {
            for (var i = 0; i < _def.tiers.Length; i++)
            {
                var tier = _def.tiers[i];
                if (tier.activeSkill.guid == _id || tier.passiveSkillOne.guid == _id || tier.passiveSkillTwo.guid == _id)
                {
                    return tier.id;
                }
            }
            return -1;
        }
    
        /// <summary>
        /// For tiers with ids 3, 5 and 7, a tier id of 5 gives index 1, and an absent id gives -1.
        /// </summary>
        public static int GetTierIndex (this AvatarClassDefinitions.AvatarClass _def, int _tierId)
        {
            for (var i = 0; i < _def.tiers.Length; i++)
            {
                if (_def.tiers[i].id == _tierId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
