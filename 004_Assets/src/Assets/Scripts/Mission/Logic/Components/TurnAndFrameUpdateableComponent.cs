/*
 * Base for components that run on two schedules at once: one keyed by LogicMain.CurrentTurn and
 * one keyed by LogicMain.CurrentTime, each with its own last and next markers. Registration stamps
 * both last markers, leaves the next frame time at -1 and staggers the first turn by the entity
 * slot. Each DoTurnUpdate or DoFrameUpdate restamps only its own last marker and asks the helpers
 * for the next one.
 */
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.System;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class TurnAndFrameUpdateableComponent : UpdateableComponent, ITurnUpdateableComponent,
	                                                        IFrameUpdateableComponent
	{
		protected TurnAndFrameUpdateableComponent(IEntity _entity) : base(_entity)
		{
		}

		public int BucketTurnUpdateIntervalTurns
		{
			get { return this.ComputeBucketTurnUpdateIntervalTurns(); }
		}

		public virtual int TurnUpdateIntervalTurns
		{
			get { return 0; }
		}

		public int TurnUpdateOffsetTurns
		{
			get { return (int) Entity.Id.Slot; }
		}

		public int LastTurnUpdateTurn { get; private set; }

		public int NextTurnUpdateTurn { get; private set; }

		public int TurnsSinceTurnUpdate
		{
			get { return this.ComputeTurnsSinceTurnUpdate(); }
		}

		public float TimeSinceTurnUpdate
		{
			get { return this.ComputeTimeSinceTurnUpdate(); }
		}

		public virtual void DoTurnUpdate(int _deltaTurns)
		{
			LastTurnUpdateTurn = LogicMain.CurrentTurn;
			NextTurnUpdateTurn = this.ComputeNextTurnUpdateTurn();
		}

		public void ScheduleTurnUpdate(bool _resetLastTurnUpdateTurn)
		{
			// Pulls the next turn back by the slot offset. For example, slot 10 at turn 100 gives
			// 90, a turn already passed.
			NextTurnUpdateTurn = LogicMain.CurrentTurn - TurnUpdateOffsetTurns;
			if (_resetLastTurnUpdateTurn)
				LastTurnUpdateTurn = LogicMain.CurrentTurn;
		}

		public virtual float FrameUpdateIntervalSeconds
		{
			get { return 0; }
		}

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

		/// <summary>
		/// The reset flag defaults to false here, while FrameUpdateableComponent requires it.
		/// </summary>
		public void ScheduleFrameUpdate(bool _resetLastFrameUpdateTime = false)
		{
			NextFrameUpdateTime = -1;
			if (_resetLastFrameUpdateTime)
				LastFrameUpdateTime = LogicMain.CurrentTime;
		}

		public override void OnRegistered()
		{
			base.OnRegistered();

			LastFrameUpdateTime = LogicMain.CurrentTime;
			NextFrameUpdateTime = -1;

			LastTurnUpdateTurn = LogicMain.CurrentTurn;
			// Modulo binds tighter than addition, so the first turn is delayed by slot % 7. For
			// example, slot 10 registered at turn 100 gives 103.
			NextTurnUpdateTurn = LastTurnUpdateTurn + TurnUpdateOffsetTurns % 7;
		}
	}
}
