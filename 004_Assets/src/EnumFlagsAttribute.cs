/*
 * An empty Unity property attribute; only its type marks the field it decorates.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
    public EnumFlagsAttribute()
    {
    }
}
