/*
 * Stats component for enemy NPCs that appends enemy, detection, conflict and condition helpers to
 * the NPC set. It shortens its own update intervals while the enemy is engaged. ForcedUpdate is
 * evaluated again on each read of an interval, so the schedule follows combat, chase and bleeding
 * buffs without an explicit switch.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class EnemyNpcStats : NpcStats, IEnemyStats, ICharacterConditionStats, ICharacterConflictStatsCarrier, ICharacterDetectionStats
	{
		public EnemyNpcStats(IEntity _entity) : base(_entity, StatsHelpers)
		{
		}

		/// <summary>
		/// Built once per type, with the NpcStats helpers first and the four enemy helpers after
		/// them. The constructor can pass this to the base because static initializers run before
		/// any instance is created.
		/// </summary>
		public new static readonly IStatsHelper[] StatsHelpers =
			new BBList<IStatsHelper>(NpcStats.StatsHelpers)
				.Concat(new IStatsHelper[]
					        {
						        StatsHelper<EnemyStatsHelper>.Instance,
						        StatsHelper<CharacterDetectionStatsHelper>.Instance,
						        StatsHelper<CharacterConflictStatsHelper>.Instance,
						        StatsHelper<CharacterConditionStatsHelper>.Instance
					        })
				.ToArray();

		/// <summary>
		/// Stays 0 until SetIncrementFactor is called.
		/// </summary>
		private float m_IncrementFactor;

		public override float IncrementFactor
		{
			get { return m_IncrementFactor; }
		}

		public void SetIncrementFactor(float _incrementFactor)
		{
			m_IncrementFactor = _incrementFactor;
		}

		/// <summary>
		/// The interval is 0.4 seconds normally and 0 when forced. The frame-update helper turns an
		/// interval of 0 into a next-update time of -1.
		/// </summary>
		public override float FrameUpdateIntervalSeconds
		{
			get { return ForcedUpdate ? 0.0f : 0.4f; }
		}

		public override int TurnUpdateIntervalTurns
		{
			get { return ForcedUpdate ? 1 : 5; }
		}

		public bool ForcedUpdate
		{
			get
			{
				EnemyCharacter enemyCharacter = (EnemyCharacter) Entity;
				if (enemyCharacter.GetIsInCombat() || enemyCharacter.GetIsChasing())
					return true;
				if (enemyCharacter.Buffs.HasBuffs(StatTypes.EStatType.Character_Conflict_BleedingDamage) ||
				    enemyCharacter.Buffs.HasBuffs(StatTypes.EStatType.Character_Conflict_BleedingDamageRelative))
					return true;
				return false;
			}
		}

		public override void Attach(EntityWrapperComponent _wrapperComponent)
		{
			base.Attach(_wrapperComponent);

			((EnemyCharacter) Entity).RefreshDisguise(false);
		}
	}
}
