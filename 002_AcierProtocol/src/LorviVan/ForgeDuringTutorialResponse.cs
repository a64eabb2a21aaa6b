/*
 * A protobuf-net message returning one value, rolledElement, of type LorviVan.InventoryElement,
 * plus an extension store for unknown fields.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ForgeDuringTutorialResponse")]
	public class ForgeDuringTutorialResponse: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.InventoryElement _rolledElement = default(LorviVan.InventoryElement);

		/// <summary>
		/// Field 1 in its type's default wire format, which stays at
		/// default(LorviVan.InventoryElement) until set, and a value equal to that default is not
		/// written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rolledElement", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.InventoryElement))]
		public LorviVan.InventoryElement rolledElement
		{
			get { return _rolledElement; }
			set { _rolledElement = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
