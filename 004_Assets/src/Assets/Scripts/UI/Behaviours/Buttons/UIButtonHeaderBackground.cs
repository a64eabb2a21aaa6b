/*
 * Plays the global deny sound when the header background is clicked.
 */
using Assets.Scripts.Audio;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	public class UIButtonHeaderBackground:UnityEngine.MonoBehaviour
	{
		public void OnClick()
		{
			AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_deny);
		}
	}
}
