/*
 * Abstract shared part of the stay-in-range objectives: a target ID, two timers in seconds and a
 * line-of-sight flag, stored in ObjectiveStayInRangeContent. The mobile and static subclasses wrap
 * that message in their own. It derives from the base objective, not the target one, so it has no
 * Targets list.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{

	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public abstract class ObjectiveStayInRangeData : ObjectiveBaseData
	{
		/// <summary>
		/// The initial values -2, 10 and -1 apply only to default-constructed objects; the content
		/// constructor overwrites all four fields from the message.
		/// </summary>
		public long TargetID = -2;

		public int TimerSeconds = 10;

		public int StayTimerSeconds = -1;

		public bool MaintainLineOfSight;

		protected ObjectiveStayInRangeData()
		{
		}

		protected ObjectiveStayInRangeData(ObjectiveStayInRangeContent _data) : base(_data.ObjectiveBaseContent)
		{
			this.TargetID = _data.TargetID;
			this.TimerSeconds = _data.TimerSeconds;
			this.StayTimerSeconds = _data.StayTimerSeconds;
			this.MaintainLineOfSight = _data.MaintainLineOfSight;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveStayInRangeContent objectiveStayInRangeContent = new ObjectiveStayInRangeContent
			                                {
				                                MaintainLineOfSight = this.MaintainLineOfSight, 
				                                ObjectiveBaseContent = (ObjectiveBaseContent)base.SerializeProto(), 
				                                StayTimerSeconds = this.StayTimerSeconds, 
				                                TargetID = this.TargetID, 
				                                TimerSeconds = this.TimerSeconds
			                                };

			return objectiveStayInRangeContent;
		}
	}
}
