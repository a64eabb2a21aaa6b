/*
 * Holds a repeated field 1 of LorviVan.GlobalVariable entries for protobuf-net, and the backing
 * array starts empty.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"GlobalsMap")]
	public class GlobalsMap: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.GlobalVariable[] _mapping = new LorviVan.GlobalVariable[0];

		[global::ProtoBuf.ProtoMember(1, Name=@"mapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public LorviVan.GlobalVariable[] mapping
		{
			get { return _mapping; }
			// Copies the elements instead of storing the array: a 3-element value resizes _mapping
			// to 3 and copies the three references, so later edits to the caller's array don't
			// show here, and value must be non-null.
			set { 
                Array.Resize<LorviVan.GlobalVariable>(ref _mapping, value.Length);
                value.CopyTo(_mapping, 0);
            }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
