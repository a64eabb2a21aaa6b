/*
 * Protobuf-net messages for the daily reward flow. A handle request carries a claim flag and gets
 * an empty reply. A buy-back request carries a buy flag, and its reply lists reward days with the
 * current day, max day and next-day timestamp. Boolean flags default to false and are only written
 * when true, so a request with the flag unset serializes to an empty body.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[Serializable, ProtoContract(Name="HandleDailyRewardRequest")]
	public class HandleDailyRewardRequest : IExtensible
	{
		private bool _claim;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="claim", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool claim
		{
			get { return this._claim; }
			set { this._claim = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="HandleDailyRewardResponse")]
	public class HandleDailyRewardResponse : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="BuyBackDailyRewardRequest")]
	public class BuyBackDailyRewardRequest : IExtensible
	{
		private bool _buy;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=false, Name="buy", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool buy
		{
			get { return this._buy; }
			set { this._buy = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	[Serializable, ProtoContract(Name="BuyBackDailyRewardResponse")]
	public class BuyBackDailyRewardResponse : IExtensible
	{
		/// <summary>
		/// Never null, because it starts empty and the setter copies into it. A null assignment
		/// throws at value.Length rather than clearing the list.
		/// </summary>
		private DailyRewardDay[] _days = new DailyRewardDay[0];
		private int _currentDay;
		private int _maxDay;
		/// <summary>
		/// Signed 64-bit varint. Zero is the default and is not sent, so a receiver cannot tell an
		/// explicit zero from an absent stamp.
		/// </summary>
		private long _nextDayTimeStamp;
		private IExtension extensionObject;
		
		[ProtoMember(1, Name="days", DataFormat=DataFormat.Default)]
		public DailyRewardDay[] days
		{
			get { return this._days; }
			set
			{
				// Resize keeps the same array when the lengths match, so a reference taken earlier
				// from the getter sees the new contents.
				Array.Resize(ref this._days, value.Length);
				value.CopyTo(this._days, 0);
			}
		}

		[ProtoMember(2, IsRequired=false, Name="currentDay", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int currentDay
		{
			get { return this._currentDay; }
			set { this._currentDay = value; }
		}

		[ProtoMember(3, IsRequired=false, Name="maxDay", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int maxDay
		{
			get { return this._maxDay; }
			set { this._maxDay = value; }
		}

		[ProtoMember(4, IsRequired=false, Name="nextDayTimeStamp", DataFormat=DataFormat.TwosComplement), DefaultValue(0L)]
		public long nextDayTimeStamp
		{
			get { return this._nextDayTimeStamp; }
			set { this._nextDayTimeStamp = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
