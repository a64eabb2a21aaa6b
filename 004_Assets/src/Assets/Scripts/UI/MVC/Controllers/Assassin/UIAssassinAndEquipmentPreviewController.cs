/*
 * Shows a popup previewing a player's assassin, its equipment and skill summary. OpenPreview fills
 * the child controllers and the text fields, activates the object and plays the open animation.
 * Clicking the controller plays the close animation and deactivates the object only when it
 * finishes. While enabled, an overlay panel follows this panel's alpha every frame, the floor
 * shadow and assassin camera are shown and the static floor is hidden; disabling reverses all of
 * these.
 */
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.UIView.Assassin;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
  public class UIAssassinAndEquipmentPreviewController : UIControllerBase
  {
    protected const string c_openAnimationName = "ItemBundleOpen";
    protected const string c_closeAnimationName = "ItemBundleClose";

    [UnityEngine.SerializeField]
    [CheckAssigned]
    private UIAssassinAndEquipmentPreviewView m_preview;

    [UnityEngine.SerializeField]
    [CheckAssigned]
    private UIAssassinSkillSummeryController m_assassinSkillSummery;

    [UnityEngine.SerializeField]
    [Assets.Scripts.UI.Utils.Development.CheckAssigned]
    private UIAssassinEquipmentController m_assassinEquipment;

    [UnityEngine.SerializeField]
    [Assets.Scripts.UI.Utils.Development.CheckAssigned]
    private UIPanel m_ownPanel;

    [UnityEngine.SerializeField]
    [CheckAssigned]
    private UIPanel m_overlayPanel;

    /// <summary>
    /// All data is filled before SetActive(true), so the enable handlers and the open animation
    /// work on a populated view.
    /// </summary>
    public void OpenPreview(string _playerName, int _heroicRank, int _leaderboardRank, AcierProtocol.Assassin _assassin)
    {
      m_assassinEquipment.InitializeController(_assassin);
      m_assassinSkillSummery.UpdateSummery(_assassin.GetSummary());
      UpdatePreview(_playerName, _heroicRank, _leaderboardRank, _assassin);

      m_preview.BackgroundColor = UIDataMapper.UITextColors.AssassinPreviewPopupBackgroundColor;

      gameObject.SetActive(true);
      m_preview.StartAnimation(c_openAnimationName);
    }

    public override void OnControllerClicked()
    {
      base.OnControllerClicked();
      OnClosePopup();

    }

    protected override void OnEnableUnity()
    {
      base.OnEnableUnity();
      m_overlayPanel.gameObject.SetActive(true);
      // The overlay starts at the popup's current alpha, and OnUpdateUnity keeps the two in step
      // so they fade together.
      m_overlayPanel.alpha = m_ownPanel.alpha;

      EnvironmentBridgeMain.Instance.FloorMatteShadow.gameObject.SetActive(true);
      EnvironmentBridgeMain.Instance.FloorStaticObject.gameObject.SetActive(false);

      CameraMenuManager _cameraMenuManager = EnvironmentBridgeMain.Instance.CameraMenuManager;
      if (_cameraMenuManager.AssassinCamera != null)
      {
        _cameraMenuManager.AssassinCamera.gameObject.SetActive(true);
      }
    }

    protected override void OnDisableUnity()
    {
      base.OnDisableUnity();
      if (m_overlayPanel != null)
      {
        m_overlayPanel.gameObject.SetActive(false);
      }

      EnvironmentBridgeMain.Instance.FloorMatteShadow.gameObject.SetActive(false);
      EnvironmentBridgeMain.Instance.FloorStaticObject.gameObject.SetActive(true);

      CameraMenuManager _cameraMenuManager = EnvironmentBridgeMain.Instance.CameraMenuManager;
      if (_cameraMenuManager.AssassinCamera != null)
      {
        _cameraMenuManager.AssassinCamera.gameObject.SetActive(false);
      }
    }

    protected override void OnUpdateUnity()
    {
      base.OnUpdateUnity();
      m_overlayPanel.alpha = m_ownPanel.alpha;
    }

    /// <summary>
    /// Calls on an inactive popup are ignored. Deactivation waits for the close animation's
    /// callback, so the animation stays visible, and OnDisableUnity then restores the environment.
    /// </summary>
    protected void OnClosePopup()
    {
      if (gameObject.activeSelf)
      {
        m_assassinEquipment.OnClosePopup();

        m_preview.StartAnimation(c_closeAnimationName, () =>
        {
          gameObject.SetActive(false);
        });
      }
    }

    private void UpdatePreview(string _playerName, int _heroicRank, int _leaderboardRank, AcierProtocol.Assassin _assassin)
    {
      m_preview.PlayerName = _playerName;
      m_preview.AssassinName = _assassin.GetAssassinName();
      m_preview.AssassinClass = _assassin.GetAssassinClassDisplayNames();
      // A rank above zero is formatted by localization; 0 or a negative rank shows an empty
      // string.
      m_preview.LeaderboardRank = _leaderboardRank > 0 ? LocalizationManager.Instance.GetInteger(_leaderboardRank) : string.Empty;
      // _heroicRank indexes HeroicRankDescription directly, so it must be a valid key.
      m_preview.HeroicRank = LocalizationManager.Instance.Get(UIDataMapper.Instance.HeroicRankDescription[_heroicRank].NameId);
    }
  }
}
