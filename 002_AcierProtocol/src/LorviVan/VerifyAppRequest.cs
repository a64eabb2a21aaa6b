/*
 * A protobuf-net request carrying one appReceipt string as field 1.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"VerifyAppRequest")]
	public class VerifyAppRequest: global::ProtoBuf.IExtensible
	{
		
		private string _appReceipt = "";

		/// <summary>
		/// Length-delimited UTF-8, where the string starts empty, an empty value is left off the
		/// wire, and a missing field reads back as empty.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"appReceipt", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string appReceipt
		{
			get { return _appReceipt; }
			set { _appReceipt = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
