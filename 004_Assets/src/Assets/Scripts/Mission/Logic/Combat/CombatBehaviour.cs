/*
 * Base class for the combat behaviours a participant switches between. Start caches the
 * participant's animation controller, animator data controller, animator, navigation agent and the
 * shared CombatController instance. Derived behaviours override Start, Update, End, the Act and
 * React queries, and the animator callbacks; by default the callbacks do nothing, Act returns
 * false and React returns true. Run and Strafe are movement helpers for derived classes that turn
 * the agent's path and velocity into animator movement parameters each time they are called.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic.Stats;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Mission.Logic.Combat
{
  public abstract class CombatBehaviour
  {
    #region Operations

    /// <summary>
    /// Only the participant is set here; the cached components stay null until Start runs.
    /// </summary>
    protected CombatBehaviour(CombatParticipant participant)
    {
      Participant = participant;
    }

    public abstract ECombatBehaviourType BehaviourType { get; }

    public virtual void End()
    {
    }

    /// <summary>
    /// Overrides must call this before using Animator, Agent or CombatController.
    /// </summary>
    public virtual void Start(params object[] _params)
    {
      AnimationController = Participant.GameEntity.UnityComponentCache.AnimationController;
      AnimatorDataController = Participant.Proxy.GameObject.GetComponent<AnimatorDataController>();
      Animator = Participant.GameEntity.UnityComponentCache.Animator;
      CombatController = Assets.Scripts.Mission.Logic.CombatController.Instance;
      Agent = Participant.Agent;
    }

    public virtual void Update()
    {
    }

    public virtual bool Act()
    {
      return false;
    }

    /// <summary>
    /// By default a behaviour accepts any reaction.
    /// </summary>
    public virtual bool React(CombatParticipant _source, params object[] _params)
    {
      return true;
    }

    public virtual void OnAnimatorTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _transition)
    {
    }

    public virtual void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
    {
    }

    public virtual void OnAnimatorStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _machine)
    {
    }

    public virtual void OnComboEvent(AnimatorEvent _event)
    {
    }

    public virtual void OnHitEvent(AnimatorEvent _event)
    {
    }

    public virtual void OnDodgeEvent(AnimatorEvent _event)
    {
    }

    public virtual void OnParryEvent(AnimatorEvent _event)
    {
    }

    public virtual void OnReactionStartEvent(AnimatorEvent _event)
    {
    }

    public virtual void OnAllowReactEvent(AnimatorEvent _event)
    {
    }

    #endregion

    #region Properties

    public CombatParticipant Participant { get; private set; }

    public AnimationController AnimationController { get; private set; }

    public AnimatorDataController AnimatorDataController { get; private set; }

    public CombatController CombatController { get; private set; }

    public Animator Animator { get; private set; }

    public NavMeshAgent Agent { get; private set; }
    #endregion
    #region High-Level

    /// <summary>
    /// Drives movement animation from the agent. It goes idle and resets the path when there is no
    /// path or the path is within StrafeDistanceStop. Otherwise it runs forward when the heading is
    /// close to the facing, strafes when it is not, and idles below a speed of 0.2.
    /// </summary>
    protected void Run()
    {
      float speed = Agent.velocity.magnitude;

      if (!Agent.hasPath ||
          Agent.remainingDistance < CombatController.StrafeDistanceStop)
      {
        // Pathfinding error or target is within our stop distance, disable movement and stop.
        Animator.SetCurrentMovementState(MovementState.Idle);
        Agent.ResetPath();
        return;
      }

      if (speed > 0.2f)
      {
        Vector3 direction = Agent.steeringTarget - Participant.Position;

        float directionMagnitude = direction.magnitude;

        // Near the steering target, the path end gives a usable direction instead of a near-zero
        // vector.
        if (directionMagnitude < 0.05f)
        {
          direction = Agent.pathEndPosition - Participant.Position;
          directionMagnitude = direction.magnitude;
        }

        // Forward movement needs a direction within about 45.6 degrees of the facing, a cosine
        // above 0.7. The 0.01 length check keeps the division from using a near-zero vector.
        bool forwardDiff = (directionMagnitude > 0.01f) &&
                           (Vector3.Dot(direction / directionMagnitude, Participant.Rotation * Vector3.forward) > 0.7f);
        if (forwardDiff)
        {
          // Forward.
          float forwardVelocity = Vector3.Dot(Participant.Rotation * Vector3.forward, Agent.velocity);
          // Only the forward component of the velocity feeds the speed, and the character keeps
          // turning toward the steering target.
          Animator.SetCurrentSpeed(AnimationController.GetSpeed(Vector3.forward * forwardVelocity));
          Animator.SetCurrentMovementState(MovementState.Movement);
          Animator.SetCurrentBankLeftRight(AnimationController.GetBankAmount(Agent));

          CharacterHelper.FacePosition(Participant, Agent.steeringTarget, 0.1f);
        }
        else
        {
          // Strafe.
          Vector3 inverseStrafeAnimVelocity = Quaternion.Inverse(Participant.Rotation) * Agent.velocity;
          // Velocity is taken into the participant's local space and flattened, so X and Z give a
          // unit strafe direction relative to the facing.
          inverseStrafeAnimVelocity.y = 0.0f;
          inverseStrafeAnimVelocity.Normalize();

          Animator.SetCurrentStrafeDirectionX(inverseStrafeAnimVelocity.x);
          Animator.SetCurrentStrafeDirectionZ(inverseStrafeAnimVelocity.z);
          Animator.SetCurrentSpeed(AnimationController.GetSpeed(Agent.velocity));
          Animator.SetCurrentMovementState(MovementState.Strafe);
        }
      }
      else
      {
        Animator.SetCurrentMovementState(MovementState.Idle);
      }
    }

    protected void Strafe()
    {
      float speed = Agent.velocity.magnitude;

      if (Agent.hasPath)
      {
        Vector3[] pathCorners = Agent.path.corners;
        Vector3 pathEndPosition = Agent.transform.position;

        for (int i = 0; i < pathCorners.Length; ++i)
        {
          pathEndPosition = pathCorners[i];
        }
      }

      if (!Agent.hasPath ||
          Agent.remainingDistance < CombatController.StrafeDistanceStop)
      {
        // Pathfinding error or target is within our stop distance, disable movement and stop.
        Animator.SetCurrentMovementState(MovementState.Idle);
        Agent.ResetPath();
        return;
      }

      // Unlike Run, the choice here uses the agent's speed setting rather than its velocity. Above
      // AgentStrafeSpeed it animates forward running; otherwise it strafes while moving faster
      // than 0.2 and idles below that.
      if (Agent.speed > CombatController.AgentStrafeSpeed)
      {
        float forwardVelocity = Vector3.Dot(Participant.Rotation * Vector3.forward, Agent.velocity);
        Animator.SetCurrentSpeed(AnimationController.GetSpeed(Vector3.forward * forwardVelocity));
        Animator.SetCurrentMovementState(MovementState.Movement);
        Animator.SetCurrentBankLeftRight(AnimationController.GetBankAmount(Agent));

        CharacterHelper.FacePosition(Participant, Agent.steeringTarget, 0.1f);
      }
      else if (speed > 0.2f)
      {
        // Strafe.
        Vector3 inverseStrafeAnimVelocity = Quaternion.Inverse(Participant.Rotation) * Agent.velocity;
        inverseStrafeAnimVelocity.y = 0.0f;
        inverseStrafeAnimVelocity.Normalize();

        Animator.SetCurrentStrafeDirectionX(inverseStrafeAnimVelocity.x);
        Animator.SetCurrentStrafeDirectionZ(inverseStrafeAnimVelocity.z);
        Animator.SetCurrentSpeed(AnimationController.GetSpeed(Agent.velocity));
        Animator.SetCurrentMovementState(MovementState.Strafe);
      }
      else
      {
        Animator.SetCurrentMovementState(MovementState.Idle);
      }
    }

    #endregion
  }
}
