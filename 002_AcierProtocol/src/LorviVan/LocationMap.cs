/*
 * Holds a repeated field 1 of LorviVan.Location entries, and the backing array starts as an empty
 * array.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"LocationMap")]
	public class LocationMap: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.Location[] _mapping = new LorviVan.Location[0];

		[global::ProtoBuf.ProtoMember(1, Name=@"mapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public LorviVan.Location[] mapping
		{
			get { return _mapping; }
			// Copies into _mapping after resizing it to value.Length, so an empty value leaves a
			// zero-length array, and value must be non-null.
			set { 
                Array.Resize<LorviVan.Location>(ref _mapping, value.Length);
                value.CopyTo(_mapping, 0);
            }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
