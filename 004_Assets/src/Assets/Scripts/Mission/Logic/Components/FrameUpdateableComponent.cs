/*
 * Base for components updated by elapsed time. Registration stamps the last update time and sets
 * the next one to -1. Each DoFrameUpdate stamps the current time and gets the next time from
 * FrameUpdateableHelper, which staggers entities within an interval by their Id slot.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class FrameUpdateableComponent : UpdateableComponent, IFrameUpdateableComponent
	{
		protected FrameUpdateableComponent(IEntity _entity) : base(_entity)
		{
		}

		public virtual float FrameUpdateIntervalSeconds
		{
			get { return 0; }
		}

		/// <summary>
		/// Slot divided by entity count. For example, slot 5 of 20 entities gives 0.25 of an
		/// interval.
		/// </summary>
		public float FrameUpdateOffsetPercent
		{
			get { return Entity.Id.Slot/(float) LogicMain.EntityManager.EntityCount; }
		}

		public float LastFrameUpdateTime { get; private set; }

		public float NextFrameUpdateTime { get; private set; }

		public int TurnsSinceFrameUpdate
		{
			get { return this.ComputeTurnsSinceFrameUpdate(); }
		}

		public float TimeSinceFrameUpdate
		{
			get { return this.ComputeTimeSinceFrameUpdate(); }
		}

		public virtual void DoFrameUpdate(float _deltaTime)
		{
			LastFrameUpdateTime = LogicMain.CurrentTime;
			NextFrameUpdateTime = this.ComputeNextFrameUpdateTime();
		}

		public override void OnRegistered()
		{
			base.OnRegistered();
			LastFrameUpdateTime = LogicMain.CurrentTime;
			NextFrameUpdateTime = -1;
		}

		public void ScheduleFrameUpdate(bool _resetLastFrameUpdateTime)
		{
			NextFrameUpdateTime = -1;
			if (_resetLastFrameUpdateTime)
				LastFrameUpdateTime = LogicMain.CurrentTime;
		}
	}
}
