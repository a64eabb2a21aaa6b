/*
 * Shows a shop product label. UpdateByModel stores the model and copies its localization key,
 * background and icon into the view. Show and Hide update the base IsActive flag and then toggle
 * the view.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Shop
{
  using Assets.Scripts.UI.MVC.Models.Shop;
  using Assets.Scripts.UI.MVC.UIView.Shop;
  using Assets.Scripts.UI.Utils.Development;
  using UnityEngine;

  public class UIShopProductLabelController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIShopProductLabelView m_shopProductLabel = default(UIShopProductLabelView);

    private UIShopProductLabelModel m_model = default(UIShopProductLabelModel);

    public override void Show()
    {
      base.Show();
      m_shopProductLabel.Show();
    }

    public override void Hide()
    {
      base.Hide();
      m_shopProductLabel.Hide();
    }

    public void UpdateByModel(UIShopProductLabelModel _model)
    {
      m_model = _model;
      m_shopProductLabel.ProductLocaKey = _model.LocaKey;
      m_shopProductLabel.Background = _model.Background;
      m_shopProductLabel.Icon = _model.Icon;
    }
  }
}
