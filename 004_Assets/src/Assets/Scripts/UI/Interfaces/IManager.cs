namespace Assets.Scripts.UI.Interfaces
{
	/// <summary>
	///   Basic interface for a manager
	/// </summary>
	public interface IManager
	{
		/// <summary>
		/// Sets up the manager before it is used.
		/// </summary>
		void Initialize();
		/// <summary>
		/// Releases everything the manager holds.
		/// </summary>
		void PurgeManager();
	}
}
