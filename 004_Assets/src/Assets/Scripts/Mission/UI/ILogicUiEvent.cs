using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
  /// <summary>
  /// An event the mission logic sends to the interface through the Messenger.
  /// </summary>
  public interface ILogicUiEvent : IMessage
  {
  }
}
