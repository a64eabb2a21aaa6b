/*
 * Shows a gamepad reference screen whose labels switch between two layouts, and stores an opt-in
 * for reopening this screen when a controller connects. OnScreenInit loads the opt-in into its
 * toggle slider and subscribes to the buttons and the gamepad connect event. OnEnable starts
 * loading the gamepad picture and picks the layout from whether the animus scene is loaded. It
 * then fills the labels and, outside the animus, pauses the timer after remembering the earlier
 * pause state. Leaving saves the opt-in and either returns to the previous screen with that pause
 * state or unpauses; OnDisable releases the picture.
 */
using System.Collections;
using SolraDor.Utils;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

public class GamepadNavigation : UIScreenChild
{
    private static class OptionStrings
    {
        public const string GamepadNotification = "GamepadPlugInNotification";
    }

    private const string c_GamepadTexture = "UI/Texture/aUI_img_gamepad";

    [SerializeField]
    private UIButton m_backButton;

    [SerializeField]
    private UIExtendedButton m_switchLayoutButton;

    [SerializeField]
    private UIExtendedLabel m_headerLabel;

    [SerializeField]
    private UITexture m_gamepadTexture;

    [SerializeField]
    private UIExtendedLabel m_labelDigitalPad;

    [SerializeField]
    private UIExtendedLabel m_labelLeftAnalogStick;

    [SerializeField]
    private UIExtendedLabel m_labelRightAnalogStick;

    [SerializeField]
    private UIExtendedLabel m_labelLowerActionButtons;

    [SerializeField]
    private UIExtendedLabel m_labelUpperActionButtons;

    [SerializeField]
    private UIExtendedLabel m_labelLeftTrigger;

    [SerializeField]
    private UIExtendedLabel m_labelRightTrigger;

    [SerializeField]
    private UIExtendedLabel m_labelCenterButton;

    [SerializeField]
    private UISlider m_notificationSlider;

    [SerializeField]
    private GenericToggleHighlighter m_notificationSliderHighlighter;

    private ResourceRequest m_resource;

    /// <summary>
    /// Pause state captured before this screen paused the timer; handed back or acted on in
    /// GoBackToPreviousScreen.
    /// </summary>
    private Timer.EPauseState m_previousPauseState;

    /// <summary>
    /// OnToggle does nothing until the first Initialize has run.
    /// </summary>
    private bool m_isInitialized;

    private bool m_isAnimusLayout = true;

    /// <summary>
    /// Stays true when no stored value exists.
    /// </summary>
    private bool m_showScreenOnConnect = true;

    protected override void OnScreenInit()
    {
        ReadSettings();
        EventDelegate.Add(m_backButton.onClick, GoBackToPreviousScreen);
        EventDelegate.Add(m_switchLayoutButton.onClick, SwitchLayout);
        AcierInputHandler.Instance.Gamepad.OnControllerConnected += GamepadControllerConnected;
    }

    /// <summary>
    /// When the opt-in is on, closes the options screens and then opens this screen by its id.
    /// </summary>
    private void GamepadControllerConnected()
    {
        if (!m_showScreenOnConnect)
        {
            return;
        }
        OptionsScreenHelper.Close();
        OptionsScreenHelper.ActivateMenu(m_screen.ScreenId);
    }

    public void OnEnable()
    {
        // The texture loads asynchronously while the rest of setup runs in this frame.
        this.StartCoroutine(LoadImage());
        m_isAnimusLayout = Main.Instance.SceneLoader.InAnimus;
        Initialize();
        if (!Main.Instance.SceneLoader.InAnimus)
        {
            // Recorded before pausing so the exit path can restore or act on it.
            m_previousPauseState = SolraDor.Utils.Singleton<Timer>.Instance.PauseState;
            SolraDor.Utils.Singleton<Timer>.Instance.Pause(Timer.EPauseState.PAUSE_MENU);
        }
    }

    public void OnDisable()
    {
        // Counterpart of LoadImage: clears the texture reference, then unloads the loaded asset.
        UnloadImage();
    }

    protected override void OnScreenDestroy()
    {
        EventDelegate.Remove(m_backButton.onClick, GoBackToPreviousScreen);
        EventDelegate.Remove(m_switchLayoutButton.onClick, SwitchLayout);
        AcierInputHandler.Instance.Gamepad.OnControllerConnected -= GamepadControllerConnected;
    }

    private void SwitchLayout()
    {
        m_isAnimusLayout = !m_isAnimusLayout;
        Initialize();
    }

    public override void OnBackKey()
    {
        GoBackToPreviousScreen();
    }

    public void OnToggle()
    {
        if (m_isInitialized)
        {
            // A slider above the midpoint means show on connect. This only updates the field; it
            // is saved on exit.
            m_showScreenOnConnect = (m_notificationSlider.value > 0.5f);
        }
    }

    private void GoBackToPreviousScreen()
    {
        SaveSettings();
        Singleton<UIScreenManager>.Instance.PopScreen();
        // After the intro mission, the previous screen is pushed and its OptionsMenuNavigation, if
        // present, receives the remembered pause state. Otherwise no screen is pushed, and the
        // timer is unpaused only if nothing was paused before this screen opened.
        if (EntitlementExtensions.HasCompletedIntroMission())
        {
            UIScreen screen = Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen);
            OptionsMenuNavigation componentInChildren = screen.GetComponentInChildren<OptionsMenuNavigation>();
            if (componentInChildren != null)
            {
                componentInChildren.PreviousPauseState = m_previousPauseState;
            }
            Singleton<UIScreenManager>.Instance.PushScreen(screen);
        }
        else if (m_previousPauseState == Timer.EPauseState.PAUSE_NOTHING)
        {
            SolraDor.Utils.Singleton<Timer>.Instance.Unpause();
        }
    }

    private void Initialize()
    {
        // The button names the other layout while the header names the current one, so each press
        // of SwitchLayout swaps both.
        m_switchLayoutButton.SetLabel((m_isAnimusLayout ? StringId.GAMEPAD_CHANGE_TO_STD_LAYOUT : StringId.GAMEPAD_CHANGE_TO_ANIMUS_LAYOUT));
        m_headerLabel.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_CHANGE_TO_ANIMUS_LAYOUT : StringId.GAMEPAD_CHANGE_TO_STD_LAYOUT);
        m_labelLeftAnalogStick.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_LEFT_ANALOG_CLIMB_ROOFTOP : StringId.GAMEPAD_LABEL_LEFT_ANALOG);
        m_labelRightAnalogStick.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_RIGHT_ANALOG_CLIMB_ROOFTOP : StringId.GAMEPAD_LABEL_RIGHT_ANALOG);
        m_labelLowerActionButtons.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_LOWER_ACTION_BUTTONS_CLIMB_ROOFTOP : StringId.GAMEPAD_LABEL_LOWER_ACTION_BUTTONS);
        m_labelUpperActionButtons.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_UPPER_ACTION_BUTTONS_CLIMB_ROOFTOP : StringId.GAMEPAD_LABEL_UPPER_ACTION_BUTTONS);
        m_labelLeftTrigger.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_LEFT_TRIGGER_ANIMUS_LAYOUT : StringId.GAMEPAD_LABEL_LEFT_TRIGGER);
        m_labelRightTrigger.text = LocalizationManager.Instance.Get(m_isAnimusLayout ? StringId.GAMEPAD_LABEL_LEFT_TRIGGER_ANIMUS_LAYOUT : StringId.GAMEPAD_LABEL_RIGHT_TRIGGER);
        m_labelCenterButton.text = LocalizationManager.Instance.Get(StringId.GAMEPAD_LABEL_BIG_CENTER_BUTTON);
        // The digital pad label is set and shown only in the standard layout; in the animus layout
        // it is hidden.
        if (!m_isAnimusLayout)
        {
            m_labelDigitalPad.text = LocalizationManager.Instance.Get(StringId.GAMEPAD_LABEL_DIGITAL_PAD);
        }
        m_labelDigitalPad.gameObject.SetActive(!m_isAnimusLayout);
        m_isInitialized = true;
    }

    private void ReadSettings()
    {
        if (PlayerPrefs.HasKey("GamepadPlugInNotification"))
        {
            m_showScreenOnConnect = PlayerPrefsExtension.GetBool("GamepadPlugInNotification");
        }
        // Slider value 1 means on. The highlighter is refreshed here because the value was set
        // from code.
        m_notificationSlider.value = (m_showScreenOnConnect ? 1f : 0f);
        m_notificationSliderHighlighter.OnValueChange();
    }

    private void SaveSettings()
    {
        PlayerPrefsExtension.SetBool("GamepadPlugInNotification", m_showScreenOnConnect);
    }

    private IEnumerator LoadImage()
    {
        m_resource = Resources.LoadAsync<Texture2D>("UI/Texture/aUI_img_gamepad");
        // Polls once per frame until the asynchronous load finishes.
        while (!m_resource.isDone)
        {
            yield return 0;
        }
        // Full UV rect so the whole texture is shown.
        m_gamepadTexture.uvRect = new Rect(0f, 0f, 1f, 1f);
        // The as cast yields null if the loaded asset is not a Texture2D.
        m_gamepadTexture.mainTexture = m_resource.asset as Texture2D;
    }

    private void UnloadImage()
    {
        m_gamepadTexture.mainTexture = null;
        Resources.UnloadAsset(m_resource.asset);
    }
}
