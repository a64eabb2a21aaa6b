/*
 * UI model wrapping a protocol Assassin. Class names, name and summary are derived from it, and
 * become an empty string or null when Assassin is null. Subclasses override Assassin or these
 * getters to take the data elsewhere.
 */
namespace Assets.Scripts.UI.MVC.Models.Assassin
{
  using AcierProtocol;
  using Assets.Scripts.UI.Utils.Extensions;
  using UnityEngine;

  public class UIAssassinBaseModel :  UIModelBase
  {
    public int SortId;

    public virtual Assassin Assassin { get; set; }

    public virtual string Title { get; set; }

    public virtual Color SelectedTextColor { get; set; }

    public virtual Color DeselectedTextColor { get; set; }

    public virtual string ClassName
    {
      get
      {
        return Assassin != null ? Assassin.GetAssassinClassDisplayNames() : string.Empty;
      }
    }

    public virtual string AssassinName
    {
      get
      {
        return Assassin != null ? Assassin.GetAssassinName() : string.Empty;
      }
    }

    public virtual Assets.Scripts.UI.Utils.Extensions.AssassinSummary Summery
    {
      get
      {
        return Assassin != null ? Assassin.GetSummary() : null;
      }
    }

    /// <summary>
    /// Parameters are ref, so with no Assassin all four keep the caller's values. Otherwise the out
    /// call overwrites all four, and its fifth flag is discarded.
    /// </summary>
    public virtual void GetAssasssinPortraitData(
      ref global::Database.GameID _headId,
      ref global::Database.GameID _humanoidId,
      ref global::Database.GameID _colorId,
      ref global::Database.GameID _itemId)
    {
      if (Assassin != null)
      {
        bool temp;
        Assassin.GetAssasssinPortraitData(out _headId, out _humanoidId, out _colorId, out _itemId, out temp);
      }
    }
  }
}
