/*
 * Wraps one HirelingAssassin and exposes the values a hireling screen shows: names, class, level,
 * item power, relation text and skills. Most properties read straight through to the wrapped
 * object. The reward comes from the global templates, and the two skills are looked up on demand
 * and cached.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;

namespace Assets.Scripts.UI.HirelingScreen
{
    public class HirelingAssassinsData
    {
        private ISkillDefinition m_passiveSkill;
        private ISkillDefinition m_activeSkill;

        public HirelingAssassinsData(HirelingAssassin _hirelingAssassinData)
        {
            HirelingAssassinData = _hirelingAssassinData;
        }

        /// <summary>
        /// Set only by the constructor; every pass-through property reads from it.
        /// </summary>
        public HirelingAssassin HirelingAssassinData { get; private set; }

        public string HirelingID
        {
            get { return HirelingAssassinData.hirelingId; }
        }

        public string Username
        {
            get { return HirelingAssassinData.userName; }
        }

        public string AssassinsName
        {
            get { return HirelingAssassinData.GetHirelingName(); }
        }

        /// <summary>
        /// The integer value of the class id is used as an index into AssassinClassDescriptions,
        /// and the NameId found there is then localized.
        /// </summary>
        public string ClassName
        {
            get
            {
                return LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int) HirelingAssassinData.classTypeId].NameId);
            }
        }

        public Assassin.EClassTypeId ClassType
        {
            get { return HirelingAssassinData.classTypeId; }
        }

        /// <summary>
        /// Read from the global usedFriendHirelingFcReward template, so it is the same for every
        /// hireling; the amount is cast to int.
        /// </summary>
        public int RewardCount
        {
            get
            {
                return (int)StateManager.Instance.TemplateManager.Globals.usedFriendHirelingFcReward.amount;
            }
        }

        public EResourceType RewardType
        {
            get
            {
                return StateManager.Instance.TemplateManager.Globals.usedFriendHirelingFcReward.type;
            }
        }

        public Int64 ItemPow
        {
            get { return HirelingAssassinData.itemPower; }
        }

        public int LevelValue
        {
            get { return HirelingAssassinData.level; }
        }

        public string Relation
        {
            get
            {
                // Only FRIEND_BOUGHT has relation text; any other type yields an empty string,
                // matching the rule in ShowRelationSymbol.
                switch (RelationType)
                {
                    case HirelingAssassin.EHirelingType.FRIEND_BOUGHT:
                        return LocalizationManager.Instance.Get(StringId.TXT_HIRELING_DETAIL_PURCHASED);

                    default:
                        return String.Empty;
                }
            }
        }

        public bool ShowRelationSymbol
        {
            get
            {
                switch (RelationType)
                {
                    case HirelingAssassin.EHirelingType.FRIEND_BOUGHT:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public HirelingAssassin.EHirelingType RelationType
        {
            get { return HirelingAssassinData.hirelingType; }
        }

        public ISkillDefinition ActiveSkill
        {
            get
            {
                // The first skill whose activation type is not PassiveHireling is found and
                // cached. List.Find returns null when nothing matches, so a null result is
                // searched for again on the next read.
                if (m_activeSkill == null)
                {
                    List<ISkillDefinition> skills = HirelingAssassinData.GetSkillDefinitions();

                    m_activeSkill =
                        skills.Find(
                            _x => _x.ActivationType != ESkillActivationType.PassiveHireling);
                }

                return m_activeSkill;
            }
        }

        public ISkillDefinition PassiveSkill
        {
            get
            {
                // Mirrors ActiveSkill: caches the first PassiveHireling skill, with the same
                // repeated search when there is none.
                if (m_passiveSkill == null)
                {
                    List<ISkillDefinition> skills = HirelingAssassinData.GetSkillDefinitions();

                    m_passiveSkill =
                        skills.Find(
                            _x => _x.ActivationType == ESkillActivationType.PassiveHireling);
                }

                return m_passiveSkill;
            }
        }
    }
}
