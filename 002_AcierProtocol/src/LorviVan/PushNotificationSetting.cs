/*
 * Pairs one push notification group with a bool flag as a small protobuf-net message.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace AcierProtocol
{
    [Serializable, ProtoContract(Name=@"PushNotificationSetting")]
    public class PushNotificationSetting : IExtensible
    {
        /// <summary>
        /// The initializer matches the [DefaultValue]. SkillTrainingGroup is therefore what an
        /// absent tag 1 reads as, and that value is never written.
        /// </summary>
        private EPushNotificationGroup _pushNotificationGroup = EPushNotificationGroup.SkillTrainingGroup;
      [ProtoMember(1, IsRequired = false, Name=@"pushNotificationGroup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(EPushNotificationGroup.SkillTrainingGroup)]
      public EPushNotificationGroup pushNotificationGroup
      {
        get { return _pushNotificationGroup; }
        set { _pushNotificationGroup = value; }
      }
        private bool _value = default(bool);
      [ProtoMember(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue(default(bool))]
      public bool value
      {
        get { return _value; }
        // Inside this setter, value is the implicit setter parameter, not the bool property of the
        // same name. Only true is written, because false is the default.
        set { _value = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    }

}
