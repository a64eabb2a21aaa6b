/*
 * Maps eras to earth pins, localized names and region definitions. Region definitions are read
 * from the game database, and UI data mapper descriptions are the fallback for names. Lookups scan
 * the database items in the order GetItems returns them, so the first match wins.
 */
using System.Collections.Generic;
using Assets.Scripts.Database;
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class EraExtensions
    {
        public static EEarthPin GetEarthPinByEra(this EEra _era)
        {
            // Italy is the default for any era not listed below; America maps to the Montreal pin,
            // not to EEarthPin.America.
            EEarthPin result = EEarthPin.Italy;
            switch (_era)
            {
                case EEra.Italy:
                    result = EEarthPin.Italy;
                    break;
                case EEra.America:
                    result = EEarthPin.Montreal;
                    break;
                case EEra.Caribbean:
                    result = EEarthPin.Caribbean;
                    break;
            }
            return result;
        }

        public enum EEarthPin
        {
            Italy,
            America,
            Caribbean,
            Montreal,
        }

        public static string DisplayName(this EEra _era)
        {
            // A region definition in the OLYMPUS region for this era takes precedence, and its
            // name key is localized.
            List<KeyValuePair<global::Database.GameID, global::Database.DBEntry>> items = Main.Instance.GameDB.GetItems<RegionDefinition>();
            for (int i = 0; i < items.Count; i++)
            {
                RegionDefinition regionDefinition = items[i].Value as RegionDefinition;
                if (regionDefinition.Region == ERegion.OLYMPUS && regionDefinition.Age == _era)
                {
                    return LocalizationManager.Instance.Get((StringId)regionDefinition.NameLocaKey.Key);
                }
            }
            // This fallback applies when no such region exists: it returns the era description's
            // name, or an empty string if none is registered.
            EraDescription result;
            if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.EraDescriptions.TryGetValue((int)_era, out result))
            {
                return LocalizationManager.Instance.Get(result.NameId);
            }
            return string.Empty;
        }

        public static RegionDefinition GetFirstRegionDefinition(this EEra _era, bool _isGlobe = false)
        {
            List<KeyValuePair<global::Database.GameID, global::Database.DBEntry>> items = Main.Instance.GameDB.GetItems<RegionDefinition>();
            for (int i = 0; i < items.Count; i++)
            {
                RegionDefinition regionDefinition = (RegionDefinition)items[i].Value;
                // With _isGlobe set, regions whose Globe flag is false are skipped, so the result
                // is the first globe region of the era, or null if there is none.
                if (_isGlobe && !regionDefinition.Globe)
                {
                    continue;
                }
                if (regionDefinition.Age == _era)
                {
                    return regionDefinition;
                }
            }
            return null;
        }
    }
}
