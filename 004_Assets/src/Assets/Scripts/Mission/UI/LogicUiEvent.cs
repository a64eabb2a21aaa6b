/*
 * Abstract base that makes a Messenger Message also an ILogicUiEvent; subclasses only add data.
 */
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
  public abstract class LogicUiEvent : Message , ILogicUiEvent
  {
      protected LogicUiEvent() { }
  }
}
