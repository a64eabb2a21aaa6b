/*
 * Defines a player skill that is started by selecting an enemy. It first aborts a Disguise_01
 * skill and then spawns a hireling. After that it removes Call_Hireling from the rule owner,
 * together with every skill that SkillsGetter collects. SkillsGetter builds that list from the
 * player avatar definition's Character_Skills entries whose activation type is PassiveHireling.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class CallHirelingRule : SkillRuleBase<PlayerCharacter>
    {
        public CallHirelingRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Trigger
            AddTrigger(new EnemySelectedTrigger(this, SkillFrequency, SkillCategories));

            // Effect
            AddEffect(new AbortSkillEffect(this, "Disguise_01".ToEnum<SkillTypes>()));
            AddEffect(new SpawnHirelingSkillEffect(this));
            // The rule removes its own skill type from the rule owner after the hireling is
            // spawned.
            AddEffect<RemoveSkillSkillEffect<PlayerCharacter, ISkillPayload>>(new RemoveSkillSkillEffect<PlayerCharacter,ISkillPayload>(this, ETargetSource.RuleOwner, "Call_Hireling".ToEnum<SkillTypes>()));
            AddEffect<RemoveSkillsSkillEffect<PlayerCharacter, ISkillPayload>>(new RemoveSkillsSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner, SkillsGetter));
        }

        /// <summary>
        /// Fills the list passed in with the skills to remove; RemoveSkillsSkillEffect supplies the
        /// list through this callback.
        /// </summary>
        private void SkillsGetter(ISkillsCarrier _skillsCarrier, BBSimpleList<Enum<SkillTypes>> _skillTypes)
        {
            // The list is cleared first, so repeated calls do not pile up entries.
            _skillTypes.Clear();
            // The skills are read from the static player definition, not from the carrier passed
            // in.
            var avatarDefinition = Singleton<AvatarData>.Instance.GetPlayerDefinition();
            var skills = avatarDefinition.GetReadonlyStatCollectionValue(StatTypes.EStatType.Character_Skills);
            for (var i = 0; i < skills.Count; ++i)
            {
                var skillName = skills.Get_string(i);
                // Empty skill slots in the stat collection are skipped.
                if (string.IsNullOrEmpty(skillName))
                {
                    continue;
                }

                var skillType = skillName.ToEnum<SkillTypes>();
                var skillDefinition = Helpers.GetDefinition(skillType);
                if (skillDefinition.ActivationType == ESkillActivationType.PassiveHireling)
                {
                    _skillTypes.Add(skillDefinition.Type);
                }
            }
        }
    }
}
