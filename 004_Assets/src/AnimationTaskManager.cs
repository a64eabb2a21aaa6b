/*
 * Keeps one ordered task list per animator layer for a single character and passes task and state
 * enter/exit notifications to C# events and to per-layer listeners. The first entry of a layer's
 * list is its current task: it is the only one ticked by OnUpdate, checked by CanCancel and
 * replaced by CreateAnimationTask. A static table, indexed by task type, gives each type its layer
 * and parameters template, so a task's type decides which list it joins. Listeners ask to be
 * dropped by returning true from their callback. Resetting a layer disposes its tasks and
 * listeners.
 */
using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.CharacterData;
using SharedBaseLib.Core;
using SolraDor.Debug;
using UnityEngine;

public class AnimationTaskManager
{
	/// <summary>
	/// Set once in the constructor; supplies the Animator whose layer count sizes every per-layer
	/// array, plus the entity id used in the forced-cancel message.
	/// </summary>
	private AnimationController m_AnimationController;

	/// <summary>
	/// Indexed by (int)ELayer. Index 0 of each list is the current task. AddAnimationTask appends
	/// further entries, which are drawn in gizmos and readable by index but not updated.
	/// </summary>
	private readonly BBList<AnimationTaskBase>[] m_CurrentTasks;

	/// <summary>
	/// Built once over the same list objects, so GetCurrentTasks hands out live read-only views
	/// without allocating per call.
	/// </summary>
	private readonly ReadOnlyCollection<AnimationTaskBase>[] m_CurrentTasksAccessors;

	/// <summary>
	/// A listener stays registered until it is unregistered, until its callback returns true, or
	/// until its layer is reset.
	/// </summary>
	private readonly BBList<IAnimationTaskEventListener>[] m_taskEventListeners;

	private readonly BBList<IAnimationStateEventListener>[] m_stateEventListeners;

	/// <summary>
	/// Indexed by (int)AnimationTaskType. Slots the static constructor does not assign stay null,
	/// and GetLayer on such a type dereferences null.
	/// </summary>
	private static readonly AnimationTaskProperties[] s_AnimationTaskProperties = new AnimationTaskProperties[90];

	/// <summary>
	/// One instance is reused for every state notification. Handlers must not keep it, because its
	/// fields are overwritten on the next call and AnimationState is nulled after each dispatch.
	/// </summary>
	private AnimationStateEventArgs m_AnimationStateEvent = new AnimationStateEventArgs();

	/// <summary>
	/// Reused the same way for task notifications; AnimationTask is nulled once dispatch finishes.
	/// </summary>
	private AnimationTaskEventArgs m_AnimationTaskEventArgs = new AnimationTaskEventArgs();

	public ICharacterDefinition CharacterDefinition
	{
		get
		{
			return m_AnimationController.CharacterDefinition;
		}
	}

	public AnimationController AnimationController
	{
		get
		{
			return m_AnimationController;
		}
		private set
		{
			m_AnimationController = value;
		}
	}

	/// <summary>
	/// Loops run up to this count, and ELayer values are cast straight to array indices, so any
	/// layer passed in must be below it.
	/// </summary>
	public int LayerCount { get; private set; }

	public AnimationTaskManager(AnimationController _controller)
	{
		AnimationController = _controller;

		// An animator that reports no layers is rebound once before the count is read. If it still
		// reports zero, every array is empty and any per-layer call goes out of range.
		if (AnimationController.Animator.layerCount == 0)
		{
			AnimationController.Animator.Rebind();
		}
		
		LayerCount = AnimationController.Animator.layerCount;
		m_CurrentTasks = new BBList<AnimationTaskBase>[AnimationController.Animator.layerCount];
		m_CurrentTasksAccessors = new ReadOnlyCollection<AnimationTaskBase>[AnimationController.Animator.layerCount];
		m_taskEventListeners = new BBList<IAnimationTaskEventListener>[AnimationController.Animator.layerCount];
		m_stateEventListeners = new BBList<IAnimationStateEventListener>[AnimationController.Animator.layerCount];
		for (int i = 0; i < m_CurrentTasks.Length; i++)
		{
			m_CurrentTasks[i] = new BBList<AnimationTaskBase>();
			// Wraps the list created just above, so the view reflects later Add and Remove calls
			// on it.
			m_CurrentTasksAccessors[i] = new ReadOnlyCollection<AnimationTaskBase>(m_CurrentTasks[i]);
			m_stateEventListeners[i] = new BBList<IAnimationStateEventListener>();
			m_taskEventListeners[i] = new BBList<IAnimationTaskEventListener>();
		}
	}

	/// <summary>
	/// Each task type's properties go in the slot equal to its enum value. Assignment order does
	/// not matter; only the index does.
	/// </summary>
	static AnimationTaskManager()
	{
		s_AnimationTaskProperties[0] = AnimationTaskAssassinateLeapInstigator.Properties;
		s_AnimationTaskProperties[1] = AnimationTaskAssassinateLeapTarget.Properties;
		s_AnimationTaskProperties[2] = AnimationTaskAssassinateStealthInstigator.Properties;
		s_AnimationTaskProperties[3] = AnimationTaskAssassinateStealthTarget.Properties;
		s_AnimationTaskProperties[4] = AnimationTaskAssassinateAirInstigator.Properties;
		s_AnimationTaskProperties[5] = AnimationTaskAssassinateAirTarget.Properties;
		s_AnimationTaskProperties[6] = AnimationTaskBalance.Properties;
		s_AnimationTaskProperties[7] = AnimationTaskBenchEnter.Properties;
		s_AnimationTaskProperties[8] = AnimationTaskBenchExit.Properties;
		s_AnimationTaskProperties[9] = AnimationTaskBenchIdle.Properties;
		s_AnimationTaskProperties[10] = AnimationTaskBenchKillInstigator.Properties;
		s_AnimationTaskProperties[11] = AnimationTaskBenchKillTarget.Properties;
		s_AnimationTaskProperties[13] = AnimationTaskClimb.Properties;
		s_AnimationTaskProperties[14] = AnimationTaskClimbRebound.Properties;
		s_AnimationTaskProperties[17] = AnimationTaskCodex.Properties;
		s_AnimationTaskProperties[18] = AnimationTaskCombat.Properties;
		s_AnimationTaskProperties[63] = Assets.Scripts.Animation.Tasks.AnimationTaskGetHit.Properties;
		s_AnimationTaskProperties[19] = AnimationTaskPlayerMoveTo.Properties;
		s_AnimationTaskProperties[20] = AnimationTaskDead.Properties;
		s_AnimationTaskProperties[21] = AnimationTaskHayStackEnter.Properties;
		s_AnimationTaskProperties[22] = AnimationTaskHayStackExit.Properties;
		s_AnimationTaskProperties[23] = AnimationTaskHayStackIdle.Properties;
		s_AnimationTaskProperties[24] = AnimationTaskHayStackKillInstigator.Properties;
		s_AnimationTaskProperties[25] = AnimationTaskHayStackKillTarget.Properties;
		s_AnimationTaskProperties[26] = AnimationTaskIdle.Properties;
		s_AnimationTaskProperties[27] = AnimationTaskJumpDown.Properties;
		s_AnimationTaskProperties[28] = AnimationTaskJumpDownAnywhere.Properties;
		s_AnimationTaskProperties[29] = AnimationTaskJumpHorizontal.Properties;
		s_AnimationTaskProperties[31] = AnimationTaskLeapOfFaith.Properties;
		s_AnimationTaskProperties[15] = AnimationTaskRunPassOver.Properties;
		s_AnimationTaskProperties[16] = AnimationTaskRunPassOverDown.Properties;
		s_AnimationTaskProperties[30] = AnimationTaskParkourSequence.Properties;
		s_AnimationTaskProperties[32] = AnimationTaskMoveTo.Properties;
		s_AnimationTaskProperties[36] = Assets.Scripts.Animation.Tasks.AnimationTaskDoctor.Properties;
		s_AnimationTaskProperties[37] = Assets.Scripts.Animation.Tasks.AnimationTaskHealAtDoctor.Properties;
		s_AnimationTaskProperties[78] = Assets.Scripts.Animation.Tasks.AnimationTaskDeployBomb.Properties;
		s_AnimationTaskProperties[79] = Assets.Scripts.Animation.Tasks.AnimationTaskThrowSand.Properties;
		s_AnimationTaskProperties[80] = AnimationTaskThrowSandReaction.Properties;
		s_AnimationTaskProperties[38] = Assets.Scripts.Animation.Tasks.AnimationTaskUnsheathWeapon.Properties;
		s_AnimationTaskProperties[39] = Assets.Scripts.Animation.Tasks.AnimationTaskSheathWeapon.Properties;
		s_AnimationTaskProperties[40] = AnimationTaskUnsheathBow.Properties;
		s_AnimationTaskProperties[41] = Assets.Scripts.Animation.Tasks.AnimationTaskSheathBow.Properties;
		s_AnimationTaskProperties[44] = Assets.Scripts.Animation.Tasks.AnimationTaskAimWithBow.Properties;
		s_AnimationTaskProperties[45] = Assets.Scripts.Animation.Tasks.AnimationTaskAimWithCrossbow.Properties;
		s_AnimationTaskProperties[49] = AnimationTaskInteractWithObject.Properties;
		s_AnimationTaskProperties[42] = Assets.Scripts.Animation.Tasks.AnimationTaskUnsheathCrossbow.Properties;
		s_AnimationTaskProperties[43] = Assets.Scripts.Animation.Tasks.AnimationTaskSheathCrossbow.Properties;
		s_AnimationTaskProperties[50] = AnimationTaskStunned.Properties;
		s_AnimationTaskProperties[51] = AnimationTaskStunningStrikeReaction.Properties;
		s_AnimationTaskProperties[52] = AnimationTaskKnockdowned.Properties;
		s_AnimationTaskProperties[53] = Assets.Scripts.Animation.Tasks.AnimationTaskGreedy.Properties;
		s_AnimationTaskProperties[54] = Assets.Scripts.Animation.Tasks.AnimationTaskStickyBombPanic.Properties;
		s_AnimationTaskProperties[60] = AnimationTaskSmokeBombReaction.Properties;
		s_AnimationTaskProperties[61] = Assets.Scripts.Animation.Tasks.AnimationTaskDagger.Properties;
		s_AnimationTaskProperties[62] = Assets.Scripts.Animation.Tasks.AnimationTaskSurgeOfFury.Properties;
		s_AnimationTaskProperties[33] = AnimationTaskNpcBenchIdle.Properties;
		s_AnimationTaskProperties[34] = AnimationTaskNpcTurning.Properties;
		s_AnimationTaskProperties[35] = AnimationTaskPlayerTurning.Properties;
		s_AnimationTaskProperties[55] = AnimationTaskLureReaction.Properties;
		s_AnimationTaskProperties[57] = AnimationTaskDismiss.Properties;
		s_AnimationTaskProperties[58] = AnimationTaskPushInstigator.Properties;
		s_AnimationTaskProperties[59] = AnimationTaskPushTarget.Properties;
		s_AnimationTaskProperties[66] = AnimationTaskThrowSmokeBomb.Properties;
		s_AnimationTaskProperties[70] = AnimationTaskThrowCoins.Properties;
		s_AnimationTaskProperties[67] = Assets.Scripts.Animation.Tasks.AnimationTaskMissionDeliverInstigator.Properties;
		s_AnimationTaskProperties[68] = Assets.Scripts.Animation.Tasks.AnimationTaskMissionDeliverTarget.Properties;
		s_AnimationTaskProperties[69] = AnimationTaskSplinterBomb.Properties;
		s_AnimationTaskProperties[71] = Assets.Scripts.Animation.Tasks.AnimationTaskFanOfKnives.Properties;
		s_AnimationTaskProperties[46] = Assets.Scripts.Animation.Tasks.AnimationTaskCourtesanSeduce.Properties;
		s_AnimationTaskProperties[47] = Assets.Scripts.Animation.Tasks.AnimationTaskSpecialSeduce.Properties;
		s_AnimationTaskProperties[48] = Assets.Scripts.Animation.Tasks.AnimationTaskEnemySeduced.Properties;
		s_AnimationTaskProperties[72] = AnimationTaskRooftopGardenEnter.Properties;
		s_AnimationTaskProperties[73] = AnimationTaskRooftopGardenIdle.Properties;
		s_AnimationTaskProperties[74] = AnimationTaskRooftopGardenExit.Properties;
		s_AnimationTaskProperties[75] = AnimationTaskRooftopGardenKillInstigator.Properties;
		s_AnimationTaskProperties[76] = AnimationTaskRooftopGardenKillTarget.Properties;
		s_AnimationTaskProperties[77] = AnimationTaskCapturedNpc.Properties;
		s_AnimationTaskProperties[56] = Assets.Scripts.Animation.Tasks.AnimationTaskPokeIntoHaystack.Properties;
		s_AnimationTaskProperties[81] = Assets.Scripts.Animation.Tasks.AnimationTaskHitEscortee.Properties;
		s_AnimationTaskProperties[82] = Assets.Scripts.Animation.Tasks.AnimationTaskThreat.Properties;
		s_AnimationTaskProperties[83] = Assets.Scripts.Animation.Tasks.AnimationTaskPigeonDelivery.Properties;
		s_AnimationTaskProperties[84] = Assets.Scripts.Animation.Tasks.AnimationTaskDieFromFall.Properties;
		s_AnimationTaskProperties[85] = AnimationTaskBlackjackInstigator.Properties;
		s_AnimationTaskProperties[86] = AnimationTaskBlackjackTarget.Properties;
		s_AnimationTaskProperties[87] = AnimationTaskStrafe.Properties;
		s_AnimationTaskProperties[88] = Assets.Scripts.Animation.Tasks.AnimationTaskHoldCombatIdle.Properties;
		s_AnimationTaskProperties[64] = Assets.Scripts.Animation.Tasks.AnimationTaskExecuteOnGround.Properties;
		s_AnimationTaskProperties[65] = Assets.Scripts.Animation.Tasks.AnimationTaskGetExecutedOnGround.Properties;
	}

	/// <summary>
	/// Cancels and replaces the current task even when it is already of the same type.
	/// </summary>
	internal bool CreateAnimationTask<TTask>(AnimationTaskType _type) where TTask : AnimationTaskBase, new()
	{
		return CreateAnimationTask<TTask>(_type, true);
	}

	/// <summary>
	/// Returns whether the layer ends up running a task of _type. With Idle current and _type
	/// Combat, a cancelable Idle is cancelled, a new TTask is added, and the result is true. With
	/// Combat current and _cancelSameType false, nothing changes and the result is true. If the
	/// current task refuses to cancel, nothing is added, and the result is whether it was already
	/// of _type. Cancelling resets the whole layer, so the new task becomes its only entry.
	/// </summary>
	internal bool CreateAnimationTask<TTask>(AnimationTaskType _type, bool _cancelSameType) where TTask : AnimationTaskBase, new()
	{
		ELayer layer = GetLayer(_type);
		bool isCurrentType = GetCurrentTaskType(layer) == _type;
		if ((_cancelSameType || !isCurrentType) && CancelCurrentTask(layer))
		{
			// The list is chosen from the new task's own TaskType, not from _type, so the two must
			// map to the same layer for the new task to be the one checked above.
			AddAnimationTask(new TTask());
			isCurrentType = true;
		}
		return isCurrentType;
	}

	public static AnimationTaskProperties GetProperties(AnimationTaskType _type)
	{
		// No range check: a value outside 0..89 throws IndexOutOfRangeException, and an unassigned
		// slot returns null.
		return s_AnimationTaskProperties[(int)_type];
	}

	public static ELayer GetLayer(AnimationTaskType _type)
	{
		return GetProperties(_type).Layer;
	}

	public static T GetParameters<T>(AnimationTaskType _type) where T : AnimationTaskParameters
	{
		// The object cast allows an unconstrained downcast. A template of another type throws
		// InvalidCastException, and a null template comes back as null.
		return (T)(object)GetProperties(_type).ParametersTemplate;
	}

	public void RegisterTaskEventListener(IAnimationTaskEventListener _listener, ELayer _layer)
	{
		m_taskEventListeners[(int)_layer].Add(_listener);
	}

	public void UnregisterTaskEventListener(IAnimationTaskEventListener _listener, ELayer _layer)
	{
		m_taskEventListeners[(int)_layer].Remove(_listener);
	}

	public void RegisterStateEventListener(IAnimationStateEventListener _listener, ELayer _layer)
	{
		m_stateEventListeners[(int)_layer].Add(_listener);
	}

	public void UnregisterStateEventListener(IAnimationStateEventListener _listener, ELayer _layer)
	{
		m_stateEventListeners[(int)_layer].Remove(_listener);
	}

	public void Detach()
	{
		// Resets every layer, disposing its tasks and listeners. Subscribers to the public events
		// are kept.
		Reset();
	}

	public void AddAnimationTask(AnimationTaskBase _task)
	{
		// The task is appended, so it becomes current only if the layer was empty. No enter
		// notification is sent here.
		int layer = (int)GetLayer(_task.TaskType);
		m_CurrentTasks[layer].Add(_task);
	}

	public ReadOnlyCollection<AnimationTaskBase> GetCurrentTasks(ELayer _layer)
	{
		return m_CurrentTasksAccessors[(int)_layer];
	}

	public AnimationTaskBase GetCurrentTask(ELayer _layer)
	{
		// Returns the first entry, or null for an empty layer.
		int layer = (int)_layer;
		AnimationTaskBase result = null;
		if (m_CurrentTasks[layer].Count > 0)
		{
			result = m_CurrentTasks[layer][0];
		}
		return result;
	}

	public void OnAnimationStateEnter(AnimationStateBase _animationState, AnimationTaskBase _animationTask)
	{
		// Returns early when there is no event subscriber and no listener on the task's layer, so
		// the shared args are not touched. The layer comes from the task's own Layer property.
		if (this.AnimationStateEntered == null && m_stateEventListeners[(int)_animationTask.Layer].Count == 0)
		{
			return;
		}
		m_AnimationStateEvent.AnimationState = _animationState;
		m_AnimationStateEvent.ChangeType = EChangeType.Entered;
		m_AnimationStateEvent.AnimationTask = _animationTask;
		if (this.AnimationStateEntered != null)
		{
			this.AnimationStateEntered(this, m_AnimationStateEvent);
		}
		// Count is re-read on each pass, so listeners added during dispatch are called as well.
		// When a callback returns true, the listener is disposed and removed, and i steps back so
		// the next one is not skipped. With [A,B,C], if A returns true, B moves to index 0 and is
		// checked next.
		for (int i = 0; i < m_stateEventListeners[(int)_animationTask.Layer].Count; i++)
		{
			if (m_stateEventListeners[(int)_animationTask.Layer][i].OnAnimationStateEvent(m_AnimationStateEvent))
			{
				m_stateEventListeners[(int)_animationTask.Layer][i].Dispose();
				m_stateEventListeners[(int)_animationTask.Layer].RemoveAt(i);
				i--;
			}
		}
		// AnimationTask is left set here; only the state reference is cleared.
		m_AnimationStateEvent.AnimationState = null;
	}

	public void OnAnimationStateExit(AnimationStateBase _animationState, AnimationTaskBase _animationTask, bool _canceled)
	{
		if (this.AnimationStateExited == null && m_stateEventListeners[(int)_animationTask.Layer].Count == 0)
		{
			return;
		}
		m_AnimationStateEvent.AnimationState = _animationState;
		// One callback serves both outcomes; ChangeType tells a cancelled exit from a normal one.
		m_AnimationStateEvent.ChangeType = (_canceled ? EChangeType.Canceled : EChangeType.Exited);
		m_AnimationStateEvent.AnimationTask = _animationTask;
		if (this.AnimationStateExited != null)
		{
			this.AnimationStateExited(this, m_AnimationStateEvent);
		}
		for (int i = 0; i < m_stateEventListeners[(int)_animationTask.Layer].Count; i++)
		{
			if (m_stateEventListeners[(int)_animationTask.Layer][i].OnAnimationStateEvent(m_AnimationStateEvent))
			{
				m_stateEventListeners[(int)_animationTask.Layer][i].Dispose();
				m_stateEventListeners[(int)_animationTask.Layer].RemoveAt(i);
				i--;
			}
		}
		m_AnimationStateEvent.AnimationState = null;
	}

	public void OnAnimationTaskEnter(AnimationTaskBase _animationTask)
	{
		// Event subscribers are notified before the per-layer listeners, as in the state methods.
		if (this.AnimationTaskEntered == null && m_taskEventListeners[(int)_animationTask.Layer].Count == 0)
		{
			return;
		}
		m_AnimationTaskEventArgs.AnimationTask = _animationTask;
		m_AnimationTaskEventArgs.ChangeType = EChangeType.Entered;
		m_AnimationTaskEventArgs.Canceled = false;
		if (this.AnimationTaskEntered != null)
		{
			this.AnimationTaskEntered(this, m_AnimationTaskEventArgs);
		}
		for (int i = 0; i < m_taskEventListeners[(int)_animationTask.Layer].Count; i++)
		{
			if (m_taskEventListeners[(int)_animationTask.Layer][i].OnAnimationTaskEvent(m_AnimationTaskEventArgs))
			{
				m_taskEventListeners[(int)_animationTask.Layer][i].Dispose();
				m_taskEventListeners[(int)_animationTask.Layer].RemoveAt(i);
				i--;
			}
		}
		m_AnimationTaskEventArgs.AnimationTask = null;
	}

	public void OnAnimationTaskExit(AnimationTaskBase _animationTask, bool _canceled)
	{
		// The task is removed from its layer's list before anyone is notified, so handlers no
		// longer see it as current.
		int layer = (int)_animationTask.Layer;
		if (m_CurrentTasks[layer].Count > 0)
		{
			m_CurrentTasks[layer].Remove(_animationTask);
		}
		BBList<IAnimationTaskEventListener> taskEventListeners = m_taskEventListeners[layer];
		// Unlike the enter path, the count is captured once and decremented on each removal.
		// Listeners appended during this dispatch are not called until the next notification.
		int count = taskEventListeners.Count;
		if (this.AnimationTaskExited == null && count == 0)
		{
			// The task is disposed on both paths, after any notifications, so handlers still
			// receive a live task.
			_animationTask.OnDispose();
			return;
		}
		m_AnimationTaskEventArgs.AnimationTask = _animationTask;
		m_AnimationTaskEventArgs.ChangeType = (_canceled ? EChangeType.Canceled : EChangeType.Exited);
		m_AnimationTaskEventArgs.Canceled = _canceled;
		if (this.AnimationTaskExited != null)
		{
			this.AnimationTaskExited(this, m_AnimationTaskEventArgs);
		}
		for (int i = 0; i < count; i++)
		{
			IAnimationTaskEventListener animationTaskEventListener = taskEventListeners[i];
			if (animationTaskEventListener.OnAnimationTaskEvent(m_AnimationTaskEventArgs))
			{
				animationTaskEventListener.Dispose();
				taskEventListeners.RemoveAt(i);
				i--;
				count--;
			}
		}
		_animationTask.OnDispose();
		m_AnimationTaskEventArgs.AnimationTask = null;
	}

	/// <summary>
	/// When _startIdle is true, an idle task is created only after a successful cancel.
	/// </summary>
	public bool CancelCurrentTask(ELayer _layer, bool _startIdle = false)
	{
		return CancelCurrentTaskInternal(_layer, _startIdle, false);
	}

	/// <summary>
	/// Reports success even when the current task refuses cancellation, which then disposes it
	/// through the layer reset instead.
	/// </summary>
	public bool CancelCurrentTaskForced(ELayer _layer)
	{
		return CancelCurrentTaskInternal(_layer, false, true);
	}

	public void OnUpdate()
	{
		Profiling.Start("AnimationTaskManager::OnUpdate");
		BBList<AnimationTaskBase> bBList = null;
		// Only the first task of each layer is ticked; queued entries wait.
		for (int i = 0; i < LayerCount; i++)
		{
			bBList = m_CurrentTasks[i];
			if (bBList.Count > 0)
			{
				bBList[0].OnUpdate();
			}
		}
		Profiling.Stop();
	}

	public void OnDrawGizmos()
	{
		for (int i = 0; i < LayerCount; i++)
		{
			// Unlike OnUpdate, this draws every task in the layer, not just the current one.
			for (int j = 0; j < GetTaskCount((ELayer)i); j++)
			{
				m_CurrentTasks[i][j].OnDrawGizmos();
			}
		}
	}

	public AnimationTaskType GetCurrentTaskType(ELayer _layer)
	{
		// Unknown means the layer is empty.
		AnimationTaskType result = AnimationTaskType.Unknown;
		if (GetTaskCount(_layer) > 0)
		{
			result = m_CurrentTasks[(int)_layer][0].TaskType;
		}
		return result;
	}

	public AnimationTaskType GetLastTaskType(ELayer _layer)
	{
		AnimationTaskType result = AnimationTaskType.Unknown;
		if (GetTaskCount(_layer) > 0)
		{
			// Reads the most recently appended entry; equals the current type when the layer holds
			// one task.
			result = m_CurrentTasks[(int)_layer][GetTaskCount(_layer) - 1].TaskType;
		}
		return result;
	}

	public int GetTaskCount(ELayer _layer)
	{
		return m_CurrentTasks[(int)_layer].Count;
	}

	public AnimationTaskType GetTaskType(int _idx, ELayer _layer)
	{
		// No bounds check; the caller must keep _idx below GetTaskCount.
		return m_CurrentTasks[(int)_layer][_idx].TaskType;
	}

	public bool IsCurrentTaskCancelable(ELayer _layer)
	{
		// An empty layer counts as cancelable, matching CancelCurrentTaskInternal, which succeeds
		// when there is nothing to cancel.
		bool result = true;
		if (GetTaskCount(_layer) > 0)
		{
			result = m_CurrentTasks[(int)_layer][0].CanCancel();
		}
		return result;
	}

	private bool CancelCurrentTaskInternal(ELayer _layer, bool _startIdle, bool _forceSuccess)
	{
		// Starts true, so an empty layer reports success and may still get an idle task.
		bool success = true;
		int layer = (int)_layer;
		if (GetTaskCount(_layer) > 0)
		{
			AnimationTaskBase animationTaskBase = m_CurrentTasks[layer][0];
			if (animationTaskBase.CanCancel())
			{
				// Removed before Reset so that Reset does not dispose it. It gets OnExit(true)
				// instead, while the other tasks in the layer are just disposed.
				m_CurrentTasks[layer].RemoveAt(0);
				// Runs before OnExit, so the layer's listeners are already disposed and cleared
				// when the cancelled task exits.
				Reset(_layer);
				animationTaskBase.OnExit(true);
			}
			else if (!Helpers.Verify(!_forceSuccess, "Forced canceling of current task {0}: Task is not allowed to be canceled. It will not be exited but just disposed. ({1})", GetCurrentTaskType(_layer), AnimationController.EntityId))
			{
				Reset(_layer);
			}
			else
			{
				success = false;
			}
		}
		if (success && _startIdle)
		{
			// The idle task's layer comes from its own properties, not from _layer.
			Assets.Scripts.Animation.Tasks.AnimationTaskManagerExtensions.CreateAnimationTaskIdle(this);
		}
		return success;
	}

	private void Reset(ELayer _layer)
	{
		int layer = (int)_layer;
		// Every task still in the list is disposed, including the current one unless the caller
		// removed it first.
		for (int i = 0; i < m_CurrentTasks[layer].Count; i++)
		{
			m_CurrentTasks[layer][i].OnDispose();
		}
		m_CurrentTasks[layer].ClearIfNotEmpty();
		for (int j = 0; j < m_taskEventListeners[layer].Count; j++)
		{
			// Listeners are disposed without receiving any notification.
			m_taskEventListeners[layer][j].Dispose();
		}
		m_taskEventListeners[layer].ClearIfNotEmpty();
		for (int k = 0; k < m_stateEventListeners[layer].Count; k++)
		{
			m_stateEventListeners[layer][k].Dispose();
		}
		m_stateEventListeners[layer].ClearIfNotEmpty();
	}

	private void Reset()
	{
		// Visits layers 0 to LayerCount-1 in order.
		for (int i = 0; i < LayerCount; i++)
		{
			Reset((ELayer)i);
		}
	}

	/// <summary>
	/// Return true to be disposed and unregistered right after the callback.
	/// </summary>
	public interface IAnimationTaskEventListener : IDisposable
	{
		bool OnAnimationTaskEvent(AnimationTaskEventArgs _eventArgs);
	}

	public interface IAnimationStateEventListener : IDisposable
	{
		bool OnAnimationStateEvent(AnimationStateEventArgs _eventArgs);
	}

	/// <summary>
	/// Canceled repeats ChangeType == Canceled for exits and is false for enters.
	/// </summary>
	public class AnimationTaskEventArgs : EventArgs
	{
		public AnimationTaskBase AnimationTask { get; set; }

		public EChangeType ChangeType { get; set; }

		public bool Canceled { get; set; }
	}

	public class AnimationStateEventArgs : EventArgs
	{
		public AnimationStateBase AnimationState { get; set; }

		public EChangeType ChangeType { get; set; }

		public AnimationTaskBase AnimationTask { get; set; }
	}

	/// <summary>
	/// Entered is used on enter; Exited or Canceled on exit, depending on the _canceled argument.
	/// </summary>
	public enum EChangeType
	{
		Entered = 0,
		Exited = 1,
		Canceled = 2
	}

	/// <summary>
	/// Values are used directly as indices into the per-layer arrays.
	/// </summary>
	public enum ELayer
	{
		Base = 0,
		UpperBody = 1,
		Special = 2
	}

	/// <summary>
	/// Raised for every layer and always before the per-layer listeners; the args object is shared.
	/// </summary>
	public event EventHandler<AnimationStateEventArgs> AnimationStateEntered;

	public event EventHandler<AnimationStateEventArgs> AnimationStateExited;

	public event EventHandler<AnimationTaskEventArgs> AnimationTaskEntered;

	/// <summary>
	/// Raised only after the task has left its list and before it is disposed.
	/// </summary>
	public event EventHandler<AnimationTaskEventArgs> AnimationTaskExited;

}
