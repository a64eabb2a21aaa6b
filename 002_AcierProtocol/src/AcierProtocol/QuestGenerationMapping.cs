/*
 * Root protobuf-net message for quest generation settings. It gathers the Strategy and
 * Configuration arrays, the reroll cap and two Resources cost blocks. Strategy, Configuration and
 * MinMaxRegion are nested in this partial class and serialize as part of this message. Wire
 * identity comes from the ProtoMember numbers, here 1, 2, 5, 6 and 7, so renaming properties
 * leaves stored data readable while changing a number does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	[Serializable, ProtoContract(Name=@"QuestGenerationMapping")]
	public partial class QuestGenerationMapping : IExtensible
	{
		private global::AcierProtocol.Resources _questsRerollCosts;
		private global::AcierProtocol.Resources _rankQuestRegenerationCosts;
		private QuestGenerationMapping.Strategy[] _strategies = new QuestGenerationMapping.Strategy[0];
		private QuestGenerationMapping.Configuration[] _configurations = new QuestGenerationMapping.Configuration[0];
		/// <summary>
		/// Starts at 1 to match the DefaultValue below, so a message without field 5 yields 1, and
		/// a cap of 1 is not written.
		/// </summary>
		private uint _maxNumberOfRerolls = (uint)1;
		[ProtoMember(1, Name=@"strategies", DataFormat=DataFormat.Default)]
		public QuestGenerationMapping.Strategy[] strategies
		{
			get { return this._strategies; }
			set { Array.Resize(ref this._strategies, value.Length); value.CopyTo(this._strategies, 0); }
		}

		[ProtoMember(2, Name=@"configurations", DataFormat=DataFormat.Default)]
		public QuestGenerationMapping.Configuration[] configurations
		{
			get { return this._configurations; }
			set { Array.Resize(ref this._configurations, value.Length); value.CopyTo(this._configurations, 0); }
		}

		[DefaultValue((uint)1),ProtoMember(5, IsRequired=false, Name=@"maxNumberOfRerolls", DataFormat=DataFormat.TwosComplement)]
		public uint maxNumberOfRerolls
		{
			get { return this._maxNumberOfRerolls; }
			set { this._maxNumberOfRerolls = value; }
		}

		[DefaultValue(null),ProtoMember(6, IsRequired=false, Name=@"questsRerollCosts", DataFormat=DataFormat.Default)]
		public global::AcierProtocol.Resources questsRerollCosts
		{
			get { return this._questsRerollCosts; }
			set { this._questsRerollCosts = value; }
		}

		[DefaultValue(null),ProtoMember(7, IsRequired=false, Name=@"rankQuestRegenerationCosts", DataFormat=DataFormat.Default)]
		public global::AcierProtocol.Resources rankQuestRegenerationCosts
		{
			get { return this._rankQuestRegenerationCosts; }
			set { this._rankQuestRegenerationCosts = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

	}
}
