/*
 * Associates a device id string with a QualitySettings message; QualitySettingsMapping keeps these
 * as its entries.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QualitySettingsMapping
	{
		[Serializable, ProtoContract(Name=@"Entry")]
		public partial class Entry : IExtensible
		{
			private string _deviceId = "";
			/// <summary>
			/// A value equal to the declared default is omitted on write, and an entry without
			/// field 1 keeps the initial value.
			/// </summary>
			[DefaultValue(""),ProtoMember(1, IsRequired=false, Name=@"deviceId", DataFormat=DataFormat.Default)]
			public string deviceId
			{
				get { return this._deviceId; }
				set { this._deviceId = value; }
			}

			private global::AcierProtocol.QualitySettings _qualitySettings;
			/// <summary>
			/// This stays null when field 2 is absent from the message, so readers must check it
			/// before use.
			/// </summary>
			[DefaultValue(null),ProtoMember(2, IsRequired=false, Name=@"qualitySettings", DataFormat=DataFormat.Default)]
			public global::AcierProtocol.QualitySettings qualitySettings
			{
				get { return this._qualitySettings; }
				set { this._qualitySettings = value; }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
