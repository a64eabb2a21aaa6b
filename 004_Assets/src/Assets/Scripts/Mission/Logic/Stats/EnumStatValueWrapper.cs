/*
 * Holds an enum-valued stat as a plain int in the int wrapper's storage, and converts to and from
 * TEnum only when serializing. New instances start from a static default, which Initialize sets to
 * the smallest declared value of TEnum. These statics belong to each closed generic type, so every
 * enum needs its own Initialize call; until then its instances start at zero.
 */
using System;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Serialization;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A IStatValueWrapper that can hold any enum with an int backing type.
    /// </summary>
    public class EnumStatValueWrapper<TEnum> : StatValueWrapper_Int, IEnumStatValueWrapper
        where TEnum : struct
    {
        #region Constructors
        public EnumStatValueWrapper()
        {
            Int = s_DefaultValue;
        }
        #endregion Constructors

        #region Functions
        /// <summary>
        /// Scans all declared values for the minimum, seeding the search with the first one. For
        /// declared values {3, -2, 7} the result is -2. Unboxing each value to int needs an int
        /// backing type, and an enum with no values throws on GetValue(0).
        /// </summary>
        private static int ComputeDefaultValue(Type _valueType)
        {
            var values = Enum.GetValues(_valueType);
            int result = (int)values.GetValue(0);
            for (int i = 0; i < values.Length; ++i)
            {
                int value = (int)values.GetValue(i);
                if (value < result)
                {
                    result = value;
                }
            }

            return result;
        }
        #endregion Functions

        #region Parameters
        private static int s_DefaultValue;
        private static bool s_Initialized = false;
        #endregion Parameters

        #region Interface Implements: IStatValueWrapper
        /// <summary>
        /// The copy carries only the Int value.
        /// </summary>
        public override IStatValueWrapper Clone()
        {
            return new EnumStatValueWrapper<TEnum>
            {
                Int = Int
            };
        }

        /// <summary>
        /// Sets the default used by constructors called afterwards. Instances that already exist
        /// keep their value.
        /// </summary>
        public static void Initialize(Type _enumType)
        {
            s_DefaultValue = ComputeDefaultValue(typeof(TEnum));
            s_Initialized = true;
        }
        #endregion Interface Implements: IStatValueWrapper
        
        #region Properties
        public Type EnumType
        {
            get
            {
                return typeof(TEnum);
            }
        }
        #endregion Properties

        #region Interface Implements: ISerializable
        /// <summary>
        /// Reading takes the enum stored under "value", with default(TEnum) as fallback, and keeps
        /// its numeric value. Writing rebuilds the enum from Int through Enum.ToObject, which also
        /// accepts numbers that match no declared member.
        /// </summary>
        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == EMode.Read)
            {
                Int = Convert.ToInt32(XmlHelpers.Serialize<TEnum>("value", _s, default(TEnum)));
            }
            else
            {
                XmlHelpers.Serialize("value", _s, (TEnum)Enum.ToObject(typeof(TEnum), Int));
            }
        }
        #endregion Interface Implements: ISerializable
    }
}
