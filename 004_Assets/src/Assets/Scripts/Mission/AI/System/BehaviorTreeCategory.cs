/*
 * Names the three kinds of behaviour tree: Npc, CombatParticipant and Crowd.
 */
namespace Assets.Scripts.Mission.AI.System
{
    public enum BehaviorTreeCategory
    {
        Npc = 0,
        CombatParticipant,
        Crowd
    }
}
