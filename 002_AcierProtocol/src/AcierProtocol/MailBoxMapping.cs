/*
 * Protobuf-net message listing per-priority limits for a mailbox; each PriorityLimit entry,
 * declared in another part of this partial class, pairs an email priority with an integer limit.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"MailBoxMapping")]
	public partial class MailBoxMapping : IExtensible
	{
		private MailBoxMapping.PriorityLimit[] _priorityLimitMapping = new MailBoxMapping.PriorityLimit[0];
		[ProtoMember(1, Name=@"priorityLimitMapping", DataFormat=DataFormat.Default)]
		public MailBoxMapping.PriorityLimit[] priorityLimitMapping
		{
			get { return this._priorityLimitMapping; }
			// An empty array is accepted and clears the list, while the getter hands out the live
			// backing array.
			set { Array.Resize(ref this._priorityLimitMapping, value.Length); value.CopyTo(this._priorityLimitMapping, 0); }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
