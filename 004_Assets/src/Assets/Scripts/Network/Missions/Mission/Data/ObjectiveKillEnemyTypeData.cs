/*
 * Objective tied to an enemy type rather than to target IDs. It derives from the base objective,
 * not the target one, and stores a ForbidToKill flag, a TypeGuid string and a KillAmount, all
 * round-tripped through ObjectiveKillEnemyTypeContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveKillEnemyTypeData : ObjectiveBaseData
	{
		public bool ForbidToKill;

		/// <summary>
		/// A public field here, whereas the static get-in-range and parkour data hold their
		/// TypeGuid as a property. It is null after the default constructor and is written to the
		/// message as it stands.
		/// </summary>
		public string TypeGuid;

		public int KillAmount;

		public ObjectiveKillEnemyTypeData()
		{
		}

		public ObjectiveKillEnemyTypeData(ObjectiveKillEnemyTypeContent _objectiveKillEnemyTypeContent) : base(_objectiveKillEnemyTypeContent.ObjectiveBaseContent)
		{
			this.ForbidToKill = _objectiveKillEnemyTypeContent.ForbidToKill;
			this.TypeGuid = _objectiveKillEnemyTypeContent.TypeGuid;
			this.KillAmount = _objectiveKillEnemyTypeContent.KillAmount;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveKillEnemyTypeContent objectiveKillEnemyTypeContent = new ObjectiveKillEnemyTypeContent
			                                                {
				                                                ForbidToKill = this.ForbidToKill,
				                                                KillAmount = this.KillAmount,
				                                                ObjectiveBaseContent = (ObjectiveBaseContent) base.SerializeProto(),
				                                                TypeGuid = this.TypeGuid
			                                                };

			return objectiveKillEnemyTypeContent;
		}
	}
}
