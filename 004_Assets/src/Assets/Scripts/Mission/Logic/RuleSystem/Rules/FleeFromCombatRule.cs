/*
 * Lets the player leave combat: when the flee-allowed trigger fires, FleeEffect runs with the
 * player as its target.
 */
namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
  using static Definitions.RuleData;
  using Effects;
  using Entities;
  using Triggers;
  using System.Collections.Generic;

  public class FleeFromCombatRule : SkillRuleBase<PlayerCharacter>
  {
    public FleeFromCombatRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
    {
      AddMandatoryTrigger(new PlayerFleeAllowedSkillTrigger(this,SkillFrequency,SkillCategories));

      AddEffect(new FleeEffect(this, ETargetSource.Player));
    }
  }
}
