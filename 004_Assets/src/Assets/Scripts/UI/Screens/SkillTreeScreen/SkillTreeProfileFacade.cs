/*
 * Supplies the skill-point figures behind ISkillTreeProfileFacade. The live class reads them from
 * the profile manager's current assassin on every access. The mock returns whatever numbers were
 * handed to its Init.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    class SkillTreeProfileFacade : ISkillTreeProfileFacade
    {
        #region Class implementation

        public SkillTreeProfileFacade(SkillTreeData _data)
        {
        }

        #endregion
        #region Interface

        /// <summary>
        /// These properties go through the StateManager singleton on each read, so they follow
        /// assassin changes without the facade being rebuilt.
        /// </summary>
        public int SkillPoints { get { return Assassin.skillPoints; } }
        public int PointsSpent { get { return Assassin.PointSpent(); } }
        public AcierProtocol.Assassin Assassin { get { return Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin; } }

        #endregion        
    }    

    public class SkillTreeProfileFacadeMock : ISkillTreeProfileFacade
    {
        #region Class implementation

        public SkillTreeProfileFacadeMock()
        {

        }

        #endregion
        #region Interface

        /// <summary>
        /// Both values stay zero until Init is called, and a later call overwrites them.
        /// </summary>
        public void Init(int _skillPoints, int _pointsSpent)
        {
            SkillPoints = _skillPoints;
            PointsSpent = _pointsSpent;
        }

        public int SkillPoints { get; private set; }
        public int PointsSpent { get; private set; }

        #endregion        
    }
}
