/*
 * Rule trigger for the player character. It is active only when the base checks pass and the
 * profile's current assassin has the configured class as either its main class or its extended
 * class.
 */
using SolraDor.Utils;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.UI.State;
using static AcierProtocol.Assassin;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class AvatarClassTrigger : TriggerBase<PlayerCharacter>
    {
        private readonly EClassTypeId m_ClassType;

        public AvatarClassTrigger(IRule _owner, EClassTypeId _classType) : base(ETriggerType.AvatarClass, _owner)
        {
            m_ClassType = _classType;
        }

        protected override bool IsActive(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
            // The class comes from the profile's current assassin, not from _entity. A match on
            // either field is enough, so a trigger for class X fires for a main-class X avatar and
            // also for one whose extended class is X.
            return assassin.classTypeId == m_ClassType || assassin.extendedClassTypeId == m_ClassType;
        }
    }
}
