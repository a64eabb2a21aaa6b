using UnityEngine;

namespace Assets.Scripts.UI.NGUI_Extensions
{
	public class TweenCustom : UITweener
	{
		public delegate void OnCustomUpdateDelegate(float _factor);
		public OnCustomUpdateDelegate OnCustomUpdate;

		protected override void OnUpdate (float factor, bool isFinished)
		{
			// The finishing call is forwarded as well. The factor is clamped because curves may return
			// values outside 0 to 1.
			if (OnCustomUpdate != null)
			{
				OnCustomUpdate(Mathf.Clamp01(factor));
			}
		}
	}
}
