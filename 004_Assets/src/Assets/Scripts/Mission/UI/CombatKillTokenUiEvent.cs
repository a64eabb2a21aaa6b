/*
 * UI message about kill tokens: Type says what happened, and Value carries the count passed as
 * _valueNew.
 */
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
  public class CombatKillTokenUiEvent : ILogicUiEvent
  {
      public enum EType
      {
          Gain,
          Lost,
          Spend,
          EnterKillTokenMode,
          ExitKillTokenMode,
          /// <summary>
          /// Get is another name for Gain.
          /// </summary>
          Get = Gain
      }

      public CombatKillTokenUiEvent(EType _type , int _valueNew)
      {
        Type = _type;
        Value = _valueNew;
      }

      public EType Type{get;private set;}
      public int Value{get;private set;}
  }
}
