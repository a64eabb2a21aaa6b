/*
 * Sets the button's BBTweenScale to shrink from full scale to 90 percent over the
 * TransitionDuration of the ButtonConfiguration for the button's Type. Without a scale tween or a
 * matching configuration, the tween is left unchanged.
 */
using UnityEngine;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	[RequireComponent(typeof(UIExtendedButton))]
	public class UIButtonShrinkBehaviour : UIButtonTween
	{
		private static readonly Vector3 FROM = new Vector3(1.0f, 1.0f, 1.0f);
		private static readonly Vector3 TO = new Vector3(0.9f, 0.9f, 0.9f);

		protected override void DoUpdateConfig()
		{
			base.DoUpdateConfig();
			var tween = GetTweenAs<BBTweenScale>();
			ButtonConfiguration configuration;
			if (tween != null && UIDataMapper.ButtonConfigurations.TryGetValue((int) Button.Type, out configuration))
			{
				tween.duration = configuration.TransitionDuration;
				tween.from = FROM;
				tween.to = TO;
			}
		}
	}
}
