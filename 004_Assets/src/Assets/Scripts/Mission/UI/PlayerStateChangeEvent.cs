/*
 * UI message carrying the player's new LogicInterface.EPlayerState value.
 */
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
    public class PlayerStateChangeEvent : LogicUiEvent
    {
        public PlayerStateChangeEvent(LogicInterface.EPlayerState _playerState)
        {
            PlayerState = _playerState;
        }

        public LogicInterface.EPlayerState PlayerState { get; private set; }
    }
}
