/*
 * Groups one tier number with one active and two passive skill definitions.
 */
namespace Assets.Scripts.Network.Model
{
    public struct SAvatarSkillTier
    {
        public int m_Tier;
        public SAvatarSkillDefinition m_ActiveSkill;
        public SAvatarSkillDefinition m_PassiveSkillOne, m_PassiveSkillTwo;
    }
}
