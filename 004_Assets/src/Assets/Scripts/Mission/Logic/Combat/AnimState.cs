/*
 * Animation states a combat character can be in, numbered from Idle at 0 to Dead at 5.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
	public enum AnimState
	{
		Idle = 0,
		Move = 1,
		Turn = 2,
		Attack = 3,
		Reaction = 4,
		Dead = 5
	}
}
