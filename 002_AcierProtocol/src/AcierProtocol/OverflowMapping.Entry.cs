/*
 * One overflow entry, a protobuf-net message nested in OverflowMapping, holding a single loot
 * template string.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class OverflowMapping
	{
		[Serializable, ProtoContract(Name=@"Entry")]
		public partial class Entry : IExtensible
		{
			private string _lootTemplateGuidStr = "";
			/// <summary>
			/// The string is stored as given, with no parsing or format check, and is not written
			/// when it equals the declared default.
			/// </summary>
			[DefaultValue(""),ProtoMember(1, IsRequired=false, Name=@"lootTemplateGuidStr", DataFormat=DataFormat.Default)]
			public string lootTemplateGuidStr
			{
				get { return this._lootTemplateGuidStr; }
				set { this._lootTemplateGuidStr = value; }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
