/*
 * Holds a dead character on the ground under root motion and, every frame, tilts it toward the
 * navmesh plane under it. OnEnter resets the animator to default, idle states and saves the
 * root-motion setting before turning it on. Cancellation is allowed only once the character has
 * health again. OnExit restores root motion and turns the entity's NavMeshAgent back on with an
 * empty path.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskDead : AnimationTaskBase
{
	public class Parameters : AnimationTaskParameters
	{
		public Parameters()
			: base(AnimationTaskType.Dead)
		{
		}
	}

	public const AnimationTaskType sTaskType = AnimationTaskType.Dead;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	/// <summary>
	/// Root-motion setting captured in OnEnter and restored in OnExit.
	/// </summary>
	private bool m_rootMotion;

	/// <summary>
	/// Damping for the ground alignment: the per-frame blend is FrameTime / (FrameTime +
	/// AlignmentDamping), so a larger value gives a slower tilt.
	/// </summary>
	public static float AlignmentDamping = 0.1f;


    public override AnimationTaskType TaskType => AnimationTaskType.Dead;

	public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

	public AnimationTaskDead()
		: this(ParametersTemplate)
	{
	}

	public AnimationTaskDead(Parameters _parameters)
		: base(_parameters)
	{
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// With FrameTime 0.02 and damping 0.1, the blend is 0.02 / 0.12, about 0.17 of the
		// remaining tilt each frame.
		AnimationHelper.AlignEntityToNavMeshPlane(AnimationController.EntityId, AnimationController.Agent.areaMask, LogicMain.FrameTime / (LogicMain.FrameTime + AlignmentDamping));
	}

	/// <summary>
	/// Returns true only when the entity resolves to a Character whose health is not zero; if no
	/// Character is found the task stays.
	/// </summary>
	public override bool CanCancel()
	{
		Assets.Scripts.Mission.Logic.Entities.Character character = AnimationController.EntityId.TryGetEntity<Assets.Scripts.Mission.Logic.Entities.Character>();
		if (character != null && !CharacterHelper.GetHasZeroHealth(character))
		{
			return true;
		}
		return false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
		AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
		m_rootMotion = AnimationController.ApplyRootMotion;
		AnimationController.ApplyRootMotion = true;
	}

    /// <summary>
    /// Besides restoring root motion, this re-enables the NavMeshAgent and clears any path it kept,
    /// if the GameEntity can still be found.
    /// </summary>
    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.ApplyRootMotion = m_rootMotion;
        GameEntity gameEntity = AnimationController.EntityId.TryGetEntity<GameEntity>();
        if (gameEntity != null)
        {
            gameEntity.UnityComponentCache.NavMeshAgent.enabled = true;
            gameEntity.UnityComponentCache.NavMeshAgent.ResetPath();
        }
    }
}
