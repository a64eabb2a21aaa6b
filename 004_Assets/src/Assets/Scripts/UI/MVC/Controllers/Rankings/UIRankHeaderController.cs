/*
 * Copies a header model's title, score name and score icon into the header view, and always tints
 * the view with one fixed color.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using Assets.Scripts.UI.MVC.Models.Rankings;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.Utils.Development;
  using UnityEngine;

  public class UIRankHeaderController : UIControllerBase
  {
    [CheckAssigned]
    [SerializeField]
    private UIRankHeaderView m_rankHeaderView = default(UIRankHeaderView);

    /// <summary>
    /// Protected and static, so every instance and subclass shares this single tint.
    /// </summary>
    protected static readonly Color s_selectedTextColor = new Color32(6, 88, 102, 255);
    public void UpdateRankHeader(UIRankHeaderBaseModel _data)
    {
      m_rankHeaderView.SetTitle(_data.Name);
      m_rankHeaderView.SetScoreTypeName(_data.ScoreName);
      m_rankHeaderView.SetScoreIcon(_data.ScoreIcon);
      m_rankHeaderView.SetColor(s_selectedTextColor);
    }
  }
}
