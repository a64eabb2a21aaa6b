/*
 * Lists the skill definitions for the abilities of a hireling's class.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using AcierProtocol;
using static AcierProtocol.AvatarClassDefinitions;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class HirelingAssassinExtensions
    {
        #region Public Methods

        public static List<ISkillDefinition> GetSkillDefinitions( this HirelingAssassin _hireling )
        {
            List<ISkillDefinition> skillDefs = new List<ISkillDefinition>();

            // Picks the class definition whose classTypeId matches the hireling's.
            AvatarClass classDef = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.classes.First( c => c.classTypeId == _hireling.classTypeId );
            foreach (string hirelingAbilityGuid in classDef.hirelingAbilityGuids)
            {
                // A GUID that resolves as a rule definition is skipped, so only abilities that are
                // not rules are looked up as skills.
                IRuleDefinition needCheck = SolraDor.Utils.Singleton<Assets.Scripts.Mission.Definitions.RuleData>.Instance.GetDefinition(hirelingAbilityGuid);
                if (needCheck != null)
                {
                    continue;
                }

                // GUIDs with no skill definition are dropped, so the result can be shorter than
                // hirelingAbilityGuids; it keeps the same order.
                ISkillDefinition skillDef = SolraDor.Utils.Singleton<Assets.Scripts.Mission.Definitions.SkillData>.Instance.GetDefinition( hirelingAbilityGuid, 0 );

                if (skillDef != null)
                {
                    skillDefs.Add( skillDef );                    
                }
            }

            return skillDefs;
        }

        #endregion Public Methods
    }
}
