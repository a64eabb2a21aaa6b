/*
 * Kinds of victim an entity can be; Invalid at 0 is the default value.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public enum EVictimType
	{
		Invalid = 0,
		Escortee = 1,
		Captive = 2
	}
}
