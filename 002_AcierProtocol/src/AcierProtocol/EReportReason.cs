/*
 * Gives the reason for a report as 0, 1 or 2 for protobuf-net. Spam is 0, so it is what an unset
 * value reads as.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EReportReason")]
    public enum EReportReason
    {
        
        [ProtoEnum(Name = @"ReportReasonSpam", Value = 0)]
        ReportReasonSpam = 0,
        
        [ProtoEnum(Name = @"ReportReasonOffensive", Value = 1)]
        ReportReasonOffensive = 1,

        [ProtoEnum(Name = @"ReportReasonOther", Value = 2)]
        ReportReasonOther = 2,

    }
    
}
