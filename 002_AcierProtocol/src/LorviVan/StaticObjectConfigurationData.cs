/*
 * A protobuf-net message with a single guid string under field 1 and an extension store for
 * undeclared fields.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"StaticObjectConfigurationData")]
	public class StaticObjectConfigurationData: global::ProtoBuf.IExtensible
	{
		
		private string _guid = "";

		/// <summary>
		/// Starts as an empty string, which equals the default and is not serialized, so absence
		/// and empty read back the same.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string guid
		{
			get { return _guid; }
			set { _guid = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
