/*
 * Category trigger of the Birth type whose category flags are always merged with NonInteractive
 * and NoBirth through RulesHelper.Include.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class BirthTrigger<T> : CategoryTriggerBase<T> where T : Character, IRulesCarrier
    {
        public BirthTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.Birth, _owner, _frequency, _categoryFlags)
        {
        }

        public override ETriggerCategoryFlags Categories
        {
            get { return m_Categories; }
            // The base constructor assigns Categories, which is virtual, so this override setter
            // runs from construction on.
            protected set { m_Categories = RulesHelper.Include(value, ETriggerCategoryFlags.NonInteractive | ETriggerCategoryFlags.NoBirth); }
        }
    }
}
