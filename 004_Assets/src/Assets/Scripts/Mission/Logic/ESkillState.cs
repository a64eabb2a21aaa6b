/*
 * Skill lifecycle states; Inactive is an alias of Idle, so both have the value 0.
 */
namespace Assets.Scripts.Mission.Logic
{
	public enum ESkillState
	{
		Idle = 0,
		Selected = 1,
		Triggered = 2,
		RuleApplied = 3,
		Active = 4,
		Removed = 5,

		Inactive = Idle,
	}
}
