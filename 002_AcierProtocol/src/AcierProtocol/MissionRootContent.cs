/*
 * Describes one mission as a top-level message for protocol buffers: the shared MissionBaseContent
 * sub-message plus texts, identifiers, enum classifications and crowd and difficulty numbers.
 * Every member is optional, and protobuf-net writes a member only when its value differs from the
 * DefaultValue on its attribute. Tag numbers, not declaration order, decide the wire layout, and
 * here the sub-message uses tag 20 rather than the 10 used by the sibling content messages.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
	[ProtoContract(Name="MissionRootContent")]
	[Serializable]
	public class MissionRootContent : IExtensible
	{
		private MissionBaseContent _MissionBaseContent;
		
		/// <summary>
		/// String fields start as "" to match their DefaultValue(""). A message that lacks the tag
		/// therefore reads back as an empty string rather than null, and an empty string is never
		/// written.
		/// </summary>
		private string _BriefingText = "";
		
		/// <summary>
		/// Enum fields have no initializer, so until they are set they hold the enum's zero value,
		/// and protobuf-net leaves that value in place when the tag is absent.
		/// </summary>
		private EEra _Age;
		
		private int _CrowdDensity;
		
		private string _DebriefingText = "";
		
		private int _DifficultyLevel;
		
		private int _Rank;
		
		private string _GUID = "";
		
		private string _BaseName = "";
		
		private bool _Hidden;
		
		private int _MaxCrowdEntities;
		
		private EMissionType _MissionType;
		
		private EMood _Mood;
		
		private string _Name = "";
		
		private EObjectiveType _ObjectiveType;
		
		private ERegion _Region;
		
		private string _Scene = "";
		
		private string _GenerationTime = "";
		
		private string _MissionUrl = "";
		
		private string _PlayerAssassinGUID = "";
		
		private string _PlayerHirelingGUID = "";
		
		private EMissionKind _MissionKind;
		
		private IExtension extensionObject;
		
		[ProtoMember(20, IsRequired=false, Name="MissionBaseContent", DataFormat=DataFormat.Default), DefaultValue(null)]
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
		
		/// <summary>
		/// Age is declared first but carries tag 19. Moving it in the source changes nothing on the
		/// wire, while changing the number breaks compatibility with data already written.
		/// </summary>
		[ProtoMember(19, IsRequired=false, Name="Age", DataFormat=DataFormat.TwosComplement), DefaultValue(EEra.EEra_None)]
		public EEra Age
		{
			get
			{
				return this._Age;
			}
			set
			{
				this._Age = value;
			}
		}
		
		[ProtoMember(1, IsRequired=false, Name="BriefingText", DataFormat=DataFormat.Default), DefaultValue("")]
		public string BriefingText
		{
			get
			{
				return this._BriefingText;
			}
			set
			{
				this._BriefingText = value;
			}
		}
		
		/// <summary>
		/// TwosComplement encodes ints as plain varints. A value of 0 is skipped because it matches
		/// its DefaultValue, 100 takes one byte, 300 takes two and a negative value takes ten.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="CrowdDensity", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int CrowdDensity
		{
			get
			{
				return this._CrowdDensity;
			}
			set
			{
				this._CrowdDensity = value;
			}
		}
		
		[ProtoMember(3, IsRequired=false, Name="DebriefingText", DataFormat=DataFormat.Default), DefaultValue("")]
		public string DebriefingText
		{
			get
			{
				return this._DebriefingText;
			}
			set
			{
				this._DebriefingText = value;
			}
		}
		
		[ProtoMember(5, IsRequired=false, Name="DifficultyLevel", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int DifficultyLevel
		{
			get
			{
				return this._DifficultyLevel;
			}
			set
			{
				this._DifficultyLevel = value;
			}
		}
		
		[ProtoMember(6, IsRequired=false, Name="Rank", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int Rank
		{
			get
			{
				return this._Rank;
			}
			set
			{
				this._Rank = value;
			}
		}
		
		[ProtoMember(7, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default), DefaultValue("")]
		public string GUID
		{
			get
			{
				return this._GUID;
			}
			set
			{
				this._GUID = value;
			}
		}
		
		[ProtoMember(8, IsRequired=false, Name="BaseName", DataFormat=DataFormat.Default), DefaultValue("")]
		public string BaseName
		{
			get
			{
				return this._BaseName;
			}
			set
			{
				this._BaseName = value;
			}
		}
		
		/// <summary>
		/// Hidden is written only when true, because false matches its DefaultValue.
		/// </summary>
		[ProtoMember(9, IsRequired=false, Name="Hidden", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool Hidden
		{
			get
			{
				return this._Hidden;
			}
			set
			{
				this._Hidden = value;
			}
		}
		
		[ProtoMember(10, IsRequired=false, Name="MaxCrowdEntities", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
		public int MaxCrowdEntities
		{
			get
			{
				return this._MaxCrowdEntities;
			}
			set
			{
				this._MaxCrowdEntities = value;
			}
		}
		
		[ProtoMember(11, IsRequired=false, Name="MissionType", DataFormat=DataFormat.TwosComplement), DefaultValue(EMissionType.Animus_EMissionType)]
		public EMissionType MissionType
		{
			get
			{
				return this._MissionType;
			}
			set
			{
				this._MissionType = value;
			}
		}
		
		[ProtoMember(12, IsRequired=false, Name="Mood", DataFormat=DataFormat.TwosComplement), DefaultValue(EMood.Daytime)]
		public EMood Mood
		{
			get
			{
				return this._Mood;
			}
			set
			{
				this._Mood = value;
			}
		}
		
		[ProtoMember(13, IsRequired=false, Name="Name", DataFormat=DataFormat.Default), DefaultValue("")]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}
		
		[ProtoMember(14, IsRequired=false, Name="ObjectiveType", DataFormat=DataFormat.TwosComplement), DefaultValue(EObjectiveType.Deliver_EObjectiveType)]
		public EObjectiveType ObjectiveType
		{
			get
			{
				return this._ObjectiveType;
			}
			set
			{
				this._ObjectiveType = value;
			}
		}
		
		[ProtoMember(15, IsRequired=false, Name="Region", DataFormat=DataFormat.TwosComplement), DefaultValue(ERegion.Animus)]
		public ERegion Region
		{
			get
			{
				return this._Region;
			}
			set
			{
				this._Region = value;
			}
		}
		
		[ProtoMember(16, IsRequired=false, Name="Scene", DataFormat=DataFormat.Default), DefaultValue("")]
		public string Scene
		{
			get
			{
				return this._Scene;
			}
			set
			{
				this._Scene = value;
			}
		}
		
		/// <summary>
		/// GenerationTime is held as a plain string, and this class does no parsing or checking of
		/// its content.
		/// </summary>
		[ProtoMember(18, IsRequired=false, Name="GenerationTime", DataFormat=DataFormat.Default), DefaultValue("")]
		public string GenerationTime
		{
			get
			{
				return this._GenerationTime;
			}
			set
			{
				this._GenerationTime = value;
			}
		}
		
		/// <summary>
		/// MissionUrl and the two player GUID strings use tags 21 to 23. Like the other strings,
		/// they are written as length-prefixed UTF-8.
		/// </summary>
		[ProtoMember(21, IsRequired=false, Name="MissionUrl", DataFormat=DataFormat.Default), DefaultValue("")]
		public string MissionUrl
		{
			get
			{
				return this._MissionUrl;
			}
			set
			{
				this._MissionUrl = value;
			}
		}
		
		[ProtoMember(22, IsRequired=false, Name="PlayerAssassinGUID", DataFormat=DataFormat.Default), DefaultValue("")]
		public string PlayerAssassinGUID
		{
			get
			{
				return this._PlayerAssassinGUID;
			}
			set
			{
				this._PlayerAssassinGUID = value;
			}
		}
		
		[ProtoMember(23, IsRequired=false, Name="PlayerHirelingGUID", DataFormat=DataFormat.Default), DefaultValue("")]
		public string PlayerHirelingGUID
		{
			get
			{
				return this._PlayerHirelingGUID;
			}
			set
			{
				this._PlayerHirelingGUID = value;
			}
		}
		
		/// <summary>
		/// MissionKind uses tag 24, the highest number in this message, and any new member needs a
		/// tag number not already used here.
		/// </summary>
		[ProtoMember(24, IsRequired=false, Name="MissionKind", DataFormat=DataFormat.TwosComplement), DefaultValue(EMissionKind.Escort_EMissionKind)]
		public EMissionKind MissionKind
		{
			get
			{
				return this._MissionKind;
			}
			set
			{
				this._MissionKind = value;
			}
		}
		
		/// <summary>
		/// Unknown tags read from the wire are kept in the extension object, which is created when
		/// needed, and written out again. Data from a wider schema therefore survives a round trip
		/// through this class.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
