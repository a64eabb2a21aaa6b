/*
 * Keeps a captured NPC in one of the captured idle animations until it is released and has stood
 * up. The constructor picks a random captured idle state and plays it directly. Each update polls
 * the NPC's patrol stat for the interaction trigger, then after a random wait sets the neutral
 * idle type. The task finishes when the animator leaves the kneel stand-up state.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Helpers = Assets.Scripts.Engine.Helpers;

public class AnimationTaskCapturedNpc: AnimationTaskBase
{
    public class Parameters : AnimationTaskParameters 
    { 
        public Parameters() : base(AnimationTaskType.CapturedNpc) { }
    }

    public const AnimationTaskType sTaskType = AnimationTaskType.CapturedNpc;
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        ParametersTemplate = new Parameters(),
        Layer = AnimationTaskManager.ELayer.Base
    };

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.CapturedNpc; }
    }

    //----------------------------------------------------------------------------

    public static Parameters ParametersTemplate
    {
        get { return (Parameters)Properties.ParametersTemplate; }
    }

    public AnimationTaskCapturedNpc() : this(ParametersTemplate) { }

    public AnimationTaskCapturedNpc(Parameters _parameters) : base(_parameters)
    {
        AnimationController.ApplyRootMotion = false;
        
        // switch off
        AnimatorExtensions.SetCurrentIdleType(AnimationController.Animator, IdleType.Invalid);
        AnimatorExtensions.SetCurrentMovementState(AnimationController.Animator, MovementState.Idle);
        // Jumps straight to a randomly picked captured idle state by name hash through
        // Animator.Play, instead of waiting for a transition.
        AnimationController.Animator.Play(AnimationStateHashes.States_CapturedNpcIdle[LogicMain.Random.Rand(0, AnimationStateHashes.States_CapturedNpcIdle.Length - 1)].NameHash);

        // Removed again when the stand-up state is exited, and in OnDispose.
        AnimationController.StateMachine.StateExited += OnStateExited;
    }

    //----------------------------------------------------------------------------

    private bool ReleasedFromCapture { get; set; }

    private bool ScheduleStandupTriggered { get; set; }

    private bool StandupTriggered { get; set; }

    private float StandupStartTime { get; set; }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Polled on every update from the patrol stats; once it has been seen as true,
        // ReleasedFromCapture is never cleared.
        var isReleased = Assets.Scripts.Engine.Helpers.Cast<NpcCharacter>(AnimationController.EntityId.Entity).Patrol.PatrolStats.Get_bool(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Interaction_Triggered);
        
        // The else-if chain advances release, scheduling and stand-up by one step per update, so
        // each stage starts at least one update after the one before.
        if (isReleased && !ReleasedFromCapture)
        {
            ReleasedFromCapture = true;
        }
        else
        if (ReleasedFromCapture && !ScheduleStandupTriggered)
        {
            ScheduleStandupTriggered = true;
            // The stand-up time is offset by a draw from RandX(0,3); for example, at time 10 a
            // draw of 1.5 makes it trigger once CurrentTime exceeds 11.5.
            StandupStartTime = LogicMain.CurrentTime + LogicMain.Random.RandX(0,3);
        }
        else
        if (StandupTriggered == false && ScheduleStandupTriggered && LogicMain.CurrentTime > StandupStartTime)
        {
            StandupTriggered = true;
            // Set only once; finishing is left to OnStateExited.
            AnimatorExtensions.SetCurrentIdleType(AnimationController.Animator, IdleType.Neutral);
        }
    }

    //----------------------------------------------------------------------------

    public override bool CanCancel()
    {
        // Cancellable at any time.
        return true;
    }

    //----------------------------------------------------------------------------

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.StateMachine.StateExited -= OnStateExited;
    }

    //----------------------------------------------------------------------------

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        // The neutral idle type is also set on exit, including when the task is cancelled before
        // release.
        AnimatorExtensions.SetCurrentIdleType(AnimationController.Animator, IdleType.Neutral);
    }

    //----------------------------------------------------------------------------

    private void OnStateExited(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        // Only leaving the kneel stand-up state finishes the task.
        if (_event.State.NameHash == AnimationStateHashes.State_KneelStandup.NameHash)
        {
            IsFinished = true;
            AnimationController.StateMachine.StateExited -= OnStateExited;
        }
    }
}
