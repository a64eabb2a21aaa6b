/*
 * Protobuf-net message holding the tutorial category table as an array of Entry records.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"TutorialCategoryMapping")]
	public partial class TutorialCategoryMapping : IExtensible
	{
		private TutorialCategoryMapping.Entry[] _entries = new TutorialCategoryMapping.Entry[0];
		[ProtoMember(1, Name=@"entries", DataFormat=DataFormat.Default)]
		public TutorialCategoryMapping.Entry[] entries
		{
			get { return this._entries; }
			// Assigning the same array instance back is harmless: Array.Resize leaves it unchanged
			// and CopyTo onto itself keeps the contents.
			set { Array.Resize(ref this._entries, value.Length); value.CopyTo(this._entries, 0); }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
