/*
 * Currency icon widget that carries mystery-box resource rewards to the inventory. The manager
 * sets its sprite before animating it, and it can also play a quality-dependent mystery-box
 * effect.
 */
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
  public class UIRecivedResourceFromMysteryBox : UIRecivedBase
  {
    [SerializeField]
    private UISprite m_coinSprite; 
    
    [SerializeField]
    private MysteryBoxEffects m_effects;

    protected override void OnAwake()
    { }

    public void PlayMysteryBoxEffects(Quality.EQuality _quality)
    {
      if (m_effects != null)
      {
        m_effects.PlayEffect(_quality);
      }
    }

    public void SetSpriteData(UISprite _sprite)
    {
      SetSpriteData(_sprite.spriteName);
    }

    public void SetSpriteData(string _spriteName)
    {
      m_coinSprite.spriteName = _spriteName;
    }

    /// <summary>
    /// Looks up the currency description by the enum's int value. If none is registered, the sprite
    /// is left unchanged. MakePixelPerfect resizes the sprite to fit the chosen icon.
    /// </summary>
    public void SetSpriteData(EResourceType _resType, bool _useLargeIcon)
    {
      CurrencyDescription currency = null;
      if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_resType, out currency))
      {
        m_coinSprite.spriteName = _useLargeIcon ? currency.IconName : currency.SmallIconName;
        m_coinSprite.MakePixelPerfect();
      }
    }
  }
}
