namespace Assets.Scripts.Mission.Motion.Hotspots
{
	/// <summary>
	/// How the climber holds on to the wall; the animator's ClimbingStance parameter takes its value.
	/// </summary>
	public enum ClimbStance
	{
		Free,
		Stop,
		Grip,
		Cat
	}
}
