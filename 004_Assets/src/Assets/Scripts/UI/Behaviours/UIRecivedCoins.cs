using AcierProtocol;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	/// <summary>
	/// A flying coin: shows the icon of the currency, large or small.
	/// </summary>
	public class UIRecivedCoins : UIRecivedBase
	{
		[SerializeField]
		private UISprite m_coinSprite;

		protected override void OnAwake()
		{ }

		/// <summary>
		/// An unknown resource type leaves the current sprite unchanged.
		/// </summary>
		public void SetSpriteData(EResourceType _resType, bool _useLargeIcon)
		{
			CurrencyDescription currency;
			if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_resType, out currency))
			{
				m_coinSprite.spriteName = _useLargeIcon ? currency.IconName : currency.SmallIconName;
				m_coinSprite.MakePixelPerfect();
			}
		}
	}
}
