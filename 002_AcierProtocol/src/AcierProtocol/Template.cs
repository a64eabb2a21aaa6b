/*
 * Lists the filters of a strategy template as a protobuf-net message nested in Strategy: arrays of
 * regions, eras, moods, difficulties, mission kinds and base objective types, plus story
 * conditions that each name a campaign and a mission. Every list starts empty, every setter copies
 * the incoming array into its own storage, and an empty list is absent from the wire. Enum lists
 * are written as varints of their numeric values, so renumbering an enum member changes how stored
 * data reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class QuestGenerationMapping
	{
		public partial class Strategy
		{
			[Serializable, ProtoContract(Name=@"Template")]
			public partial class Template : IExtensible
			{
				private ERegion[] _regions = new ERegion[0];
				[ProtoMember(1, Name=@"regions", DataFormat=DataFormat.TwosComplement)]
				public ERegion[] regions
				{
					get { return this._regions; }
					// A null value throws NullReferenceException at value.Length; assign an empty
					// array to clear the list.
					set { Array.Resize(ref this._regions, value.Length); value.CopyTo(this._regions, 0); }
				}

				private EEra[] _eras = new EEra[0];
				[ProtoMember(2, Name=@"eras", DataFormat=DataFormat.TwosComplement)]
				public EEra[] eras
				{
					get { return this._eras; }
					set { Array.Resize(ref this._eras, value.Length); value.CopyTo(this._eras, 0); }
				}

				private EMood[] _moods = new EMood[0];
				[ProtoMember(3, Name=@"moods", DataFormat=DataFormat.TwosComplement)]
				public EMood[] moods
				{
					get { return this._moods; }
					set { Array.Resize(ref this._moods, value.Length); value.CopyTo(this._moods, 0); }
				}

				private int[] _difficulties = new int[0];
				/// <summary>
				/// Difficulties are plain integers with no range check, and negative values are
				/// stored and serialized as given, each taking ten bytes as a two's-complement
				/// varint.
				/// </summary>
				[ProtoMember(4, Name=@"difficulties", DataFormat=DataFormat.TwosComplement)]
				public int[] difficulties
				{
					get { return this._difficulties; }
					set { Array.Resize(ref this._difficulties, value.Length); value.CopyTo(this._difficulties, 0); }
				}

				private EMissionKind[] _missionKinds = new EMissionKind[0];
				[ProtoMember(5, Name=@"missionKinds", DataFormat=DataFormat.TwosComplement)]
				public EMissionKind[] missionKinds
				{
					get { return this._missionKinds; }
					set { Array.Resize(ref this._missionKinds, value.Length); value.CopyTo(this._missionKinds, 0); }
				}

				private EObjectiveType[] _baseObjectiveTypes = new EObjectiveType[0];
				[ProtoMember(6, Name=@"baseObjectiveTypes", DataFormat=DataFormat.TwosComplement)]
				public EObjectiveType[] baseObjectiveTypes
				{
					get { return this._baseObjectiveTypes; }
					set { Array.Resize(ref this._baseObjectiveTypes, value.Length); value.CopyTo(this._baseObjectiveTypes, 0); }
				}

				/// <summary>
				/// The StoryCondition type is nested in Template and declared at the end of this
				/// file.
				/// </summary>
				private Strategy.Template.StoryCondition[] _storyConditions = new Strategy.Template.StoryCondition[0];
				[ProtoMember(7, Name=@"storyConditions", DataFormat=DataFormat.Default)]
				public Strategy.Template.StoryCondition[] storyConditions
				{
					get { return this._storyConditions; }
					set { Array.Resize(ref this._storyConditions, value.Length); value.CopyTo(this._storyConditions, 0); }
				}

				private IExtension extensionObject;
				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
					=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

				[Serializable, ProtoContract(Name=@"StoryCondition")]
				public partial class StoryCondition : IExtensible
				{
					/// <summary>
					/// Both campaignId and missionName are omitted when they hold their declared
					/// default, and no check ties the mission to the campaign.
					/// </summary>
					private string _campaignId = "";
					[DefaultValue(""),ProtoMember(1, IsRequired=false, Name=@"campaignId", DataFormat=DataFormat.Default)]
					public string campaignId
					{
						get { return this._campaignId; }
						set { this._campaignId = value; }
					}

					private string _missionName = "";
					[DefaultValue(""),ProtoMember(2, IsRequired=false, Name=@"missionName", DataFormat=DataFormat.Default)]
					public string missionName
					{
						get { return this._missionName; }
						set { this._missionName = value; }
					}

					private IExtension extensionObject;
					IExtension IExtensible.GetExtensionObject(bool createIfMissing)
						=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

				}
			}
		}
	}
}
