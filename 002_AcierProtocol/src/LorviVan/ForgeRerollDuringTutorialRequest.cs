/*
 * A protobuf-net request carrying a single expectedCost of type LorviVan.Resource, with unknown
 * fields kept in the extension object.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ForgeRerollDuringTutorialRequest")]
	public class ForgeRerollDuringTutorialRequest: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.Resource _expectedCost = default(LorviVan.Resource);

		/// <summary>
		/// Field 1, where the value starts as default(LorviVan.Resource), and an instance left at
		/// that default serializes with no bytes for this field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"expectedCost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.Resource))]
		public LorviVan.Resource expectedCost
		{
			get { return _expectedCost; }
			set { _expectedCost = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
