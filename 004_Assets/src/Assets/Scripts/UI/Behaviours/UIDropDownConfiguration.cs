/*
 * Holds the item configurations that UIDropDown.Initialize builds its list from.
 */
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Behaviours
{
	public class UIDropDownConfiguration
	{
		public BBList<UIDropDownItemConfiguration> Items;
	}
}
