/*
 * Identify objective layered on the target objective: a plain-sight flag, a minimum count, a
 * fail-if-target-dies flag that defaults to true, and a list of area IDs, all round-tripped
 * through ObjectiveIdentifyContent. Both constructors assign TargetAreas a list, and its setter is
 * private, so outside code can change its contents but cannot replace it.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System.Collections.Generic;

	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveIdentifyData : ObjectiveTargetData
	{
		public bool UsePlainSight;

		public int Minimum;

		public bool FailIfTargetDies = true;

		/// <summary>
		/// As a const it is shared by every instance, is never written to the message and cannot
		/// differ between objectives.
		/// </summary>
		public const float MaximumRangeSqr = 2500;

		public ObjectiveIdentifyData()
		{
			this.TargetAreas = new List<long>();
		}

		public ObjectiveIdentifyData(ObjectiveIdentifyContent _objectiveIdentifyContent) : base(_objectiveIdentifyContent.ObjectiveTargetContent)
		{
			this.FailIfTargetDies = _objectiveIdentifyContent.FailIfTargetDies;
			this.UsePlainSight = _objectiveIdentifyContent.UsePlainSight;
			this.Minimum = _objectiveIdentifyContent.Minimum;
			this.TargetAreas = new List<long>(_objectiveIdentifyContent.TargetAreas);
		}

		public List<long> TargetAreas { get; private set; }

		public override IExtensible SerializeProto()
		{
			ObjectiveIdentifyContent result = new ObjectiveIdentifyContent
			                                  {
				                                  FailIfTargetDies = this.FailIfTargetDies,
				                                  UsePlainSight = this.UsePlainSight,
				                                  Minimum = this.Minimum,
				                                  ObjectiveTargetContent = (ObjectiveTargetContent) base.SerializeProto()
			                                  };

			// AddRange returns the extended value, which is stored back on the message, so the
			// areas follow whatever the new message already held in that field.
			result.TargetAreas = result.TargetAreas.AddRange(this.TargetAreas);

			return result;
		}
	}
}
