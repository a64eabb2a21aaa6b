using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	/// <summary>
	/// An item flying out of the mystery box, with the box's reveal effect of its quality.
	/// </summary>
	public class UIRecivedFromMysteryBox : UIRecivedBase
	{
		[SerializeField]
		private UIPortraitTexture m_texture;

		[SerializeField]
		private MysteryBoxEffects m_effects;

		protected override void OnAwake()
		{ }

		public void SetTextureData(UIPortraitTexture _texture)
		{
			m_texture.SetBasicMaterialData(_texture);
		}

		public void PlayMysteryBoxEffects(Quality.EQuality _quality)
		{
			if (m_effects != null)
			{
				m_effects.PlayEffect(_quality);
			}
		}
	}
}
