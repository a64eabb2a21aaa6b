/*
 * Unity asset holding effect parameters as a names array and a Parameter array. EffectHelper loads
 * it from an element's Parameter resource and hands it to every EffectBase on a spawned effect.
 * The properties return and replace the stored arrays themselves.
 */
using System;
using UnityEngine;
using GenericUnityParameter;
using Database;
using SharedBaseLib.Serialization;


[Serializable()]
public class EffectParameter : ScriptableObject
{
    public EffectParameter(string[] _names, Parameter[] _values)
    {
        names = _names;
        values = _values;
    }

    #region StoredData
    [SerializeField] private string[] names;
    [SerializeField] private Parameter[] values;

    public string[] Names
    {
        get
        {
            return names;
        }
        set
        {
            names = value;
        }
    }

    public Parameter[] Values
    {
        get
        {
            return values;
        }
        set
        {
            values = value;
        }
    }
    #endregion
}
