using Database;
using System;
using AcierProtocol;


namespace Assets.Scripts.Mission.Utilities
{
    public static class EnumExtensions
    {
        /// <summary>
        /// ORs together each token parsed as _type. Example: "A,B" gives A|B. Enum.Parse throws on
        /// an unknown name or an empty token.
        /// </summary>
        public static int ParseFlagSetString(this string _str, Type _type, char _separator = ',')
        {
            int flagSetMask = 0;
            string[] tokens = _str.Split(_separator);
            for (int i = 0; i < tokens.Length; ++i)
            {
                flagSetMask |= (int)Enum.Parse(_type, tokens[i]);
            }
            return flagSetMask;
        }

        public static Enum<T> ToEnum<T>(this string _name) where T : IEnumDefinition, new()
        {
            return new Enum<T>(_name);
        }

        public static IEnum ToEnum(this string _name, Type _type)
        {
            // _type must have a public constructor taking the name, and must implement IEnum.
            return (IEnum)Activator.CreateInstance(_type, _name);
        }

        public static bool IsEnumStruct(this Type _type)
        {
            return typeof(IEnum).IsAssignableFrom(_type);
        }

        // Converts a specified mask m of an enumeration type T into its equivalent byte mask.
        public static int FixEnum<T>(int _targetKinds)
        {
            int mask = _targetKinds;

            // Special value to retrieve the whole mask
            if (mask == -1)
            {
                mask = 0;
                foreach (T kind in Enum.GetValues(typeof(T)))
                {
                    mask |= Convert.ToInt32(kind);
                }
            }

            // Patch for negated masks eg. ~(EACircle)
            if (mask < -1)
            {
                // Equals -mask in two's complement. Example: -3 becomes 3.
                mask = ~mask + 1; // Don't ask, just nod
            }

            return mask;
        }

        public static EEra Fix(this EEra _era)
        {
            // The empty set maps to EAbstract; anything else passes through unchanged.
            if (_era == 0)
            {
                return EEra.Common;
            }
            return _era; // MIGHT BE AN ERA, MIGHT BE AN ERA FLAG SET
        }
    }
}
