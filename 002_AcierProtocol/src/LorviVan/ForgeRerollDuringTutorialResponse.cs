/*
 * Has the same shape as the tutorial forge response, one rolledElement field numbered 1, so both
 * messages read and write identical bytes for the same value.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"ForgeRerollDuringTutorialResponse")]
	public class ForgeRerollDuringTutorialResponse: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.InventoryElement _rolledElement = default(LorviVan.InventoryElement);

		/// <summary>
		/// Stays default(LorviVan.InventoryElement) when field 1 is absent from the input, and only
		/// a non-default value produces output.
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
