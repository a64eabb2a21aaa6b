/*
 * Carries game-logic overrides for a mission as a protobuf-net message: the mission base content
 * at tag 10, combat settings at tag 1 and health settings at tag 2. Each is a nested message that
 * stays null until it is set. The nested settings use the three-state EBool, so an override can be
 * left unset rather than forced to false. A null Combat or Health is not written, and a reader
 * gets null back when that tag is absent.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionGameLogicModContent")]
  public class MissionGameLogicModContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionBaseContent _MissionBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }
    /// <summary>
    /// Null means no combat settings are sent. Reading KillTokenKill through a null Combat throws,
    /// so callers check Combat first.
    /// </summary>
    private AcierProtocol.MissionGameLogicModContent.MissionCombatSettings _Combat = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Combat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionGameLogicModContent.MissionCombatSettings Combat
    {
      get { return _Combat; }
      set { _Combat = value; }
    }
    private AcierProtocol.MissionGameLogicModContent.MissionHealthSettings _Health = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Health", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionGameLogicModContent.MissionHealthSettings Health
    {
      get { return _Health; }
      set { _Health = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionCombatSettings")]
    public class MissionCombatSettings : global::ProtoBuf.IExtensible {
      /// <summary>
      /// Starts at EBool.Null, which is the DefaultValue. An untouched setting adds nothing to the
      /// message; only False or True are written.
      /// </summary>
      private AcierProtocol.MissionGameLogicModContent.EBool _KillTokenKill = AcierProtocol.MissionGameLogicModContent.EBool.Null;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"KillTokenKill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(AcierProtocol.MissionGameLogicModContent.EBool.Null)]
      public AcierProtocol.MissionGameLogicModContent.EBool KillTokenKill
      {
        get { return _KillTokenKill; }
        set { _KillTokenKill = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionHealthSettings")]
    public class MissionHealthSettings : global::ProtoBuf.IExtensible {
      /// <summary>
      /// Uses the same three-state default as KillTokenKill: Null is not written, while False (0)
      /// and True (1) are.
      /// </summary>
      private AcierProtocol.MissionGameLogicModContent.EBool _SetHealthPercentage = AcierProtocol.MissionGameLogicModContent.EBool.Null;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"SetHealthPercentage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(AcierProtocol.MissionGameLogicModContent.EBool.Null)]
      public AcierProtocol.MissionGameLogicModContent.EBool SetHealthPercentage
      {
        get { return _SetHealthPercentage; }
        set { _SetHealthPercentage = value; }
      }
      /// <summary>
      /// Percentage is stored apart from SetHealthPercentage, and nothing here ties the two. A
      /// Percentage of 40 is written even when SetHealthPercentage is Null, while 0 is never
      /// written. Because it is a TwosComplement varint, a negative Percentage takes ten bytes.
      /// </summary>
      private int _Percentage = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Percentage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int Percentage
      {
        get { return _Percentage; }
        set { _Percentage = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// False and True keep the values 0 and 1, and Null takes 2. Because the settings use Null as
    /// their DefaultValue, an explicit False (0) is still written, which lets a reader tell False
    /// apart from an unset field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"EBool")]
    public enum EBool {
            
      [global::ProtoBuf.ProtoEnum(Name=@"False", Value=0)]
      False = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"True", Value=1)]
      True = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Null", Value=2)]
      Null = 2
    }

  }

}
