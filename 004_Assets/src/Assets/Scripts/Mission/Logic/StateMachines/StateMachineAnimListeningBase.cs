/*
 * Lets a state machine wait for an animation on its own entity and then run a one-shot callback.
 * StartAnimationListening records a task type, layer and animator event type, then subscribes to
 * the entity's animation controller. The first match on that layer calls Trigger: either a
 * matching task exit or a matching animator event. Trigger unsubscribes and passes the task's
 * canceled flag to the callback, or false for animator events. Detach triggers any pending
 * callback before detaching.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	public abstract class StateMachineAnimListeningBase<T, TThis> : StateMachineUnityComponentListeningBase<T, TThis>, IAnimatorEventListener, IStateMachineAnimListening
		where T : IGameEntity, IStateMachinesCarrier
			where TThis : StateMachineBase<T, TThis>
	{
		/// <summary>
		/// Built once in the constructor so the same delegate instance is added and removed.
		/// </summary>
		private readonly EventHandler<AnimationTaskManager.AnimationTaskEventArgs> m_AnimationFinishedHandler;

		protected StateMachineAnimListeningBase(T _entity) : base(_entity)
		{
            m_AnimationFinishedHandler = TaskManager_AnimationTaskExited;
		}

		protected static void InitStateMachineAnimListeningBase()
		{
			InitStateMachineUnityComponentListeningBase();
		}

		private void TaskManager_AnimationTaskExited(object sender, AnimationTaskManager.AnimationTaskEventArgs e)
		{
			if ( e.AnimationTask.Layer == TargetLayer )
			{
				// Unknown acts as a wildcard that accepts any task type on the target layer.
				if ( TaskType == AnimationTaskType.Unknown || TaskType == e.AnimationTask.TaskType )
				{
					Trigger(e.Canceled);
				}
			}
		}

		/// <summary>
		/// Listening stops before the callback runs. Stopping clears it, so a later event cannot
		/// call it again.
		/// </summary>
		private void Trigger(bool _canceled)
		{
			Action<bool> delayStateAction = DelayStateAction;

			StopAnimationListening();

			if ( delayStateAction != null )
			{
				delayStateAction( _canceled );
			}
		}

		private AnimationTaskType TaskType { get; set; }
		private AnimationTaskManager.ELayer TargetLayer { get; set; }
		private AnimatorEventType? AnimatorEventType { get; set; }
		private Action<bool> DelayStateAction { get; set; }

		/// <summary>
		/// Returns StopAnimationListening so the caller can stop listening without the callback
		/// running.
		/// </summary>
		public Action StartAnimationListening(AnimationTaskType _taskType, AnimatorEventType _animatorEventType, AnimationTaskManager.ELayer _layer, Action<bool> _delayStateAction)
		{
			TaskType = _taskType;
			TargetLayer = _layer;
			DelayStateAction = _delayStateAction;

			Entity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited += m_AnimationFinishedHandler;

			AnimatorEventType = _animatorEventType;
			Entity.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);

			return StopAnimationListening;
		}
		
		public void StopAnimationListening()
		{
			TaskType = AnimationTaskType.Unknown;
			DelayStateAction = null;
			AnimatorEventType = null;

			Entity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited -= m_AnimationFinishedHandler;
			Entity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
		}

		/// <summary>
		/// Always returns false, so the event is never consumed and other listeners still receive
		/// it.
		/// </summary>
		public bool OnAnimatorEvent(AnimatorEvent _event)
		{
			if ( _event.Layer == (int) TargetLayer )
			{
				if ( AnimatorEventType != null && _event.Type == AnimatorEventType )
				{
					Trigger(false);
				}
			}

			return false;
		}

		public override void OnRegistered()
		{
			base.OnRegistered();

			DelayStateAction = null;
		}

		public override void Detach()
		{
			Trigger(false);

			base.Detach();
		}
	}
}
