/*
 * Exposes the standard and heroic portrait textures of an assassin portrait so a controller can
 * fill them; it holds no logic.
 */
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Assassin
{
    public class UIAssassinPortraitView : UIViewPresenterBase
    {
        [CheckAssigned] [SerializeField]  private UIPortraitTexture                       m_assassinPortrait;
        [CheckAssigned] [SerializeField]  private UIHeroicPortraitTexture                m_assassinHeroicPortrait;
        public UIPortraitTexture AssassinPortrait                                         => m_assassinPortrait;
        public UIHeroicPortraitTexture AssassinHeroicPortrait                             => m_assassinHeroicPortrait;
    }
}
