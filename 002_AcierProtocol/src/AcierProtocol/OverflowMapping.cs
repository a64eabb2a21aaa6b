/*
 * Protobuf-net message wrapping the list of overflow Entry records under field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"OverflowMapping")]
	public partial class OverflowMapping : IExtensible
	{
		private OverflowMapping.Entry[] _entries = new OverflowMapping.Entry[0];
		[ProtoMember(1, Name=@"entries", DataFormat=DataFormat.Default)]
		public OverflowMapping.Entry[] entries
		{
			get { return this._entries; }
			// When the new array has the same length, Array.Resize keeps the existing one and
			// CopyTo overwrites it in place, so arrays returned earlier by the getter change too.
			set { Array.Resize(ref this._entries, value.Length); value.CopyTo(this._entries, 0); }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
