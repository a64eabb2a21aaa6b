/*
 * Protobuf-net message holding the per-device quality settings as an array of Entry records.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"QualitySettingsMapping")]
	public partial class QualitySettingsMapping : IExtensible
	{
		private QualitySettingsMapping.Entry[] _entries = new QualitySettingsMapping.Entry[0];
		[ProtoMember(1, Name=@"entries", DataFormat=DataFormat.Default)]
		public QualitySettingsMapping.Entry[] entries
		{
			get { return this._entries; }
			// Because the setter copies, later edits to the caller's array do not reach this
			// message, though the Entry objects themselves are shared.
			set { Array.Resize(ref this._entries, value.Length); value.CopyTo(this._entries, 0); }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
