/*
 * Abstract base for objectives aimed at specific objects. It holds the Targets list of IDs and
 * nests ObjectiveBaseContent inside ObjectiveTargetContent. Subclasses pass their nested target
 * content to this class and cast its SerializeProto result to ObjectiveTargetContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System.Collections.Generic;

	using global::AcierProtocol;

	using ProtoBuf;

	public abstract class ObjectiveTargetData : ObjectiveBaseData
	{
		protected ObjectiveTargetData()
		{
			this.Targets = new List<long>();
		}

		protected ObjectiveTargetData(ObjectiveTargetContent _objectiveTargetContent) : base(_objectiveTargetContent.ObjectiveBaseContent)
		{
			this.Targets = new List<long>(_objectiveTargetContent.Targets);
		}

		public List<long> Targets { get; private set; }

		public override IExtensible SerializeProto()
		{
			ObjectiveTargetContent objectiveTargetContent = new ObjectiveTargetContent
			{
				ObjectiveBaseContent = (ObjectiveBaseContent)base.SerializeProto()
			};

			// AddRange returns the extended value, which is stored back on the message.
			objectiveTargetContent.Targets = objectiveTargetContent.Targets.AddRange(this.Targets);

			return objectiveTargetContent;
		}
	}
}
