/*
 * Credits item kinds: Count is five, the number of real kinds, and Invalid is -1.
 */
namespace Assets.Scripts.UI.Screens.CreditsScreen
{
	public enum ECreditsItemType
	{
		Invalid = -1,
		Section = 0,
		Department = 1,
		Job = 2,
		Person = 3,
		Text = 4,
		Count = 5
	}
}
