using Assets.Scripts.UI.NGUIExtensions.Tweens;

/// <summary>
/// A targeted tween that changes nothing: it only runs its curve over its time, so that its
/// onFinished callbacks fire at a chosen moment (e.g. a sound before another tween ends).
/// </summary>
public class BBTweenCustom : BBTargetedTween
{
	protected override void OnUpdate(float _factor, bool _isFinished)
	{
	}

	public override void SwapToAndFromValues()
	{
	}

	protected override void ClearCache()
	{
	}
}
