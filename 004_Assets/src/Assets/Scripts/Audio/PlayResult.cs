/*
 * A small result type that pairs a named play outcome with a bool view, where every success code
 * converts to true and every failure code converts to false.
 */
namespace Assets.Scripts.Audio
{
    /// <summary>
    /// This class is simple to use, helps with debugging the play result and helps with opaque bool usage.
    /// It's disguised as a bool and its controlled value is enumeration based instead.
    /// </summary>
    public class PlayResult
    {
        /// <summary>
        /// Values below 50 are successes and values from 50 up are failures. New codes must keep
        /// that split, because the bool conversion compares against Failed.
        /// </summary>
        private enum EPlayResult
        {
            Success = 0,
            SuccessPlayOnReadyScheduled = 1,
            SuccessPlayDelayed = 2,

            Failed = 50,
            FailedNoAvailableChannels = 51,
            FailedNotReadyToPlayYet = 52,
            FailedOmittedAlreadyPlaying = 53
        }

        private readonly EPlayResult m_ePlayResult;
        private PlayResult(EPlayResult _ePlayResult)
        {
            m_ePlayResult = _ePlayResult;
        }

        public static readonly PlayResult Success = new PlayResult(EPlayResult.Success);
        public static readonly PlayResult SuccessPlayOnReadyScheduled = new PlayResult(EPlayResult.SuccessPlayOnReadyScheduled);
        public static readonly PlayResult SuccessPlayDelayed = new PlayResult(EPlayResult.SuccessPlayDelayed);

        public static readonly PlayResult Failed = new PlayResult(EPlayResult.Failed);
        public static readonly PlayResult FailedNoAvailableChannels = new PlayResult(EPlayResult.FailedNoAvailableChannels);
        public static readonly PlayResult FailedNotReadyToPlayYet = new PlayResult(EPlayResult.FailedNotReadyToPlayYet);
        public static readonly PlayResult FailedOmittedAlreadyPlaying = new PlayResult(EPlayResult.FailedOmittedAlreadyPlaying);

        public override string ToString()
        {
            return m_ePlayResult.ToString();
        }

        public static implicit operator bool(PlayResult _playResult)
        {
            // Example: SuccessPlayDelayed (2) is below Failed (50) and converts to true, while
            // FailedNoAvailableChannels (51) converts to false.
            return _playResult.m_ePlayResult < Failed.m_ePlayResult;
        }

        public static implicit operator PlayResult(bool _value)
        {
            // Converting from a bool yields only the plain Success or Failed, so the detailed
            // reason is lost.
            return _value ? Success : Failed;
        }
    }
}
