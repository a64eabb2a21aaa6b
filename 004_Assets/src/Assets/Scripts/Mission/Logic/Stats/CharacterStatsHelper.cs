/*
 * Sets up stats common to all characters over three ranges. When mutable stats are initialised, it
 * records the birth turn and fills in the display and portrait name keys if they are still unset.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.Components;
    using System.Diagnostics.CodeAnalysis;

    public class CharacterStatsHelper : GenericStatsHelper.StatsHelper<CharacterStatsHelper>
    {
        public CharacterStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Character, StatTypes.EStatType.__End_Immutable_Character)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Character, StatTypes.EStatType.__End_Mutable_Character)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Computed_Character, StatTypes.EStatType.__End_Computed_Character))
        {
        }

        public override void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            base.InitializeMutable(_stats, _instanceCarrier);

            // The birth turn is recorded as the turn after the current one.
            _stats.Set_int(StatTypes.EStatType.Character_BirthTurn, LogicMain.CurrentTurn + 1);
            int localizedNameLocaId = _stats.Get_int(StatTypes.EStatType.Entity_DisplayNameLocaKey);
            // A key of 0 counts as unset, so only then is a generated name key stored; a key that
            // is already set is kept.
            if (localizedNameLocaId == 0)
            {
                _stats.Set_int(StatTypes.EStatType.Entity_DisplayNameLocaKey, CharacterHelper.GetLocalizedNameLocaId(_stats, CharacterHelper.ECharacterNameType.Plain));
            }
            localizedNameLocaId = _stats.Get_int(StatTypes.EStatType.Character_PortraitDisplayNameLocaKey);
            if (localizedNameLocaId == 0)
            {
                _stats.Set_int(StatTypes.EStatType.Character_PortraitDisplayNameLocaKey, CharacterHelper.GetLocalizedNameLocaId(_stats, CharacterHelper.ECharacterNameType.PortraitWithLevel));
            }
        }

        /// <summary>
        /// This override is empty and does not call the base method, so no base turn update runs
        /// for the character range.
        /// </summary>
        public override void UpdateComputedTurn(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , int _deltaTurns)
        {
        }
    }
}
