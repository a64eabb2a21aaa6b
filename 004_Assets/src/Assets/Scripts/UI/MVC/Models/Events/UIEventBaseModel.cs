/*
 * Base model for progress entries that can be claimed. Every getter returns a neutral default:
 * zero progress, not locked, claimed or claimable, and empty texts. There is one reward item,
 * whose initialization and claim do nothing. Subclasses override the parts they use.
 */
namespace Assets.Scripts.UI.MVC.Models.Events
{
  using Assets.Scripts.UI.MVC.Controllers.Misc;
  using System;

  public class UIEventBaseModel : UIModelBase
  {
    public virtual int CurrentValue
    {
      get
      {
        return 0;
      }
    }

    public virtual int MaxValue
    {
      get
      {
        return 0;
      }
    }

    public virtual bool IsClaimed
    {
      get
      {
        return false;
      }
    }

    public virtual bool IsClaimable
    {
      get
      {
        return false;
      }
    }

    public virtual bool CanClaimItem
    {
      get
      {
        return false;
      }
    }

    public virtual string HeaderText
    {
      get
      {
        return string.Empty;
      }
    }

    public virtual string HeaderDescription
    {
      get
      {
        return string.Empty;
      }
    }

    public virtual bool IsLocked
    {
      get
      {
        return false;
      }
    }

    public virtual int RewardItemCount()
    {
      return 1;
    }

    public virtual void InitializeRewardItem(int _rewardIndex, UIRewardItemController _items)
    {
    }

    /// <summary>
    /// A claim animation plays only for indexes inside the reward count. With the default count of
    /// 1, index 0 gives true and index 1 gives false.
    /// </summary>
    public virtual bool ShouldPlayClaimAnimationForReward(int _itemIndex)
    {
      return RewardItemCount() > _itemIndex;
    }

    public virtual void UpdateData()
    {
    }

    /// <summary>
    /// By default the callback is never invoked, so a caller waiting on it gets no answer unless a
    /// subclass overrides this.
    /// </summary>
    public virtual void OnClaimItem(Action<bool, bool, bool> _onItemClaimed)
    {
    }
  }
}
