/*
 * Protobuf-net contracts for tutorial progress. Setting a step sends a category with a counter,
 * skipping sends nothing, and marking finished sends a category, while all the responses are
 * empty. Category fields use varint enum encoding, with TutCatIntroMission as the omitted default.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="SetTutorialStepRequest")]
	public class SetTutorialStepRequest : IExtensible
	{
		/// <summary>
		/// Has no initializer, so a new request starts at the enum's zero value while the omission
		/// default is TutCatIntroMission. On decode, an absent category leaves the constructed
		/// value in place.
		/// </summary>
		private ETutorialCategory _category;
		private int _counter;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="category", DataFormat=DataFormat.TwosComplement), DefaultValue(ETutorialCategory.TutCatIntroMission)]
		public ETutorialCategory category
		{
			get { return this._category; }
			set { this._category = value; }
		}

		/// <summary>
		/// A counter of 0 is not sent, so such a request carries at most the category field.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="counter", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int counter
		{
			get { return this._counter; }
			set { this._counter = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="SetTutorialStepResponse")]
	public class SetTutorialStepResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="SkipTutorialRequest")]
	public class SkipTutorialRequest : IExtensible
	{
		/// <summary>
		/// Carries no fields, so the serialized body is empty unless extension data was captured.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="SkipTutorialResponse")]
	public class SkipTutorialResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="SetTutorialFinishedRequest")]
	public class SetTutorialFinishedRequest : IExtensible
	{
		/// <summary>
		/// Uses the same tag 1 layout for category as SetTutorialStepRequest, so a finished request
		/// decodes as a step request with counter 0.
		/// </summary>
		private ETutorialCategory _category;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="category", DataFormat=DataFormat.TwosComplement), DefaultValue(ETutorialCategory.TutCatIntroMission)]
		public ETutorialCategory category
		{
			get { return this._category; }
			set { this._category = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="SetTutorialFinishedResponse")]
	public class SetTutorialFinishedResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
