/*
 * Translates protocol objective enums into the Mission namespace's own result and progress states.
 * Any value without a case throws ArgumentOutOfRangeException naming the parameter. ToResult is an
 * extension method on the protocol result, while ToTrackerState is called as a plain static
 * method.
 */
using System;
using AcierProtocol;

namespace Mission
{
    public static class EObjectiveResultUtil
    {
        /// <summary>
        /// The unqualified return type is looked up in namespace Mission before the file's using
        /// directive. So None maps to Undefined and Complete maps to Fulfilled of that type.
        /// </summary>
        public static EObjectiveResult ToResult(this AcierProtocol.EObjectiveResult _initialResult)
        {
            switch (_initialResult)
            {
                case AcierProtocol.EObjectiveResult.None:
                    return EObjectiveResult.Undefined;
                case AcierProtocol.EObjectiveResult.Complete:
                    return EObjectiveResult.Fulfilled;
                case AcierProtocol.EObjectiveResult.Failed:
                    return EObjectiveResult.Failed;
                default:
                    throw new ArgumentOutOfRangeException("_initialResult");
            }
        }
    }

    public static class EProgressStateUtil
    {
        public static EProgressState ToTrackerState(AcierProtocol.EObjectiveProgress _tracker)
        {
            switch (_tracker)
            {
                case AcierProtocol.EObjectiveProgress.Unknown:
                    return EProgressState.NotStarted;
                case AcierProtocol.EObjectiveProgress.Success:
                    return EProgressState.Fulfilled;
                case AcierProtocol.EObjectiveProgress.Failure:
                    return EProgressState.Failed;
                // Arriving at the destination maps to InRange, not to a finished state.
                case AcierProtocol.EObjectiveProgress.AtDestination:
                    return EProgressState.InRange;
                case AcierProtocol.EObjectiveProgress.InProgress:
                    return EProgressState.InProgress;
                default:
                    throw new ArgumentOutOfRangeException("_tracker");
            }
        }
    }
}
