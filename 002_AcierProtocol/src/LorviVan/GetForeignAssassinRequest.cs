/*
 * A protobuf-net request with five optional fields, an enum type and four strings, each written
 * only when it differs from its default. A request with type Hireling and only hirelingId set
 * therefore serializes as field 2 alone.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"GetForeignAssassinRequest")]
	public class GetForeignAssassinRequest: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.EForeignAssassinType _type = LorviVan.EForeignAssassinType.Hireling;

		/// <summary>
		/// Field 1 as a varint of the enum's number, and because the initializer and DefaultValue
		/// both name Hireling, an omitted field reads back as Hireling.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(LorviVan.EForeignAssassinType.Hireling)]
		public LorviVan.EForeignAssassinType type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		private string _hirelingId = "";

		/// <summary>
		/// Fields 2 to 5 are length-delimited UTF-8 strings that start empty, and an empty string
		/// counts as unset and is never written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"hirelingId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string hirelingId
		{
			get { return _hirelingId; }
			set { _hirelingId = value; }
		}
		
		private string _userIdHash = "";

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userIdHash", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string userIdHash
		{
			get { return _userIdHash; }
			set { _userIdHash = value; }
		}
		
		private string _assassinId = "";

		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string assassinId
		{
			get { return _assassinId; }
			set { _assassinId = value; }
		}
		
		private string _userId = "";

		/// <summary>
		/// Field 5, where the number and not the property name identifies the value on the wire, so
		/// renumbering breaks existing peers while renaming does not.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
