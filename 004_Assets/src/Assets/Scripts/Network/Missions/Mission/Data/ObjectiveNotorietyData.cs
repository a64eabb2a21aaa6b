/*
 * Notoriety objective: a maximum alert level, a number of seconds, a comparison operator and two
 * flags, round-tripped through ObjectiveNotorietyContent with the base fields nested. Nothing here
 * compares values or tracks time; the five settings are only carried between the editable object
 * and the message. The content constructor lets the base read its part first, then copies the five
 * values.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveNotorietyData : ObjectiveBaseData
	{
		public EAlertLevel MaxNotoriety;

		public int StayBelowSec;

		public bool ResetIfInvalidated;

		/// <summary>
		/// FailOnTransgression defaults to true and Comparer to LessEqual only for
		/// default-constructed objects. The content constructor replaces all five values with the
		/// message's, whatever they are.
		/// </summary>
		public bool FailOnTransgression = true;

		public ECompare Comparer = ECompare.LessEqual;

		public ObjectiveNotorietyData()
		{
		}

		public ObjectiveNotorietyData(ObjectiveNotorietyContent _objectiveNotorietyContent) : base(
			_objectiveNotorietyContent.ObjectiveBaseContent)
		{
			this.ResetIfInvalidated = _objectiveNotorietyContent.ResetIfInvalidated;
			this.Comparer = _objectiveNotorietyContent.Comparer;
			this.StayBelowSec = _objectiveNotorietyContent.StayBelowSec;
			this.MaxNotoriety = _objectiveNotorietyContent.MaxNotoriety;
			this.FailOnTransgression = _objectiveNotorietyContent.FailOnTransgression;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveNotorietyContent objectiveNotorietyContent = new ObjectiveNotorietyContent
			                                                      {
				                                                      Comparer = this.Comparer,
				                                                      FailOnTransgression = this.FailOnTransgression,
				                                                      MaxNotoriety = this.MaxNotoriety,
				                                                      ObjectiveBaseContent =
					                                                      (ObjectiveBaseContent) base.SerializeProto(),
				                                                      ResetIfInvalidated = this.ResetIfInvalidated,
				                                                      StayBelowSec = this.StayBelowSec
			                                                      };

			return objectiveNotorietyContent;
		}
	}
}
