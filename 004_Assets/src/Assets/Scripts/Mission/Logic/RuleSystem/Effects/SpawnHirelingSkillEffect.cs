/*
 * Spawns a hireling from the avatar data's hireling definition, passing LogicMain.Hireling and the
 * logic interface's currently selected entity id to SpawnHelper.SpawnHireling; it returns null, so
 * nothing stays tracked.
 */
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SpawnHirelingSkillEffect : SkillEffectBase<PlayerCharacter, ISkillPayload>
    {
        public SpawnHirelingSkillEffect(IRule _owner) : base(EEffectType.SpawnHireling, _owner, ETargetSource.RuleOwner)
        {

        }

        protected override IEffectInstance Apply(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            IAvatarDefinition hirelingDefinition = Singleton<Definitions.AvatarData>.Instance.GetHirelingDefinition();
            // Neither _entity nor _stats is used, and the selected entity comes from global logic
            // state.
            SpawnHelper.SpawnHireling(hirelingDefinition, LogicMain.Hireling, LogicMain.LogicInterface.SelectedEntityId);

            return null;
        }
    }
}
