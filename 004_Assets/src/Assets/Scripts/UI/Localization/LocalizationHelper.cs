using System;
using Assets.Scripts.Database;

namespace Assets.Scripts.UI.Localization
{
    public static class LocalizationHelper
    {
        private static readonly string[] s_numberSuffixes = { "", "K", "M", "B" };

        /// <summary>
        /// Mission data stores its texts as numeric string ids ("104"); those are translated. Any
        /// other text, such as a mission's internal name, is shown as it is.
        /// </summary>
        public static string ParseStringToLocaKey(string _text, StringMapper _mapper = null)
        {
            StringId id;
            if (!StringId.TryParse(_text, out id))
            {
                return _text;
            }
            return LocalizationManager.Instance.Get(id, _mapper);
        }

        /// <summary>
        /// The region's texts for the placeholders of generated missions: region_name,
        /// region_short_name and region_date.
        /// </summary>
        public static StringMapper GetStringMapperForGeneratedMissions(RegionDefinition _def)
        {
            LocalizationManager loca = LocalizationManager.Instance;
            return new StringMapper
            {
                { "region_name", loca.Get(_def.NameLocaKey.Key) },
                { "region_short_name", loca.Get(_def.NameShortLocaKey.Key) },
                { "region_date", loca.Get(_def.DateLocaKey.Key) }
            };
        }

        /// <summary>
        /// Shortens by thousands with one decimal at most: 999 stays, 1500 gives "1.5K" and
        /// 2000000 gives "2M".
        /// </summary>
        public static string AbbreviateNumbers(long _number)
        {
            double value = _number;
            int suffix = 0;
            while (Math.Abs(value) >= 1000 && suffix < s_numberSuffixes.Length - 1)
            {
                value /= 1000;
                ++suffix;
            }
            return LocalizationManager.Instance.GetDecimal(value, "0.#") + s_numberSuffixes[suffix];
        }
    }
}
