/*
 * Queues popups that offer to share a claimed achievement on Facebook or Weibo and shows them one
 * at a time. OnAchievementClaimed builds a popup configuration and appends it to m_popupQueue.
 * Update moves the head of the queue into m_popupConfigToBeShown and shows it after a two-second
 * real-time delay, pausing while any popup is open. Disabling the component drops both the staged
 * popup and the queue.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Achievements;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using SocialMediaShareAchievementPopup = Assets.Scripts.UI.Screens.Popup.SocialMediaShareAchievementPopup;
using Assets.Scripts.UI.State;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Utils;
using AchievementExtensions = Assets.Scripts.UI.Utils.Extensions.AchievementExtensions;

namespace Assets.Scripts.UI.Behaviours
{
  public class UIShareOnSocialMediaBehaviour
      : UnityEngine.MonoBehaviour
  {
    /// <summary>
    /// Delay, in unscaled seconds, between staging a popup and showing it.
    /// </summary>
    private const float c_showPopupDelayTime = 2f;
    private float m_popupShowTimer;

    readonly BBSimpleList<PopUpConfiguration> m_popupQueue = new BBSimpleList<PopUpConfiguration>(0);
    PopUpConfiguration m_popupConfigToBeShown;

    public void OnAchievementClaimed(AchievementMapping.Definition _achivement)
    {
      if(Main.Instance.FacebookAchievementsEnabled == true)
      {
        if (FacebookManager.CanShareAchievements || WeiboManager.CanShareAchievements)
          CreateShareToSocialMediaPopup(_achivement);
      }
      // Runs Update at once so that a newly queued popup can be staged without waiting for the
      // next frame.
      Update();
    }

    void OnDisable()
    {
      m_popupConfigToBeShown = null;
      m_popupQueue.Clear();
    }

    /// <summary>
    /// The timer does not tick while another popup is open. Each call either shows the staged popup
    /// once its timer reaches zero or, if nothing is staged, stages the queue head with a fresh
    /// two-second timer; it never does both. With two queued popups, the second is staged on the
    /// call after the first is shown.
    /// </summary>
    void Update()
    {
      if (Singleton<UIScreenManager>.Instance.IsPopupOpen())
      {
        return;
      }

      m_popupShowTimer -= RealTime.deltaTime;
      if (m_popupShowTimer <= 0 && m_popupConfigToBeShown != null)
      {
        Singleton<UIScreenManager>.Instance.ShowPopUpScreen(m_popupConfigToBeShown);
        m_popupConfigToBeShown = null;
      }
      else if (m_popupQueue.Count > 0 && m_popupConfigToBeShown == null)
      {
        m_popupConfigToBeShown = m_popupQueue[0];
        m_popupQueue.RemoveAt(0);
        m_popupShowTimer = c_showPopupDelayTime;
      }
    }

    /// <summary>
    /// If the achievement id is missing from its category, achievement stays null and is passed on
    /// as null. The last claimed rank is preferred, with the next available rank as fallback; its
    /// idx goes into both the popup data and the share call.
    /// </summary>
    private void CreateShareToSocialMediaPopup(AchievementMapping.Definition _achivement)
    {
      AchievementsManager achievementsManager = Singleton<StateManager>.Instance.AchievementsManager;

      AchievementCategoryData achievementCategoryData = achievementsManager.GetAchievementCategoryData(_achivement.categoryId);
      Dictionary<string, Achievement> dictionary = achievementCategoryData.IdToAchievements;
      Achievement achievement = null;
      dictionary.TryGetValue(_achivement.id, out achievement);
      AchievementRank achievementRank = AchievementExtensions.GetLastClaimedAchievementRank(achievement);

      if (achievementRank == null)
      {
        achievementRank = AchievementExtensions.GetNextAvailableAchievementRank(achievement);
      }

      // The heading uses the same Facebook-first choice as the share button.
      PopUpConfiguration popupConfiguration = new PopUpConfiguration()
      {
        ShowCloseButton = true,
        OnCloseButtonClicked = () => Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(),
        Aligntarget = UIPopup.EContentAlignTarget.Top,
        Heading = LocalizationManager.Instance.Get(FacebookManager.IsAvailable ? StringId.SocialNetworkPopUpFBShareHeading : StringId.SocialNetworkPopUpWeiboShareHeading),
        Buttons = new ScreenManager.PopUpButtonConfiguration[]
        {
                    new ScreenManager.PopUpButtonConfiguration
                    {
                        Label = LocalizationManager.Instance.Get(StringId.NetworkMessageShareYesButton),
                        ButtonType = ScreenManager.PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = _0 =>
                        {
                            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                            // Facebook is used when available, and Weibo only otherwise. Neither
                            // is called if both are unavailable.
                            if (FacebookManager.IsAvailable)
                            {
                                FacebookManager.ShareAchievement(_achivement, achievementRank.idx);
                            }
                            else if (WeiboManager.IsWeiboAvailable)
                            {
                                WeiboManager.ShareAchievement(_achivement, achievementRank.idx);
                            }
                        }
                    }
                },
        Data = new SocialMediaShareAchievementPopup.SocialMediaShareAchievementContent.SocialMediaAchievementData
        {
          RankIndex = achievementRank.idx,
          AchievementMappingDefinition = _achivement
        }
      };

      // Only queued here; Update decides when the popup appears.
      m_popupQueue.Add(popupConfiguration);
    }
  }
}
