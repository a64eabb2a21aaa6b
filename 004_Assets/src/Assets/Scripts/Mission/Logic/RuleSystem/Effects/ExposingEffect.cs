using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    // simple default effects with 1-tick-task (immediate execution result) should be added here
    internal class ExposingEffect : EffectBase<AssassinCharacter>
    {
        public ExposingEffect(IRule _owner)
            : base(EEffectType.Exposing, _owner)
        {
        }

        /// <summary>
        /// Registering the interaction is the whole effect; with no instance there is nothing left
        /// to update or abort.
        /// </summary>
        protected override IEffectInstance Apply(AssassinCharacter _assassin, IBuffedStatsCollectionHandle _stats)
        {
            _assassin.RegisterExposingInteraction();
            return null; // no effect instance required here
        }
    }
}
