/*
 * Lists the cases exempt from a movement block as a protobuf contract, where each of the four
 * nonzero entries also has a second alias name.
 */
using ProtoBuf;


namespace AcierProtocol
{
    [ProtoContract(Name = @"PreventMovementExceptionTypes")]
    public enum PreventMovementExceptionTypes
    {
            
        /// <summary>
        /// Zero is a named invalid entry, so an unset or default field reads as Invalid rather than
        /// an unnamed number.
        /// </summary>
        [ProtoEnum(Name = @"PreventMovementException_Invalid", Value = 0)]
        PreventMovementException_Invalid = 0,
            
        [ProtoEnum(Name = @"PreventMovementException_Courtesans", Value = 1)]
        PreventMovementException_Courtesans = 1,
        /// <summary>
        /// Each alias shares its entry's number and has no ProtoEnum attribute, so both encode
        /// identically; Enum.ToString on a shared value may return either name.
        /// </summary>
        SeductionUpdate = PreventMovementException_Courtesans,
            
        [ProtoEnum(Name = @"PreventMovementException_Hireling", Value = 2)]
        PreventMovementException_Hireling = 2,
        MovementAllowedDialog = PreventMovementException_Hireling,
            
        [ProtoEnum(Name = @"PreventMovementException_EagleVision", Value = 3)]
        PreventMovementException_EagleVision = 3,
        MovementAllowedEagleVision = PreventMovementException_EagleVision,
            
        [ProtoEnum(Name = @"PreventMovementException_AssassinateFromHideout", Value = 4)]
        PreventMovementException_AssassinateFromHideout = 4,
        TARGET_AT_HIDEOUT = PreventMovementException_AssassinateFromHideout,
    }

}
