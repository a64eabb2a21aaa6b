/*
 * Loot objective layered on the target objective, adding one flag that is round-tripped through
 * ObjectiveLootContent. Its content constructor also asks the mission metadata manager for a
 * challenge description under this objective's ID and can adjust a base map-icon setting from it.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using Assets.Scripts.UI.LoadoutScreen;

	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveLootData : ObjectiveTargetData
	{
		public bool IdentityActivatesMapIcon;

		public ObjectiveLootData()
		{
		}

		public ObjectiveLootData(ObjectiveLootContent _objectiveLootContent) : base(_objectiveLootContent.ObjectiveTargetContent)
		{
			this.IdentityActivatesMapIcon = _objectiveLootContent.IdentityActivatesMapIcon;

			// This.ID is read after the base constructor has run, so it comes from the message. If
			// the description is both forced and hidden, border clamping of the map icon is turned
			// off. If there is no description, the base value is left as it is.
			UIMissionGoals.GoalData challengeDescription = Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.GetChallengeDescription(this.ID);
			if(challengeDescription != null)
			{
				bool forced = challengeDescription.Forced;
				bool hidden = challengeDescription.Hidden;

				if (forced && hidden)
				{
					this.ClampMapIconOnBorder = false;
				}
			}
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveLootContent objectiveLootContent = new ObjectiveLootContent
			                                {
																ObjectiveTargetContent = (ObjectiveTargetContent)base.SerializeProto(),
																IdentityActivatesMapIcon = this.IdentityActivatesMapIcon
			                                };

			return objectiveLootContent;
		}
	}
}
