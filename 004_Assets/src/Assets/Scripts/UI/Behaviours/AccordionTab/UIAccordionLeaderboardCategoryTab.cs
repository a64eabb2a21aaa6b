namespace Assets.Scripts.UI.Behaviours.AccordionTab
{
	/// <summary>
	/// A category tab of the leaderboard accordion.
	/// </summary>
	public class UIAccordionLeaderboardCategoryTab : UIAccordionCategoryTab
	{
	}
}
