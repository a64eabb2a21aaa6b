/*
 * Message type for protocol buffers that holds the settings for one waypoint on top of the shared
 * MissionBaseContent. These are an idle category and time, a rotation kind, minimum and maximum
 * movement speeds, a warp flag and two iteration settings. Every member is optional and is left
 * out when it equals its DefaultValue. The class stores values as given and does not check how
 * MinSpeed and MaxSpeed relate.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionWaypointContent")]
	[Serializable]
	public class MissionWaypointContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
		private ENpcIdleCategory _IdleCategory;
		
		private float _IdleTime;
		
		private ERotationAtWaypoint _RotationType;
		
		private EMovementSpeed _MinSpeed;
		
		private EMovementSpeed _MaxSpeed;
		
		private bool _WarpTarget;
		
		private EFormationIterationType _ActivationIterationType;
		
		/// <summary>
		/// Only this enum field has an initializer, and it is set to the same value as its
		/// DefaultValue. A fresh instance, or a message read without tag 7, therefore yields
		/// Reset_ERouteIterationStart instead of the enum's zero value, and that value is not
		/// written.
		/// </summary>
		private ERouteIterationStart _ActivationIterationStartType = ERouteIterationStart.Reset_ERouteIterationStart;
		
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
		
		[ProtoMember(9, IsRequired=false, Name="IdleCategory", DataFormat=DataFormat.TwosComplement), DefaultValue(ENpcIdleCategory.NpcTypeDefault)]
		public ENpcIdleCategory IdleCategory
		{
			get
			{
				return this._IdleCategory;
			}
			set
			{
				this._IdleCategory = value;
			}
		}
		
		/// <summary>
		/// IdleTime is a four-byte float. Only exactly 0f is skipped, so a small value such as
		/// 0.0001f is still written.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="IdleTime", DataFormat=DataFormat.FixedSize), DefaultValue(0f)]
		public float IdleTime
		{
			get
			{
				return this._IdleTime;
			}
			set
			{
				this._IdleTime = value;
			}
		}
		
		[ProtoMember(2, IsRequired=false, Name="RotationType", DataFormat=DataFormat.TwosComplement), DefaultValue(ERotationAtWaypoint.None)]
		public ERotationAtWaypoint RotationType
		{
			get
			{
				return this._RotationType;
			}
			set
			{
				this._RotationType = value;
			}
		}
		
		/// <summary>
		/// MinSpeed and MaxSpeed share the same DefaultValue, so each is written only when it
		/// differs from WalkSlow.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="MinSpeed", DataFormat=DataFormat.TwosComplement), DefaultValue(EMovementSpeed.WalkSlow)]
		public EMovementSpeed MinSpeed
		{
			get
			{
				return this._MinSpeed;
			}
			set
			{
				this._MinSpeed = value;
			}
		}
		
		[ProtoMember(4, IsRequired=false, Name="MaxSpeed", DataFormat=DataFormat.TwosComplement), DefaultValue(EMovementSpeed.WalkSlow)]
		public EMovementSpeed MaxSpeed
		{
			get
			{
				return this._MaxSpeed;
			}
			set
			{
				this._MaxSpeed = value;
			}
		}
		
		[ProtoMember(5, IsRequired=false, Name="WarpTarget", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool WarpTarget
		{
			get
			{
				return this._WarpTarget;
			}
			set
			{
				this._WarpTarget = value;
			}
		}
		
		[ProtoMember(6, IsRequired=false, Name="ActivationIterationType", DataFormat=DataFormat.TwosComplement), DefaultValue(EFormationIterationType.BackAndForth)]
		public EFormationIterationType ActivationIterationType
		{
			get
			{
				return this._ActivationIterationType;
			}
			set
			{
				this._ActivationIterationType = value;
			}
		}
		
		[ProtoMember(7, IsRequired=false, Name="ActivationIterationStartType", DataFormat=DataFormat.TwosComplement), DefaultValue(ERouteIterationStart.Reset_ERouteIterationStart)]
		public ERouteIterationStart ActivationIterationStartType
		{
			get
			{
				return this._ActivationIterationStartType;
			}
			set
			{
				this._ActivationIterationStartType = value;
			}
		}
		
		/// <summary>
		/// Unknown tags are kept in the extension store, created when needed, and written out again
		/// on the next write.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
