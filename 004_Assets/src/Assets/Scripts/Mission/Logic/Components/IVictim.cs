/*
 * Contract for a victim such as an escortee or a captive. It tracks which enemies have arrived by
 * their ids, reports threat and hit status, and frames a kill between StartKillVictim and
 * EndKillVictim.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IVictim
	{
		EVictimType VictimType { get; }

		bool AreEnemiesThreatening { get; }

		bool IsVictimAttacked { get; }

		bool IsVictimHit { get; }

		bool RegisterArrivedEnemy(EntityId _enemyId);

		void DeregisterArrivedEnemy(EntityId _enemyId);

		bool HasArrived(EntityId _enemyId);

		Entities.EnemyCharacter GetClosestEnemyInRange();

		void StartKillVictim(Entities.NpcCharacter _source);

		void EndKillVictim();

		bool ThreateningOrKillRunning { get; }

		bool ThreateningAndKillFinished { get; }

		bool ThreateningFinished { get; }
	}
}
