/*
 * Abstract base for non-character game entities whose HighlightedSelection returns false unless a
 * subclass overrides it.
 */
namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class Object : GameEntity
    {
        protected Object()
            : base()
        {
        }

        public override bool HighlightedSelection
        {
            get { return false; }
        }
    }
}
