/*
 * Escort objective settings: the nested ObjectiveTargetContent at tag 10 plus four tuning values.
 * These are an EnemyCountCap, an EscortAreaRadius float, and two durations in whole seconds stored
 * as ints. Each numeric field is optional and is dropped from the message when it is zero, so a
 * receiver cannot tell an explicit 0 from an unset value.
 */
namespace AcierProtocol
{
	/// <summary>
	/// Content for ObjectiveEscort
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveEscortContent")]
	public class ObjectiveEscortContent : global::ProtoBuf.IExtensible
	{
        private AcierProtocol.ObjectiveTargetContent _ObjectiveTargetContent;
        /// <summary>
        /// Content for ObjectiveTarget
        /// </summary>        
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AcierProtocol.ObjectiveTargetContent ObjectiveTargetContent
        {
            get { return _ObjectiveTargetContent; }
            set { _ObjectiveTargetContent = value; }
        }
        
        /// <summary>
        /// Encoded as a TwosComplement varint. A value of 0 is skipped, values 1 to 127 take one
        /// byte, and a negative cap takes ten bytes.
        /// </summary>
        private int _EnemyCountCap;
        
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"EnemyCountCap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int EnemyCountCap
        {
            get { return _EnemyCountCap; }
            set { _EnemyCountCap = value; }
        }
        
        /// <summary>
        /// Takes four raw bytes on the wire for any value except 0, which is omitted.
        /// </summary>
        private float _EscortAreaRadius;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"EscortAreaRadius", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float EscortAreaRadius
        {
            get { return _EscortAreaRadius; }
            set { _EscortAreaRadius = value; }
        }
        
        /// <summary>
        /// Whole seconds in an int. For example, 90 is written as key byte 0x10 ((2 &lt;&lt; 3) |
        /// 0) followed by the single varint byte 0x5A.
        /// </summary>
        private int _MaxSurviveDurationSec;
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"MaxSurviveDurationSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int MaxSurviveDurationSec
        {
            get { return _MaxSurviveDurationSec; }
            set { _MaxSurviveDurationSec = value; }
        }
        
        /// <summary>
        /// Same encoding as MaxSurviveDurationSec, but under tag 3 with key byte 0x18. A value of 0
        /// is not written.
        /// </summary>
        private int _ResumePatrolDelaySec;
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ResumePatrolDelaySec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int ResumePatrolDelaySec
        {
            get { return _ResumePatrolDelaySec; }
            set { _ResumePatrolDelaySec = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
