/*
 * Turn-updated component for spawn points that becomes active once registered and wraps the base
 * turn update in a profiling sample, adding no behaviour of its own.
 */
using SolraDor.Debug;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class SpawnPointAi : TurnUpdateableComponent
    {
        public SpawnPointAi(IEntity _entity)
            : base(_entity)
        {
        }

        public override int Priority { get { return (int)LogicConstants.ComponentPriorities.SpawnPoint; } }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            Profiling.Start("SpawnPointAI::DoUpdate()", float.MaxValue);

            base.DoTurnUpdate(_deltaTurns);

            Profiling.Stop();
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
        }
    }
}
