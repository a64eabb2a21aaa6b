/*
 * Sets a sprite to a currency's icon from UIDataMapper's currency table, keyed by the resource
 * type's int value, using the small or normal icon name. It returns false and leaves the sprite
 * unchanged when the table has no entry.
 */
using AcierProtocol;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Utils
{
    public static class UICurrencyHelper
    {
        public static bool SetCurrenySymbol(UISprite _sprite, EResourceType _resource, bool _small)
        {
			CurrencyDescription currencyDesc;
			if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_resource, out currencyDesc))
			{
                _sprite.spriteName = _small ? currencyDesc.SmallIconName : currencyDesc.IconName;
                return true;
			}
			return false;
		}

        public static bool SetCurrenySymbol(UISprite _sprite, Resource _resource, bool _small = false)
        {
            return SetCurrenySymbol(_sprite, _resource.type, _small);
        }
    }
}
