/*
 * Base for components updated by turn count. Registration records the current turn and delays the
 * first update by the entity slot modulo 7. Each DoTurnUpdate records the turn and asks a helper
 * for the next one. ScheduleTurnUpdate moves the next turn back by the slot.
 */
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.System;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class TurnUpdateableComponent : UpdateableComponent, ITurnUpdateableComponent
	{
		protected TurnUpdateableComponent(IEntity _entity) : base(_entity)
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

		public override void OnRegistered()
		{
			base.OnRegistered();
			LastTurnUpdateTurn = LogicMain.CurrentTurn;
			// Because % applies before +, slot 10 registered at turn 100 gets its first update at
			// turn 103.
			NextTurnUpdateTurn = LastTurnUpdateTurn + this.TurnUpdateOffsetTurns % 7;
		}

		public void ScheduleTurnUpdate(bool _resetLastTurnUpdateTurn)
		{
			NextTurnUpdateTurn = LogicMain.CurrentTurn - TurnUpdateOffsetTurns;
			if (_resetLastTurnUpdateTurn)
				LastTurnUpdateTurn = LogicMain.CurrentTurn;
		}
	}
}
