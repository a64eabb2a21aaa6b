/*
 * A protobuf-net response holding one LorviVan.Assassin value under field 1, plus an extension
 * store for fields it does not declare.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"GetForeignAssassinResponse")]
	public class GetForeignAssassinResponse: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.Assassin _assassin = default(LorviVan.Assassin);

		/// <summary>
		/// Left at default(LorviVan.Assassin) when the input lacks field 1, and that default value
		/// is also skipped on output.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassin", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.Assassin))]
		public LorviVan.Assassin assassin
		{
			get { return _assassin; }
			set { _assassin = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
