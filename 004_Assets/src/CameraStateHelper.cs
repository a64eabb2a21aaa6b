using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI.LogicInterface;

/// <summary>
/// Picks the camera state the player's situation calls for: the animation task running on the
/// base layer decides first (climbing, jumps, hiding spots, kills), the player state next. A kill
/// task's cinematic camera is wanted only between its CameraStart and CameraEnd events.
/// </summary>
public static class CameraStateHelper
{
	private static bool s_cinematic;

	public static AnimationTaskBase CurrentAnimationTask { get; private set; }

	public static AnimationTaskType CachedAnimationTaskType { get; private set; }

	public static AcierCameraController.ECameraState WantedState { get; private set; }

	/// <summary>
	/// Must run before the first Refresh of a session. Static state otherwise carries over from the
	/// previous session.
	/// </summary>
	public static void Initialize()
	{
		s_cinematic = false;
		CurrentAnimationTask = null;
		CachedAnimationTaskType = AnimationTaskType.Unknown;
		WantedState = AcierCameraController.ECameraState.Roaming;
	}

	public static void OnCameraStart()
	{
		s_cinematic = true;
	}

	public static void OnCameraEnd()
	{
		s_cinematic = false;
	}

	/// <summary>
	/// Reads the player's current task and state again; called once a frame by the controller.
	/// </summary>
	public static void Refresh()
	{
		var player = LogicMain.PlayerEntity;
		var controller = player != null ? player.UnityComponentCache.AnimationController : null;
		var task = controller != null && controller.TaskManager != null ? controller.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) : null;
		// Compared by reference. A CameraStart that arrives before Refresh has seen its task is
		// cleared here again, so it only counts once the task is current.
		if (task != CurrentAnimationTask)
		{
			// A new task starts without the previous one's cinematic camera.
			s_cinematic = false;
		}
		CurrentAnimationTask = task;
		CachedAnimationTaskType = task != null ? task.TaskType : AnimationTaskType.Unknown;
		// A missing player counts as alive, so only the task type can pick the dead camera then.
		WantedState = FindWantedState(player != null && player.GetIsDead());
	}

	private static AcierCameraController.ECameraState FindWantedState(bool _dead)
	{
		// Death wins over any task or cinematic window.
		if (_dead || CachedAnimationTaskType == AnimationTaskType.Dead || CachedAnimationTaskType == AnimationTaskType.DieFromFall)
		{
			return AcierCameraController.ECameraState.Dead;
		}
		// A listed task decides here, before the player state is consulted. Unlisted tasks, and no
		// task at all (Unknown), fall through.
		switch (CachedAnimationTaskType)
		{
			case AnimationTaskType.AssassinateStealthInstigator:
				// Stealth, air and leap kills fall back to Roaming outside the cinematic window.
				return s_cinematic ? AcierCameraController.ECameraState.StealthAssassination : AcierCameraController.ECameraState.Roaming;
			case AnimationTaskType.AssassinateAirInstigator:
				return s_cinematic ? AcierCameraController.ECameraState.AirAssassination : AcierCameraController.ECameraState.Roaming;
			case AnimationTaskType.AssassinateLeapInstigator:
				return s_cinematic ? AcierCameraController.ECameraState.LeapAssassination : AcierCameraController.ECameraState.Roaming;
			case AnimationTaskType.BenchKillInstigator:
				// Bench, haystack and garden kills keep their hiding camera outside the cinematic
				// window.
				return s_cinematic ? AcierCameraController.ECameraState.BenchAssassination : AcierCameraController.ECameraState.Bench;
			case AnimationTaskType.HayStackKillInstigator:
				return s_cinematic ? AcierCameraController.ECameraState.HaystackAssassination : AcierCameraController.ECameraState.Haystack;
			case AnimationTaskType.RooftopGardenKillInstigator:
				return s_cinematic ? AcierCameraController.ECameraState.RooftopGardenAssassination : AcierCameraController.ECameraState.RooftopGarden;
			case AnimationTaskType.BlackjackInstigator:
			// A combat task also takes the cinematic camera while a CameraStart window is open.
			case AnimationTaskType.Combat:
				return s_cinematic ? AcierCameraController.ECameraState.CinematicAssassination : AcierCameraController.ECameraState.Combat;
			case AnimationTaskType.Climb:
			case AnimationTaskType.ClimbRebound:
				return AcierCameraController.ECameraState.Climb;
			case AnimationTaskType.JumpDown:
			case AnimationTaskType.JumpDownAnywhere:
				return AcierCameraController.ECameraState.JumpDown;
			case AnimationTaskType.LeapOfFaith:
				return AcierCameraController.ECameraState.LeapOfFaith;
			case AnimationTaskType.Codex:
				return AcierCameraController.ECameraState.Codex;
		}
		// An unlisted task inside a cinematic window still gets the generic cinematic camera.
		if (s_cinematic)
		{
			return AcierCameraController.ECameraState.CinematicAssassination;
		}
		// With no camera controller the state is Undefined, and the choice falls through to the
		// roof-edge check.
		switch (AcierCameraController.Instance != null ? AcierCameraController.Instance.CurrentPlayerState : EPlayerState.Undefined)
		{
			case EPlayerState.Combat:
				return AcierCameraController.ECameraState.Combat;
			case EPlayerState.HidingInHaystack:
				return AcierCameraController.ECameraState.Haystack;
			case EPlayerState.HidingOnBench:
				return AcierCameraController.ECameraState.Bench;
			case EPlayerState.HidingInRooftopGarden:
				return AcierCameraController.ECameraState.RooftopGarden;
		}
		// Roof edge is checked only when neither the task nor the player state has chosen a
		// camera.
		if (AcierInputHandler.Instance != null && AcierInputHandler.Instance.RoofEdgeDetection != null && AcierInputHandler.Instance.RoofEdgeDetection.AtRoofEdge)
		{
			return AcierCameraController.ECameraState.RoofEdge;
		}
		return AcierCameraController.ECameraState.Roaming;
	}
}
