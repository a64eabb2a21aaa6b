/*
 * Only three distinct values exist: None, NotStarted and Ongoing all equal Undefined.
 */
namespace Mission
{
    public enum EObjectiveResult
    {
        Undefined,
        Fulfilled,
        Failed,
        None = Undefined,
        NotStarted = Undefined,
        Ongoing = Undefined,
        Complete = Fulfilled,
        Fail = Failed,
    }
}
