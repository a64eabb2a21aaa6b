/*
 * Empty protobuf-net request and response contracts for claiming a mystery box. Neither has
 * fields, so each serializes to zero bytes unless unknown fields were captured while decoding.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="ClaimMysteryBoxRequest")]
	public class ClaimMysteryBoxRequest : IExtensible
	{
		/// <summary>
		/// Stays null until protobuf-net needs somewhere to keep unknown fields.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="ClaimMysteryBoxResponse")]
	public class ClaimMysteryBoxResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
