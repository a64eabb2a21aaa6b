/*
 * Exposes the entity's base EntityDefinition typed as IGameDefinition; the getter casts, so a
 * definition of another type throws InvalidCastException.
 */
using static Assets.Scripts.Mission.Definitions.GameData;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class GameDefinition : Definition
    {
        public GameDefinition(IEntity _entity)
            : base(_entity)
        {
        }

        public IGameDefinition Definition
        {
            get { return (IGameDefinition) EntityDefinition; }
            set { EntityDefinition = value; }
        }
    }
}
