/*
 * Describes one dropdown entry: its icons, label, initial selection and enabled state, plus the
 * callbacks UIDropDown calls when the selection changes.
 */
using System;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Behaviours
{
	public sealed class UIDropDownItemConfiguration
	{
		public EFilter FilterType;
		public object Data;
		public String IconName;
		public String IconNameDisabled;
		public String Label;
		public bool Selected;
		public bool IsEnabled;
		public Action<bool, UIDropDownItemConfiguration> OnSelectionChange;
		public Action<bool, UIDropDownItemConfiguration> OnStateChangedFinished;
	}
}
