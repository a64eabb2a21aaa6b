using AcierProtocol;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	/// <summary>
	/// A flying item: shows the picture of the given texture, shop bundle or loot.
	/// </summary>
	public class UIRecivedItem : UIRecivedBase
	{
		[SerializeField]
		private UIPortraitTexture m_texture;

		protected override void OnAwake()
		{ }

		public void SetTextureData(UIPortraitTexture _texture)
		{
			m_texture.SetBasicMaterialData(_texture);
		}

		public void SetTextureData(UITexture _texture)
		{
			m_texture.mainTexture = _texture.mainTexture;
		}

		public void SetTextureData(ShopBundle _shopBundle)
		{
			UIItemUtil.UpdateShopItemReward(_shopBundle, true, m_texture);
		}

		public void SetTextureData(LootTemplate _lootTemplate)
		{
			UIItemUtil.UpdateItemByLootTemplate(_lootTemplate, true, m_texture);
		}
	}
}
