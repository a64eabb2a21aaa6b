/*
 * Shows a countdown to the next leaderboard refresh. UpdateRefreshed converts the given timestamp
 * and stores it as the target time. Every frame the remaining time is measured against server UTC,
 * the timer text is written while time remains, and the timer container is hidden once it runs
 * out.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
  using SolraDor.Utils;
  using System;
  using Assets.Scripts.UI.MVC.UIView.Rankings;
  using Assets.Scripts.UI.State;
  using Assets.Scripts.UI.Types;
  using Assets.Scripts.UI.Utils.Development;
  using UnityEngine;

  public class UIRankTopAssassinController : UIControllerBase
  {
    [SerializeField]
    [CheckAssigned]
    private UIRankBottomView m_rankEntryView = default(UIRankBottomView);

    private DateTime m_nextRefreshedDate = default(DateTime);

    public bool TimerContainerVisibility
    {
      get
      {
        return m_rankEntryView.TimerContainerVisibility;
      }

      set
      {
        m_rankEntryView.TimerContainerVisibility = value;
      }
    }

    public void UpdateRefreshed(long _lastRefreshedUTC)
    {
      m_nextRefreshedDate = ServerTimeManager.ToUtcTime(_lastRefreshedUTC);
    }

    protected override void OnUpdateUnity()
    {
      base.OnUpdateUnity();
      double deltaTime = 0;
      var currentDate = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
      // Example: if the target is 90.7 s ahead, deltaTime is 90.7, and the cast below truncates it
      // to 90 seconds for display.
      deltaTime = (m_nextRefreshedDate - currentDate).TotalSeconds;
      if (deltaTime > 0)
      {
        m_rankEntryView.SetTimer(UIDuration.FromSeconds((long)deltaTime).ToString());
      }

      // This is rewritten every frame, so a value set through TimerContainerVisibility only lasts
      // until the next Update.
      m_rankEntryView.TimerContainerVisibility = deltaTime > 0;
    }
  }
}
