/*
 * Describes a mission's sectors as a message for protocol buffers. The outer message holds the
 * shared MissionBaseContent and an array of MissionSector, each sector has an integer Index and an
 * array of Vertex, and each vertex carries two float coordinates. Arrays are repeated fields, so a
 * sector's vertices keep their wire order, and nothing here checks the number of vertices or
 * whether an Index is unique.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionSectorsContent")]
	[Serializable]
	public class MissionSectorsContent : IExtensible
	{
		[ProtoContract(Name="MissionSector")]
		[Serializable]
		public class MissionSector : IExtensible
		{
			[ProtoContract(Name="Vertex")]
			[Serializable]
			public class Vertex : IExtensible
			{
				private float _PositionX;
				
				private float _PositionY;
				
				private IExtension extensionObject;
				
				/// <summary>
				/// PositionX uses tag 9 and PositionY uses tag 1, and swapping these numbers would
				/// swap the two coordinates in any stored data. A coordinate of exactly 0f is not
				/// written and reads back as 0f.
				/// </summary>
				[ProtoMember(9, IsRequired=false, Name="PositionX", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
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
				
				[ProtoMember(1, IsRequired=false, Name="PositionY", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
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

				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				{
					return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
				}
			}
			
			private int _Index;
			
			/// <summary>
			/// Vertices starts as an empty array, so a sector read without any vertices has a
			/// zero-length array, never null.
			/// </summary>
			private MissionSectorsContent.MissionSector.Vertex[] _Vertices = new MissionSectorsContent.MissionSector.Vertex[0];
			
			private IExtension extensionObject;
			
			[ProtoMember(9, IsRequired=false, Name="Index", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
			public int Index
			{
				get
				{
					return this._Index;
				}
				set
				{
					this._Index = value;
				}
			}
			
			[ProtoMember(1, Name="Vertices", DataFormat=DataFormat.Default)]
			public MissionSectorsContent.MissionSector.Vertex[] Vertices
			{
				get
				{
					return this._Vertices;
				}
				set
				{
					// The setter copies references into the owned array and reuses that array when
					// the length is unchanged. For example, assigning a three-vertex array to a
					// sector that already has three vertices overwrites, in place, the array the
					// getter returned earlier.
					Array.Resize<MissionSectorsContent.MissionSector.Vertex>(ref this._Vertices, value.Length);
					value.CopyTo(this._Vertices, 0);
				}
			}

			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
			}
		}
		
		private MissionBaseContent _MissionBaseContent;
		
		private MissionSectorsContent.MissionSector[] _Sectors = new MissionSectorsContent.MissionSector[0];
		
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
		
		[ProtoMember(9, Name="Sectors", DataFormat=DataFormat.Default)]
		public MissionSectorsContent.MissionSector[] Sectors
		{
			get
			{
				return this._Sectors;
			}
			set
			{
				Array.Resize<MissionSectorsContent.MissionSector>(ref this._Sectors, value.Length);
				value.CopyTo(this._Sectors, 0);
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
