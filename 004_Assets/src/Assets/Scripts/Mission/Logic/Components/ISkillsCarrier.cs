/*
 * Contract for an entity carrying Skills; it extends the rules carrier and the super-buffs stats
 * carrier, so skills come with access to the rules.
 */
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ISkillsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IRulesCarrier, IStateMachinesCarrier, IEntity, IPlayerMainCarrierEntity, ISuperBuffsStatsCarrier
	{
		Skills Skills { get; }
	}
}
