/*
 * Chooses where a route's iteration begins, encoded by protobuf-net as 1 to 4. Each member carries
 * a lower-camel-case alias of equal value. Zero matches no member, so a default value of this type
 * names no start mode.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"ERouteIterationStart")]
    public enum ERouteIterationStart
    {
        
        [ProtoEnum(Name = @"Reset_ERouteIterationStart", Value = 1)]
        Reset_ERouteIterationStart = 1,
        fromXMLdefinition = Reset_ERouteIterationStart,
        
        [ProtoEnum(Name = @"Up_ERouteIterationStart", Value = 2)]
        Up_ERouteIterationStart = 2,
        continueAtCurrentPosition = Up_ERouteIterationStart,
        
        [ProtoEnum(Name = @"Nearest_ERouteIterationStart", Value = 3)]
        Nearest_ERouteIterationStart = 3,
        fromNearestWaypointByPosition = Nearest_ERouteIterationStart,

        [ProtoEnum(Name = @"NearestUp_ERouteIterationStart", Value = 4)]
        NearestUp_ERouteIterationStart = 4,
        fromNearestWaypointByPositionAndContinue = NearestUp_ERouteIterationStart,

    }
    
}
