/*
 * Tells what rotation to apply at a waypoint, encoded as 0, 1 or 2 by protobuf-net. Each member
 * has one alias with the same value, and None, at 0, is the default.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"ERotationAtWaypoint")]
    public enum ERotationAtWaypoint
    {
        
        [ProtoEnum(Name = @"None", Value = 0)]
        None = 0,
        NoRotation = None,
        
        [ProtoEnum(Name = @"RotationOfWaypoint", Value = 1)]
        RotationOfWaypoint = 1,
        Rotation = RotationOfWaypoint,

        [ProtoEnum(Name = @"LookingToCenter", Value = 2)]
        LookingToCenter = 2,
        TowardsCenter = LookingToCenter,

    }
    
}
