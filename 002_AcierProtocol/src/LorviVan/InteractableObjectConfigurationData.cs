/*
 * A protobuf-net message that describes one object by a guid string, one category enum and a
 * repeated list of sub-category enums, and keeps unknown fields in the extension object.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"InteractableObjectConfigurationData")]
	public class InteractableObjectConfigurationData: global::ProtoBuf.IExtensible
	{
		
		private string _guid = "";

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string guid
		{
			get { return _guid; }
			set { _guid = value; }
		}
		
		private LorviVan.EObjectCategory _category = default(LorviVan.EObjectCategory);

		/// <summary>
		/// Field 2, written as a varint of the enum's number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"category", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(LorviVan.EObjectCategory.HidingSpot_EObjectCategory)]
		public LorviVan.EObjectCategory category
		{
			get { return _category; }
			set { _category = value; }
		}
		
		private LorviVan.EObjectSubCategory[] _subCategories = new LorviVan.EObjectSubCategory[0];

		/// <summary>
		/// Repeated field 3 is not packed, so each element goes out as its own varint entry, and
		/// the backing array starts empty.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name=@"subCategories", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public LorviVan.EObjectSubCategory[] subCategories
		{
			get { return _subCategories; }
			// Resizes the backing array to value.Length and copies the elements in, so the
			// property never shares the caller's array, and value must be non-null.
			set { 
                Array.Resize<LorviVan.EObjectSubCategory>(ref _subCategories, value.Length);
                value.CopyTo(_subCategories, 0);
            }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
