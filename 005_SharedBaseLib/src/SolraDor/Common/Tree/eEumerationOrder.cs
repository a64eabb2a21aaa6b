namespace SolraDor.Common.Tree
{
	/// <summary>
	/// Enumration order for iterators.
	/// </summary>
	public enum eEumerationOrder
	{
		/// <summary>
		/// Depth first is value zero, so it is the default.
		/// </summary>
		eDepthFirst,
		eBreadthFirst,
		BREADTH = eBreadthFirst,
	}
}
