/*
 * When its screen activates, sets CreateVisuals to false on the scene's assassin display. On
 * destroy, the activation hook is removed if the screen still exists.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Behaviours
{
	public class UIAssassinSelectionHelperWithoutAvatar : UIScreenChild
	{
		#region Init
		protected override void OnScreenInit()
		{
			EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
		}

		protected override void OnScreenDestroy()
		{
			if (m_screen == null)
			{
				return;
			}

			EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
		}
		#endregion

		#region Event handling
		private void OnScreenActivate()
		{
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.CreateVisuals = false;
		}
		#endregion
	}
}
