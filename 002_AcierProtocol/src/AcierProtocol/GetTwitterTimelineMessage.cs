/*
 * Protobuf-net contracts for fetching a timeline. The request names a language as an enum varint,
 * and the response wraps the returned TwitterFeed in field 1, which is omitted when null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="GetTwitterTimelineRequest")]
	public class GetTwitterTimelineRequest : IExtensible
	{
		/// <summary>
		/// Has no initializer, so a new request holds the enum's zero value, and a missing field on
		/// decode leaves the field as it was constructed.
		/// </summary>
		private ELanguages _language;
		private IExtension extensionObject;
		
		/// <summary>
		/// AlvoRia is the default language, so requests for it omit the field entirely.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="language", DataFormat=DataFormat.TwosComplement), DefaultValue(ELanguages.AlvoRia)]
		public ELanguages language
		{
			get { return this._language; }
			set { this._language = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="GetTwitterTimelineResponse")]
	public class GetTwitterTimelineResponse : IExtensible
	{
		/// <summary>
		/// Null when the response carries no feed.
		/// </summary>
		private TwitterFeed _twitterFeed;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="twitterFeed", DataFormat=DataFormat.Default), DefaultValue(null)]
		public TwitterFeed twitterFeed
		{
			get { return this._twitterFeed; }
			set { this._twitterFeed = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
