/*
 * Collects push notification settings into one protobuf-net message, with each
 * PushNotificationSetting sent as a repeated tag 1 entry.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
    [Serializable, ProtoContract(Name=@"UserSettings")]
    public class UserSettings : IExtensible
    {
      private PushNotificationSetting[] _pushNotificationSettings = new PushNotificationSetting[0];
      [ProtoMember(1, Name=@"pushNotificationSettings", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public PushNotificationSetting[] pushNotificationSettings
      {
        get { return _pushNotificationSettings; }
        // Copies the assigned elements into the owned array, so the caller's array itself is not
        // kept. A null value throws at value.Length.
        set { Array.Resize(ref this._pushNotificationSettings, value.Length); value.CopyTo(this._pushNotificationSettings, 0); }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
