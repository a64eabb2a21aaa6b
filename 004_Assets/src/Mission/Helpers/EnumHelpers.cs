/*
 * Generic helpers for enums: converting between a value and its position in Enum.GetValues,
 * parsing names, and combining or splitting flag values. The flag helpers cast values through
 * object to int, so they fit enums whose underlying type is int.
 */
using System;
using System.Collections.Generic;

namespace Mission.Helpers
{
	public static class EnumHelpers
	{
		public static T IndexToValue<T>(int _index) where T : struct, IConvertible, IComparable
		{

			Array values = Enum.GetValues(typeof(T));
			// The index refers to Enum.GetValues order, which sorts by value rather than by
			// declaration order; an index out of range throws.
			return (T)values.GetValue(_index);
		}


		public static int ValueToIndex<T>(T _value) where T : struct, IConvertible, IComparable
		{
			Array values = Enum.GetValues(typeof(T));

			for (int i = 0; i < values.Length; ++i)
			{
				if (((T)values.GetValue(i)).CompareTo(_value) == 0)
					return i;
			}
			// -1 means the value matches no declared member.
			return -1;
		}

		public static TEnum Parse<TEnum>(string _value) where TEnum : struct
		{
			return (TEnum)Enum.Parse(typeof(TEnum), _value);
		}

		public static bool TryParse<T>(string _enumString, out T _result)						
		{
			// Parse runs only for a name that IsDefined accepts, and any other string leaves the
			// default value.
			if (Enum.IsDefined(typeof(T), _enumString))
			{
				_result = (T)Enum.Parse(typeof(T), _enumString, true);
				return true;
			}
			_result = default(T);
			return false;
		}

		public static T FromMask<T>(this IEnumerable<T> _enumList) where T : struct, IConvertible, IComparable, IFormattable        
		{                
			int mask = 0;                
			foreach( T value in _enumList )                
			{                        
				// Each value is ORed in, so duplicates have no effect and an empty list gives the
				// member with value 0.
				mask |= (int)(object)value;                
			}                
			return (T)(object)mask;        
		}        
		
		public static T[] ToFlagList<T>(this T _enum) where T : struct, IConvertible, IComparable, IFormattable        
		{                
			T[] allValues = (T[]) Enum.GetValues(typeof(T));                
			int _enumAsInt = (int)(object)_enum;                
			int cnt = 0;                
			for (int i =0; i< allValues.Length; i++)                 
			{                        
				// The first pass only counts matching members so that the result array can be
				// sized exactly.
				if ( (_enumAsInt & (int)(object)allValues[i]) == 0)                        
					continue;                
				cnt++;                
			}                
			T[] flags = new T[cnt];                
			int j = 0;                        
			for (int i = 0; i < allValues.Length; i++)                 
			{                        
				object value = allValues[i];                        
				int valueAsInt = (int)value;                        
				// A member whose value is zero never matches, so it is never included, even when
				// _enum itself is zero.
				if ((_enumAsInt & valueAsInt) == 0)                                                                  
					continue;                        
				flags[j++] = (T)value;                
			}                        
			return flags;        
		}
	}
}
