/*
 * Carries the era, map weight and unlock level that map generation uses. Definitions expose these
 * read-only, and the internal access interface together with FillFromStats sets them from a
 * definition's stats.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Definitions
{
    public static class MapGeneratorData
    {
        public interface IMapGeneratorEntityDefinition
        {
            EEra Age { get; }
            int MapWeight { get; }
            int UnlockLevel { get; }
        }
        /// <summary>
        /// The setters are internal, so only this assembly can assign the values.
        /// </summary>
        internal interface IMapGeneratorEntityDefinitionAccess : IMapGeneratorEntityDefinition
        {
            new EEra Age { get; set; }
            new int MapWeight { get; set; }
            new int UnlockLevel { get; set; }
        }

        /// <summary>
        /// Reads three integer stats; the era stat is cast straight to EEra.
        /// </summary>
        internal static void FillFromStats(IMapGeneratorEntityDefinitionAccess _definition, StatValueCollection _stats)
        {
            _definition.Age = (EEra)_stats.Get_int(EStatType.MapGenerator_Age);
            _definition.MapWeight = _stats.Get_int(EStatType.MapGenerator_MapWeight);
            _definition.UnlockLevel = _stats.Get_int(EStatType.MapGenerator_UnlockLevel);
        }
    }
}
