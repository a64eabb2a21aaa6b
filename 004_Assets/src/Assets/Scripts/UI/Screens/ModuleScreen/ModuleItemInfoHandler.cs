/*
 * Module item info handler that adds a serialized duration label; Init only defers to the base
 * ItemInfoHandler.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ModuleScreen
{
	public class ModuleItemInfoHandler : Generic.ItemInfoHandler
	{
		[SerializeField] private UIExtendedLabel m_durationLabel;

		protected override void Init()
		{
			base.Init();
		}
	}
}
