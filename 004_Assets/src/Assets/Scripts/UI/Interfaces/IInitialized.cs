namespace Assets.Scripts.UI.Interfaces
{
    /// <summary>
    /// Controller wrapper interface.
    /// </summary>
    public interface IInitialized
	{
        /// <summary>
        /// Initializes input structure.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Undoes what Initialize set up.
        /// </summary>
        void Clear();
	}

    /// <summary>
    /// Controller wrapper interface.
    /// </summary>
    /// <typeparam name="T">Controller item type.</typeparam>
	public interface IInitialized<in T>
	{
        /// <summary>
        /// Initializes input structure.
        /// </summary>
        /// <param name="_data">Initialization data.</param>
		void Initialize(T _data);
        /// <summary>
        /// Undoes what Initialize set up.
        /// </summary>
        void Clear();
	}

	/// <summary>
	/// Variant of IInitialized whose initialization takes two pieces of data.
	/// </summary>
	public interface IInitialized<in T1, in T2>
	{
		/// <summary>
		/// Initializes with both inputs.
		/// </summary>
		void Initialize(T1 _p1, T2 _p2);
		/// <summary>
		/// Undoes what Initialize set up.
		/// </summary>
		void Clear();
	}
}
