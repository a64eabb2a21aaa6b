/*
 * Covers only the mutable mission character range. After the base initialisation, it raises the
 * maximum notoriety to float.MaxValue.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using System.Diagnostics.CodeAnalysis;

    public class MissionCharacterStatsHelper : GenericStatsHelper.StatsHelper<MissionCharacterStatsHelper>
    {
        public MissionCharacterStatsHelper()
            : base(new StatTypes.StatsRange()
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_MissionCharacter, StatTypes.EStatType.__End_Mutable_MissionCharacter)
                  , new StatTypes.StatsRange())
        {
        }

        public override void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            base.InitializeMutable(_stats, _instanceCarrier);
            // The maximum starts at the largest float rather than at the default value the base
            // step may have written.
            _stats.Set_float(StatTypes.EStatType.MissionCharacter_MaxNotoriety, float.MaxValue);
        }
    }
}
