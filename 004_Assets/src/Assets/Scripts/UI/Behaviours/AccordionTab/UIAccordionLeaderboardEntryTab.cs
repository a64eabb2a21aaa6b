namespace Assets.Scripts.UI.Behaviours.AccordionTab
{
	/// <summary>
	/// A leaderboard tab of the leaderboard accordion.
	/// </summary>
	public class UIAccordionLeaderboardEntryTab : UIAccordionEntryTab
	{
	}
}
