/*
 * Turns a logic-side BuffEvent into a read-only UI message. The constructor copies the buff's
 * running state, type, target entity and turn timing once, so later changes to the buff do not
 * show up in the event.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
    public class BuffUiEvent : LogicUiEvent
    {
        public enum EState
        {
            Active,
            Inactive,
            /// <summary>
            /// Added has the same value as Active, so an added buff and an active one compare
            /// equal.
            /// </summary>
            Added = Active
        }
        public BuffUiEvent(BuffEvent _source)
        {
            IBuff buff = _source.Buff;
            State = buff.IsRunning ? EState.Active : EState.Inactive;
            Type = buff.Type;
            Target = _source.Entity;
            // Id is the buff object's hash code rather than a dedicated identifier.
            Id = buff.GetHashCode();
            StartTime = buff.StartTurn;

            // Times are in turns. Only finite buffs get an end, e.g. start 3 + duration 2
            // = 5. Others use int.MaxValue.
            if (buff.DurationType == EBuffDurationType.Finite)
            {
                EndTime = buff.StartTurn + buff.TurnDuration;
            }
            else
            {
                EndTime = int.MaxValue;
            }
            // Duration is copied even for buffs that are not finite, whose EndTime stays at
            // int.MaxValue.
            Duration = buff.TurnDuration;
        }

        public EState State { get; private set; }
        public LogicInterface.EBuffType Type { get; private set; }
        public EntityId Target { get; private set; }
        public int Id { get; private set; }
        public int StartTime { get; private set; }
        public int EndTime { get; private set; }
        public int Duration { get; private set; }
    }
}
