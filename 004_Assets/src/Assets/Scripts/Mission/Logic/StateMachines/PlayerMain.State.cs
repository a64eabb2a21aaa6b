/*
 * Adds a helper that tells whether a carrier entity's PlayerMain machine is waiting for an
 * animation.
 */
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    #region PlayerMain extensions

    #region IPlayerMainCarrierEntity extensions

    public static class PlayerMainCarrierEntityExtensions
    {
        /// <summary>
        /// True for both the cancelable and the non-cancelable waiting state.
        /// </summary>
        public static bool GetIsWaitingForAnim(this IPlayerMainCarrierEntity _entity)
        {
            return _entity.PlayerMainCarrier.PlayerMain.CurrentStateType == EStateType.Generic_WaitingForAnim ||
                   _entity.PlayerMainCarrier.PlayerMain.CurrentStateType == EStateType.Generic_WaitingForAnimCancelable;
        }
    }

    #endregion IPlayerMainCarrierEntity extensions

    #endregion PlayerMain extensions
}
