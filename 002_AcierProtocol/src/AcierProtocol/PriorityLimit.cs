/*
 * Pairs an email priority with an integer limit as a protobuf-net message nested in
 * MailBoxMapping.
 */
using System;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class MailBoxMapping
	{
		[Serializable, ProtoContract(Name=@"PriorityLimit")]
		public partial class PriorityLimit : IExtensible
		{
			private EMailPriority _emailPriority;
			private int _limit = default(int);
			/// <summary>
			/// Both fields are marked required, so they are always written, even when the priority
			/// is the enum's zero value and the limit is zero.
			/// </summary>
			[ProtoMember(1, IsRequired=true, Name=@"emailPriority", DataFormat=DataFormat.TwosComplement)]
			public EMailPriority emailPriority
			{
				get { return this._emailPriority; }
				set { this._emailPriority = value; }
			}

			[ProtoMember(2, IsRequired=true, Name=@"limit", DataFormat=DataFormat.TwosComplement)]
			public int limit
			{
				get { return this._limit; }
				set { this._limit = value; }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
