/*
 * Protobuf-net contracts for forging. A forge request, and its tutorial twin with the same three
 * fields and tags, lists element ids along with the cost and item level the sender expects. A
 * reroll request carries only an expected cost, and both responses return one rolled inventory
 * element. Optional fields left at their declared defaults are not written. Fields the receiver
 * does not know are kept in each message's extension object, so they survive a re-serialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="ForgeRequest")]
	public class ForgeRequest : IExtensible
	{
		/// <summary>
		/// Starts as an empty array rather than null, so a fresh message never returns null here,
		/// and an empty repeated field writes nothing.
		/// </summary>
		private string[] _elementIds = new string[0];
		private Resource _expectedCost;
		private int _expectedItemLevel;
		private IExtension extensionObject;
		
		[ProtoMember(1, Name="elementIds", DataFormat=DataFormat.Default)]
		public string[] elementIds
		{
			get { return this._elementIds; }
			// Copies the incoming elements rather than keeping the caller's array. Array.Resize
			// reallocates only when the length changes, so setting a 3-element array over a
			// 3-element array overwrites the existing instance in place. A null value throws at
			// value.Length.
			set
			{
				Array.Resize(ref this._elementIds, value.Length);
				value.CopyTo(this._elementIds, 0);
			}
		}

		[ProtoMember(2, IsRequired=false, Name="expectedCost", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Resource expectedCost
		{
			get { return this._expectedCost; }
			set { this._expectedCost = value; }
		}

		/// <summary>
		/// Written as a plain varint, so a negative level costs ten bytes on the wire, and 0 is
		/// omitted entirely.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="expectedItemLevel", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int expectedItemLevel
		{
			get { return this._expectedItemLevel; }
			set { this._expectedItemLevel = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="ForgeResponse")]
	public class ForgeResponse : IExtensible
	{
		private InventoryElement _rolledElement;
		private IExtension extensionObject;
		
		/// <summary>
		/// A null element is not written, and a response without field 1 decodes with this left
		/// null.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="rolledElement", DataFormat=DataFormat.Default), DefaultValue(null)]
		public InventoryElement rolledElement
		{
			get { return this._rolledElement; }
			set { this._rolledElement = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="ForgeRerollRequest")]
	public class ForgeRerollRequest : IExtensible
	{
		private Resource _expectedCost;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="expectedCost", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Resource expectedCost
		{
			get { return this._expectedCost; }
			set { this._expectedCost = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="ForgeRerollResponse")]
	public class ForgeRerollResponse : IExtensible
	{
		private InventoryElement _rolledElement;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="rolledElement", DataFormat=DataFormat.Default), DefaultValue(null)]
		public InventoryElement rolledElement
		{
			get { return this._rolledElement; }
			set { this._rolledElement = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="ForgeDuringTutorialRequest")]
	public class ForgeDuringTutorialRequest : IExtensible
	{
		/// <summary>
		/// Uses the same field numbers and types as ForgeRequest, so either body decodes as the
		/// other.
		/// </summary>
		private string[] _elementIds = new string[0];
		private Resource _expectedCost;
		private int _expectedItemLevel;
		private IExtension extensionObject;
		
		[ProtoMember(1, Name="elementIds", DataFormat=DataFormat.Default)]
		public string[] elementIds
		{
			get { return this._elementIds; }
			set
			{
				Array.Resize(ref this._elementIds, value.Length);
				value.CopyTo(this._elementIds, 0);
			}
		}

		[ProtoMember(2, IsRequired=false, Name="expectedCost", DataFormat=DataFormat.Default), DefaultValue(null)]
		public Resource expectedCost
		{
			get { return this._expectedCost; }
			set { this._expectedCost = value; }
		}

		[ProtoMember(3, IsRequired=false, Name="expectedItemLevel", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int expectedItemLevel
		{
			get { return this._expectedItemLevel; }
			set { this._expectedItemLevel = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
