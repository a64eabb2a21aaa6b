/*
 * Limit objective: a float limit of a given ELimitType plus three flags, round-tripped through
 * ObjectiveLimitContent with the base fields nested. No comparison is done here; the values are
 * only carried between this object and the message.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveLimitData : ObjectiveBaseData
	{
		public float Limit;

		public ELimitType LimitType;

		/// <summary>
		/// The message stores this value under the name Invert, not FlipComparer. Both the
		/// constructor and SerializeProto map between the two names, so renaming either side means
		/// updating both mappings.
		/// </summary>
		public bool FlipComparer;

		public bool InvertedResult;

		/// <summary>
		/// The default of true applies only to default-constructed objects; the content constructor
		/// takes the message value, including false.
		/// </summary>
		public bool PreventFailingOnIncrease = true;

		public ObjectiveLimitData()
		{
		}

		public ObjectiveLimitData(ObjectiveLimitContent _objectiveLimitContent) : base(_objectiveLimitContent.ObjectiveBaseContent)
		{
			this.Limit = _objectiveLimitContent.Limit;
			this.LimitType = _objectiveLimitContent.LimitType;
			this.FlipComparer = _objectiveLimitContent.Invert;
			this.InvertedResult = _objectiveLimitContent.InvertedResult;
			this.PreventFailingOnIncrease = _objectiveLimitContent.PreventFailingOnIncrease;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveLimitContent result = new ObjectiveLimitContent
			                               {
				                               Invert = this.FlipComparer,
				                               Limit = this.Limit,
				                               LimitType = this.LimitType,
				                               InvertedResult = this.InvertedResult,
				                               PreventFailingOnIncrease = this.PreventFailingOnIncrease,
				                               ObjectiveBaseContent = (ObjectiveBaseContent) base.SerializeProto()
			                               };

			return result;
		}
	}
}
