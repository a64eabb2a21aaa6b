/*
 * Assassin character that passes a factory for hireling state machines to its base and keeps a
 * typed reference to them. It also adds an AssassinInteraction that is wired to the hireling's
 * main state machine.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class HirelingCharacter : AssassinCharacter, IHirelingCharacterStateMachinesCarrier, IAssassinCharacterStateMachinesCarrier, IPlayerMainCarrierEntity
    {
        public HirelingCharacterStateMachines HirelingCharacterStateMachines { get; private set; }

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.HirelingCharacter; }
        }

        public override AssassinInteraction AssassinInteraction { get; protected set; }

        private static readonly System.Func<IEntity, Components.StateMachines> StateMachinesFactory =
            entity => new HirelingCharacterStateMachines(entity);

        public HirelingCharacter(): base(StateMachinesFactory)
        {
            // The cast holds only if the base stored the object returned by StateMachinesFactory.
            HirelingCharacterStateMachines = (HirelingCharacterStateMachines)AssassinCharacterStateMachines;
            // This uses the instance overload of AddComponent, which stores the passed object
            // unless a component of the same type already exists.
            AssassinInteraction = AddComponent(new AssassinInteraction(this, HirelingCharacterStateMachines.HirelingMain));
        }
    }
}
