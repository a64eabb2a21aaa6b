namespace Assets.Scripts.UI.Screens.Popup.ErrorPopup
{
	/// <summary>
	/// Quest ranks by their index in the profile's rank quests; the first rank has index 0.
	/// </summary>
	public enum EQuestRank
	{
		Rank_1
	}
}
