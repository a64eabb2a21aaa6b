namespace Assets.Scripts.UI.Behaviours.AccordionTab
{
	/// <summary>
	/// A leaf tab of an accordion.
	/// </summary>
	public class UIAccordionEntryTab : UIAccordionBaseTab
	{
	}
}
