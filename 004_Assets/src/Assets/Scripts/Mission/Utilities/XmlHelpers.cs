/*
 * Reads or writes values through a DataSerializerBase, and a single method handles both directions
 * depending on `_s.Mode`. Serialize<T> picks an encoding by the runtime type. SerializeDictionary
 * writes a "Pairs" node of key/value pairs by calling Serialize<T> for each key and value.
 * SerializeEnumMap stores an enum-indexed list as such a dictionary keyed by enum names. In
 * writing mode each method returns its input. In reading mode it returns the value rebuilt from
 * the stream, so callers use the same call for both directions and assign its result.
 */
namespace Assets.Scripts.Mission.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using Assets.Scripts.Mission.Logic;
    using SharedBaseLib.Core;
    using SharedBaseLib.Serialization;
    using SharedBaseLib.System.Extensions;
    using UnityEngine;

    public static class XmlHelpers
    {
        /// <summary>
        /// Special types go to dedicated serializer calls. Strings are written raw, and any other
        /// type goes through its TypeDescriptor converter as an invariant-culture string so the
        /// text does not depend on the machine locale.
        /// </summary>
        public static T Serialize<T>(string _name, DataSerializerBase _s, T _value = default(T))
        {
            // In writing mode most branches leave this as `_value`, so the caller gets its own
            // value back.
            T localValue = _value;
            var type = typeof(T);
            // Vector3
            if (type == typeof(Vector3))
            {
                localValue = (T)(object)_s.SerializeVector3(_name, (Vector3)(object)_value); 
            }
            else if (type == typeof(EntityId))
            {
                localValue = (T)(object)SerializeEntityId(_name, _s, (EntityId)(object)_value);
            }
            else if (type == typeof(Type))
            {
                localValue = (T)(object)_s.SerializeType(_name, (Type)(object)_value);
            }
            else if (type.IsEnum)
            {
                localValue = (T)(object)_s.SerializeEnum(_name, type, (int)(object)_value);
            }
            else if(type == typeof(string))
            {
                // On write the string result is ignored. On read `_value` plays no part and the
                // stored string replaces it.
                if (_s.Mode == EMode.Writing)
                {
                    _s.SerializeString(_name, (string)(object)_value);
                }
                else
                {
                    localValue = (T)(object)_s.SerializeString(_name, null);
                }
            }
            else
            {
                // Get the type converter for type T
                var converter = TypeDescriptor.GetConverter(typeof(T));
                // The writer and reader must use the same converter for T, or the round-tripped
                // string will not parse back.
                if (_s.Mode == EMode.Writing)
                {
                    var valueString = converter.ConvertToString(null, CultureInfo.InvariantCulture, _value);
                    _s.SerializeString(_name, valueString);
                }
                else
                {
                    var valueString = _s.SerializeString(_name, null);
                    localValue = (T)converter.ConvertFromString(null, CultureInfo.InvariantCulture, valueString);
                }
            }

            return localValue;
        }

        /// <summary>
        /// Nests "slot" and "usageCounter" under a node named `_name`. On read, the pair is turned
        /// back into an id through LogicMain.EntityManager. In writing mode `_value` must be
        /// non-null, since its Slot and UsageCounter are read directly.
        /// </summary>
        public static EntityId SerializeEntityId(string _name, DataSerializerBase _s, EntityId _value = null)
        {
            EntityId result = _value;

            _s.SerializeBeginNode(_name);
                if (_s.Mode == EMode.Reading)
                {
                    var slot = _s.SerializeUInt32("slot", 0);
                    var usageCounter = _s.SerializeByte("usageCounter", 0);
                    result = LogicMain.EntityManager.GetEntityId(slot, usageCounter);
                }
                else
                {
                    _s.SerializeUInt32("slot", _value.Slot);
                    _s.SerializeByte("usageCounter", _value.UsageCounter);
                } 
            _s.SerializeEndNode();

            return result;
        }

        /// <summary>
        /// Treats `_values` as indexed by the integer value of TKey. On write, only entries that
        /// differ from `_templateValues` at the same index are stored, keyed by enum name. On read,
        /// the template fills the array first and stored entries override it.
        /// </summary>
        public static BBSimpleList<TValue> SerializeEnumMap<TKey, TValue>(string _name, DataSerializerBase _s, BBSimpleList<TValue> _values = null, BBSimpleList<TValue> _templateValues = null) where TKey : struct
        {
            _s.SerializeBeginNode(_name);
                // In writing mode this copy is what gets returned, so the result is a new list
                // with the same items as `_values`.
                TValue[] resultValues = _values != null ? _values.ToArray() : null;

                // Get the enum type and all its values
                var enumType = typeof(TKey);
                var enumValues = Enum.GetValues(enumType);
                if(_s.Mode == EMode.Reading)
                {
                    var dictionaryResult = SerializeDictionary<string, TValue>(_s);

                    var maxEnumIntValue = -1;
                    if (dictionaryResult != null)
                    {
                        foreach (var pair in (dictionaryResult as Dictionary<string, TValue>))
                        {
                            var enumIntValue = (int)Enum.Parse(enumType, pair.Key);
                            maxEnumIntValue = Math.Max(maxEnumIntValue, enumIntValue);
                        }                    
                    }

                    // Create the array
                    resultValues = new TValue[Math.Max(maxEnumIntValue + 1, (_templateValues == null) ? 0 : _templateValues.Count)];

                    // in this case, we are setting the template values int he array      
                    if (_templateValues != null)
                    {
                        for (int i = 0; i < _templateValues.Count; i++)
                        {
                            resultValues[i] = _templateValues[i];
                        }                        
                    }

                    foreach (var pair in (dictionaryResult as Dictionary<string, TValue>))
                    {
                        // The exception is rethrown unchanged. A key that does not parse as TKey,
                        // or whose value is past the array, still aborts the read.
                        try
                        {
                            resultValues[(int)Enum.Parse(enumType, pair.Key)] = pair.Value;
                        }
                        catch (Exception)
                        {
                            var breakString = pair.Key;
                            throw;
                        }
                    }
                }
                else
                {
                    BBDictionary<string, TValue> dictionnaryToSerialize = new BBDictionary<string, TValue>(_values.Count);
                    for(int i = 0; i < _values.Count; i++)
                    {
                        // An entry is stored when there is no template, when it is past the
                        // template's end, or when it differs from the template under
                        // object.Equals.
                        if(_templateValues == null || _templateValues.Count <= i || !object.Equals(_values[i], _templateValues[i]))
                        {
                            // The key is the i-th entry of Enum.GetValues, which is ordered by
                            // underlying value.
                            dictionnaryToSerialize[enumValues.GetValue(i).ToString()] = _values[i];
                        }
                    }

                    SerializeDictionary<string, TValue>(_s, dictionnaryToSerialize);
                }
            _s.SerializeEndNode();

            return new BBSimpleList<TValue>(resultValues);
        }

        /// <summary>
        /// On read, a key that appears twice keeps the later value, because of the indexer
        /// assignment. On write, `_dictionary` must be non-null, and the same instance is returned.
        /// </summary>
        public static BBDictionary<TKey, TValue> SerializeDictionary<TKey, TValue>(DataSerializerBase _s, BBDictionary<TKey, TValue> _dictionary = null)
        {
            BBDictionary<TKey, TValue> result = _dictionary;
            _s.SerializeBeginNode("Pairs");
                if (_s.Mode == EMode.Reading)
                {
                    // The count is read first and sizes both the dictionary and the loop. Without
                    // it the reader could not tell how many "Pair" nodes follow.
                    var count = _s.SerializeItemCount();
                    result = new BBDictionary<TKey, TValue>(count);
                    for (int i = 0; i < count; i++)
                    {
                        _s.SerializeBeginNode("Pair");
                            TKey key = XmlHelpers.Serialize<TKey>("key", _s);
                            TValue value = XmlHelpers.Serialize<TValue>("value", _s);
                            result[key] = value;
                        _s.SerializeEndNode();
                    }   
                }
                else
                {
                    _s.SerializeItemCount(_dictionary.Count);
                    foreach (var pair in _dictionary)
                    {
                        _s.SerializeBeginNode("Pair");
                            XmlHelpers.Serialize("key", _s, pair.Key);
                            XmlHelpers.Serialize("value", _s, pair.Value);
                        _s.SerializeEndNode();
                    }  
                }
            _s.SerializeEndNode();

            return result;
        }
    }
}
