/*
 * Escort settings layered on the target objective: an area radius, a maximum survival time in
 * seconds, an enemy cap and a delay before patrol resumes. Each of the four is round-tripped
 * through ObjectiveEscortContent. The content constructor hands the nested target content to the
 * base and then copies the four values. SerializeProto does the reverse and nests the base
 * message.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveEscortData : ObjectiveTargetData
	{
		/// <summary>
		/// The defaults 10, 15, 6 and 3 apply only to objects built with the default constructor.
		/// The content constructor replaces all four with whatever the message holds, zeros
		/// included.
		/// </summary>
		public float EscortAreaRadius = 10f;

		public int MaxSurviveDurationSec = 15;

		public int EnemyCountCap = 6;

		public int ResumePatrolDelaySec = 3;

		public ObjectiveEscortData()
		{
		}

		public ObjectiveEscortData(ObjectiveEscortContent _objectiveEscortContent) : base(_objectiveEscortContent.ObjectiveTargetContent)
		{
			this.EscortAreaRadius = _objectiveEscortContent.EscortAreaRadius;
			this.MaxSurviveDurationSec = _objectiveEscortContent.MaxSurviveDurationSec;
			this.ResumePatrolDelaySec = _objectiveEscortContent.ResumePatrolDelaySec;
			this.EnemyCountCap = _objectiveEscortContent.EnemyCountCap;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveEscortContent objectiveEscortContent = new ObjectiveEscortContent
			                                                {
				                                                EnemyCountCap = this.EnemyCountCap,
				                                                EscortAreaRadius = this.EscortAreaRadius,
				                                                MaxSurviveDurationSec = this.MaxSurviveDurationSec,
				                                                ObjectiveTargetContent =
					                                                (ObjectiveTargetContent) base.SerializeProto(),
				                                                ResumePatrolDelaySec = this.ResumePatrolDelaySec
			                                                };

			return objectiveEscortContent;
		}
	}
}
