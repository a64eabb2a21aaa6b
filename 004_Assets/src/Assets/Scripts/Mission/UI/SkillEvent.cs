/*
 * Wraps a messenger SkillEvent as an ILogicUiEvent by copying its entity id, sub-type and skill
 * type.
 */
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.UI
{
  public class SkillEvent : SolraDor.Messenger.SkillEvent,ILogicUiEvent
  {
    public SkillEvent(SolraDor.Messenger.SkillEvent _event)
      : base(_event.EntityId,_event.SubType,_event.SkillType)
    {

    }
  }
}
