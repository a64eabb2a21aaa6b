/*
 * Objective progress states, numbered from NotStarted at zero to Failed at four, with no aliases.
 */
namespace Mission
{
	public enum EProgressState
	{
		NotStarted,

		InProgress,

		InRange,

		Fulfilled,

		Failed
	}
}
