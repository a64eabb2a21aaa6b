/*
 * Message type for protocol buffers that lists three groups of positioned points, Benches,
 * Haystacks and RoofGardens, next to the shared MissionBaseContent sub-message. Each group is a
 * repeated field of the nested Hotspot message, which carries an integer UniqueId, an Active flag
 * and an X, Y, Z position. The array setters copy incoming elements into arrays that this message
 * owns, while the getters return those owned arrays directly.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionHotspotsContent")]
	[Serializable]
	public class MissionHotspotsContent : IExtensible
	{
		[ProtoContract(Name="Hotspot")]
		[Serializable]
		public class Hotspot : IExtensible
		{
			private int _UniqueId;
			
			private bool _Active;
			
			private float _PositionX;
			
			private float _PositionY;
			
			private float _PositionZ;
			
			private IExtension extensionObject;
			
			[ProtoMember(9, IsRequired=false, Name="UniqueId", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
			public int UniqueId
			{
				get
				{
					return this._UniqueId;
				}
				set
				{
					this._UniqueId = value;
				}
			}
			
			[ProtoMember(1, IsRequired=false, Name="Active", DataFormat=DataFormat.Default), DefaultValue(false)]
			public bool Active
			{
				get
				{
					return this._Active;
				}
				set
				{
					this._Active = value;
				}
			}
			
			/// <summary>
			/// FixedSize stores each float coordinate as four bytes on the wire, and a coordinate
			/// of exactly 0f is left out because it equals the DefaultValue.
			/// </summary>
			[ProtoMember(2, IsRequired=false, Name="PositionX", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
			public float PositionX
			{
				get
				{
					return this._PositionX;
				}
				set
				{
					this._PositionX = value;
				}
			}
			
			[ProtoMember(3, IsRequired=false, Name="PositionY", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
			public float PositionY
			{
				get
				{
					return this._PositionY;
				}
				set
				{
					this._PositionY = value;
				}
			}
			
			[ProtoMember(4, IsRequired=false, Name="PositionZ", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
			public float PositionZ
			{
				get
				{
					return this._PositionZ;
				}
				set
				{
					this._PositionZ = value;
				}
			}

			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
			}
		}
		
		private MissionBaseContent _MissionBaseContent;
		
		/// <summary>
		/// The three hotspot arrays start empty, not null, so a message without tags 1 to 3 still
		/// reads back with zero-length arrays.
		/// </summary>
		private MissionHotspotsContent.Hotspot[] _Benches = new MissionHotspotsContent.Hotspot[0];
		
		private MissionHotspotsContent.Hotspot[] _Haystacks = new MissionHotspotsContent.Hotspot[0];
		
		private MissionHotspotsContent.Hotspot[] _RoofGardens = new MissionHotspotsContent.Hotspot[0];
		
		private IExtension extensionObject;
		
		[ProtoMember(10, IsRequired=false, Name="MissionBaseContent", DataFormat=DataFormat.Default), DefaultValue(null)]
		public MissionBaseContent MissionBaseContent
		{
			get
			{
				return this._MissionBaseContent;
			}
			set
			{
				this._MissionBaseContent = value;
			}
		}
		
		[ProtoMember(1, Name="Benches", DataFormat=DataFormat.Default)]
		public MissionHotspotsContent.Hotspot[] Benches
		{
			get
			{
				return this._Benches;
			}
			set
			{
				// Array.Resize allocates a new array only when the length changes. When the length
				// is equal the old array is reused, so a caller still holding the array from the
				// getter sees its contents overwritten. CopyTo copies references, so the Hotspot
				// objects themselves stay shared with the caller's array.
				Array.Resize<MissionHotspotsContent.Hotspot>(ref this._Benches, value.Length);
				value.CopyTo(this._Benches, 0);
			}
		}
		
		[ProtoMember(2, Name="Haystacks", DataFormat=DataFormat.Default)]
		public MissionHotspotsContent.Hotspot[] Haystacks
		{
			get
			{
				return this._Haystacks;
			}
			set
			{
				Array.Resize<MissionHotspotsContent.Hotspot>(ref this._Haystacks, value.Length);
				value.CopyTo(this._Haystacks, 0);
			}
		}
		
		[ProtoMember(3, Name="RoofGardens", DataFormat=DataFormat.Default)]
		public MissionHotspotsContent.Hotspot[] RoofGardens
		{
			get
			{
				return this._RoofGardens;
			}
			set
			{
				Array.Resize<MissionHotspotsContent.Hotspot>(ref this._RoofGardens, value.Length);
				value.CopyTo(this._RoofGardens, 0);
			}
		}

		/// <summary>
		/// This is the same store for unknown tags as in Hotspot, created when needed and kept
		/// separately for each message instance.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
