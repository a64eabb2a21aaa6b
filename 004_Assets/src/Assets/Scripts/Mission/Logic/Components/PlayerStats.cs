/*
 * Player stat component that adds a separate set of super buffs on top of the character stats. The
 * StatsHelpers array extends the character helpers with player, conspicuousness, conflict and
 * condition helpers and is passed to the base constructor. The buffed getters read through the
 * super-buff collection, and each turn update advances those buffs before the inherited stats
 * update.
 */
using System.Linq;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class PlayerStats : CharacterStats, ICharacterConditionStats, ICharacterConflictStatsCarrier, ICharacterConspiciuousStats, ISuperBuffStats
	{
        private readonly SuperBuffs m_SuperBuffs = new SuperBuffs();

		/// <summary>
		/// Initializes a new instance of the <see cref="PlayerStats" /> class.
		/// </summary>
		/// <param name="_entity">The owning entity.</param>
		public PlayerStats(IEntity _entity) : base(_entity, StatsHelpers) { }
        /// <summary>
        /// A static initializer, so the array exists before any instance passes it to the base. The
        /// character helpers come first, followed by the four added here.
        /// </summary>
        public static readonly IStatsHelper[] StatsHelpers =
            new BBList<IStatsHelper>(CharacterStats.StatsHelpers)
                .Concat(new IStatsHelper[] {
                    StatsHelper<PlayerStatsHelper>.Instance,
                    StatsHelper<CharacterConspiciuousStatsHelper>.Instance,
                    StatsHelper<CharacterConflictStatsHelper>.Instance,
                    StatsHelper<CharacterConditionStatsHelper>.Instance
                }).ToArray();

        /// <summary>
        /// Hiding-spot flags are stored as an int buff and cast back to the flags enum.
        /// </summary>
        public EHidingSpotFlags GetBuffed_EHidingSpotFlags(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            return (EHidingSpotFlags)m_SuperBuffs.GetBuffed_int(_statType, _statValueCollection, _definitionId);
        }

        public int GetBuffed_int(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            return m_SuperBuffs.GetBuffed_int(_statType, _statValueCollection, _definitionId);
        }

        public float GetBuffed_float(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            return m_SuperBuffs.GetBuffed_float(_statType, _statValueCollection, _definitionId);
        }

        public bool GetBuffed_bool(StatTypes.EStatType _statType, IReadonlyStatValueCollection _statValueCollection, int _definitionId = -1)
        {
            return m_SuperBuffs.GetBuffed_bool(_statType, _statValueCollection, _definitionId);
        }

        /// <summary>
        /// _definitionId defaults to -1 in every add, remove and get and is passed unchanged to the
        /// super-buff collection.
        /// </summary>
        public void AddSuperBuff(IBuff _buff, int _definitionId = -1)
        {
            m_SuperBuffs.AddBuff(_buff, _definitionId);
        }

        public bool RemoveSuperBuff(IBuff _buff, int _definitionId = -1)
        {
            return m_SuperBuffs.RemoveBuff(_buff, _definitionId);
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            // Super buffs advance first, then the inherited turn update runs.
            m_SuperBuffs.DoTurnUpdate(_deltaTurns);
            base.DoTurnUpdate(_deltaTurns);
        }
    }
}
