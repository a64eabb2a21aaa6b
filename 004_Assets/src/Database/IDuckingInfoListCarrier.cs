/*
 * Gives read-only access to a list of ducking entries, because the property has no setter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Database
{
    public interface IDuckingInfoListCarrier
    {
        List<AudioMixingGroupDef.DuckingInfo> DuckingInfos
        {
            get;
        }
    }
}
