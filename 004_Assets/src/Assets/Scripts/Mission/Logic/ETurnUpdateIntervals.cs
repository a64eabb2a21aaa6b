namespace Assets.Scripts.Mission.Logic
{
	/// <summary>
	/// Turn update intervals. IndependentOfBucket (0) updates every turn whatever the distance
	/// bucket.
	/// </summary>
	public enum ETurnUpdateIntervals
	{
		IndependentOfBucket = 0
	}
}
