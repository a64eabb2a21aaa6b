
namespace Assets.Scripts.UI.Notifications
{
    /// <summary>
    /// An evaluator class used for a News.
    /// </summary>
    public interface INewsEvaluator
    {
        /// <summary>
        /// Result of the evaluation for this news entry; the meaning of true is set by each
        /// implementation.
        /// </summary>
        bool Value { get; }
    }
}
