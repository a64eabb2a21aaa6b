using System.Collections.Generic;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <summary>
    /// A dummy rule to be used in an unused rule slot.  
    /// </summary>
    public class EmptyRule : RuleBase<PlayerCharacter>
    {
        /// <summary>
        /// Adds no triggers or effects, so the slot never fires anything.
        /// </summary>
        public EmptyRule(IRuleDefinition _definition, IList<float> _parameters)
            : base(_definition, _parameters)
        {
        }
    }
}
