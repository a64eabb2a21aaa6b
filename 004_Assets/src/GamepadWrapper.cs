/*
 * Polls the active InControl device once per frame and exposes the result as named stick vectors
 * and button states, so game code reads these properties instead of the device. Update first
 * clears HasInput, and any stick past the dead zone, new press or held button sets it again; that
 * flag refreshes the countdown behind HadInput and accumulates into HadInputInLevel. When the
 * level named "Empty" loads, the accumulated flag is reported to TrackingManager under the
 * previous level and then reset. Device attachment is forwarded through OnControllerConnected
 * while subscribed between Start and OnDestroy.
 */
using System;
using Assets.Scripts.Tracking;
using InControl;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

public class GamepadWrapper : MonoBehaviour
{
    public event Action OnControllerConnected;

    public const float InputTimeout = 10.0f;
    public const float DeadZone = 0.19f;
    
    /// <summary>
    /// Square of DeadZone (0.19 × 0.19), compared with sqrMagnitude to avoid a square root; a stick
    /// at (0.1, 0.15) gives 0.0325 and counts as idle, while (0.2, 0) gives 0.04 and counts as
    /// input.
    /// </summary>
    public const float DeadZoneSq = 0.0361f;

    /// <summary>
    /// Seconds left before HadInput turns false: set to InputTimeout on any input, otherwise
    /// reduced by frame time and allowed to fall below zero while idle.
    /// </summary>
    private float m_inputClock;

    /// <summary>
    /// Name of the last loaded level other than "Empty"; it stays empty until one loads, which
    /// suppresses tracking.
    /// </summary>
    private string m_previousLoadedLevel = string.Empty;

    public bool HasLeftStick
    {
        get
        {
            InputDevice device = InputManager.ActiveDevice;
            // All four left-stick directions must exist; otherwise Update substitutes the D-pad
            // reading for the stick.
            return device.HasControl(InputControlType.LeftStickLeft) &&
                   device.HasControl(InputControlType.LeftStickRight) &&
                   device.HasControl(InputControlType.LeftStickDown) &&
                   device.HasControl(InputControlType.LeftStickUp);
        }
    }

    public bool HasInput
    {
        get;
        private set;
    }

    public bool HadInput
    {
        get { return m_inputClock > 0; }
    }

    public bool HadInputInLevel
    {
        get;
        private set;
    }

    #region InputCalculation

    public Vector2 Direction
    {
        get;
        private set;
    }

    public Vector2 Select
    {
        get;
        private set;
    }

    public Vector2 SelectAnimus
    {
        get;
        private set;
    }

    public Vector2 Camera
    {
        get;
        private set;
    }

    public Vector2 SkillWheel
    {
        get;
        private set;
    }

    public bool AcceptHeld
    {
        get;
        private set;
    }

    public bool AcceptDown
    {
        get;
        private set;
    }

    public bool AcceptUp
    {
        get;
        private set;
    }

    public bool CloseDown
    {
        get;
        private set;
    }

    public bool CloseUp
    {
        get;
        private set;
    }

    public bool ScrollTabLeftDown
    {
        get;
        private set;
    }

    public bool ScrollTabRightDown
    {
        get;
        private set;
    }

    public bool SkillWheelHeld
    {
        get;
        private set;
    }

    public bool SkillWheelReleased
    {
        get;
        private set;
    }

    public bool ActionHeld
    {
        get;
        private set;
    }

    public bool FreeAimHeld
    {
        get;
        private set;
    }

    public bool FreeAimDown
    {
        get;
        private set;
    }

    public bool FreeAimUp
    {
        get;
        private set;
    }

    public bool PauseDown
    {
        get;
        private set;
    }

    public bool CameraRealignDown
    {
        get;
        private set;
    }

    public bool CameraRealignReleased
    {
        get;
        private set;
    }

    public bool CameraRealignHold
    {
        get;
        private set;
    }

    public bool ActionUp
    {
        get;
        private set;
    }

    public bool ActionDown
    {
        get;
        private set;
    }

    public bool SwitchProfileDown
    {
        get;
        private set;
    }

    public bool SwitchProfileUp
    {
        get;
        private set;
    }

    public bool ShowObjectivesUp
    {
        get;
        private set;
    }

    #endregion

    protected void Start()
    {
        m_inputClock = 0;
        InputManager.OnDeviceAttached += OnDeviceAttached;
    }

    protected void OnDestroy()
    {
        InputManager.OnDeviceAttached -= OnDeviceAttached;
    }

    private void OnDeviceAttached ( InputDevice _obj )
    {
        if ( null != OnControllerConnected )
        {
            OnControllerConnected();
        }
    }

    protected void Update()
    {
        HasInput = false;

        Vector2 leftDir = GetAxis2D( InputManager.ActiveDevice.LeftStick );
        // Captured before the D-pad is read, because HasInput only accumulates; at this point it
        // reflects the left stick alone.
        bool hadLeftDirInput = HasInput;

        Vector2 dPadDir = GetAxis2D( InputManager.ActiveDevice.DPad );

        if (HasLeftStick == false)
            leftDir = dPadDir;

        // Outside combat leftDir (the stick, or the D-pad on a device without one) drives
        // Direction; in combat the D-pad does unless the left stick moved this frame.
        Direction = hadLeftDirInput || !CombatController.IsActive
                  ? leftDir
                  : dPadDir;

        Select = hadLeftDirInput 
               ? leftDir 
               : dPadDir;
        
        SelectAnimus = hadLeftDirInput 
                     ? leftDir 
                     : dPadDir;

        // Camera and SkillWheel both read the right stick; SkillWheel negates Y, so a reading of
        // (0,1) becomes (0,-1).
        Camera = GetAxis2D( InputManager.ActiveDevice.RightStick );

        // SkillWheel only uses the right stick, not the left stick or dpad.
        SkillWheel = GetAxis2D( InputManager.ActiveDevice.RightStick, true );

        // Several properties read the same control: Action1 feeds Accept and Action, Action2 feeds
        // Close and SwitchProfile, and RightTrigger feeds ScrollTabRightDown and ShowObjectivesUp,
        // so callers choose the meaning by context.
        AcceptHeld = GetButtonHeld( InputControlType.Action1 );
        AcceptDown = GetButtonDown( InputControlType.Action1 );
        AcceptUp = GetButtonUp( InputControlType.Action1 );
        CloseDown = GetButtonDown( InputControlType.Action2 );
        CloseUp = GetButtonUp( InputControlType.Action2 );
        ScrollTabLeftDown = GetButtonDown( InputControlType.LeftTrigger );
        ScrollTabRightDown = GetButtonDown( InputControlType.RightTrigger );

        SkillWheelHeld = GetButtonHeld( InputControlType.RightBumper );
        SkillWheelReleased = GetButtonUp( InputControlType.RightBumper );

        ActionHeld = GetButtonHeld( InputControlType.Action1 );
        ActionDown = GetButtonDown( InputControlType.Action1 );
        ActionUp = GetButtonUp( InputControlType.Action1 );
        FreeAimHeld = GetButtonHeld( InputControlType.Action3 );
        FreeAimDown = GetButtonDown( InputControlType.Action3 );
        FreeAimUp = GetButtonUp( InputControlType.Action3 );
        PauseDown = GetButtonDown( InputControlType.Command );
        CameraRealignDown = GetButtonDown( InputControlType.LeftBumper );
        CameraRealignHold = GetButtonHeld( InputControlType.LeftBumper );
        CameraRealignReleased = GetButtonUp( InputControlType.LeftBumper );
        SwitchProfileDown = GetButtonDown( InputControlType.Action2 );
        SwitchProfileUp = GetButtonUp( InputControlType.Action2 );
        ShowObjectivesUp = GetButtonUp( InputControlType.RightTrigger );

        // After the last input HadInput stays true for about 10 seconds of frames, then turns
        // false.
        if ( HasInput )
        {
            m_inputClock = InputTimeout;
        }
        else
        {
            m_inputClock -= Time.deltaTime;
        }

        // Cleared only when the "Empty" level loads.
        HadInputInLevel |= HasInput;
    }

    protected void OnLevelWasLoaded( int _level )
    {
        if ( Application.loadedLevelName != "Empty" )
        {
            m_previousLoadedLevel = Application.loadedLevelName;
        }
        else
        {
            // Nothing is reported before the first non-"Empty" level has loaded, or when no input
            // occurred since the last reset.
            if ( HadInputInLevel && m_previousLoadedLevel != string.Empty )
            {
                if ( m_previousLoadedLevel == "AnimusGlobe" )
                {
                    TrackingManager.AddGamePadTrackPoint( "Animus", true );
                }
                else
                {
                    TrackingManager.AddGamePadTrackPoint( "Mission", true );
                }
            }

            m_inputClock = 0;
            HadInputInLevel = false;
        }
    }

    private Vector2 GetAxis2D( TwoAxisInputControl _inputControl, bool _invertY = false )
    {
        Vector2 axis = new Vector2( _inputControl.X, _inputControl.Y * ( _invertY ? -1 : 1 ) );
        HasInput |= axis.sqrMagnitude > DeadZoneSq;
        return axis;
    }

    private bool GetButtonDown( InputControlType _name )
    {
        bool wasPressed = InputManager.ActiveDevice.GetControl( _name ).WasPressed;
        HasInput |= wasPressed;
        return wasPressed;
    }

    private bool GetButtonUp( InputControlType _name )
    {
        var control = InputManager.ActiveDevice.GetControl( _name );
        // Releases do not set HasInput, so a release alone leaves the countdown running.
        return control.WasReleased;
    }

    private bool GetButtonHeld( InputControlType _name )
    {
        bool isPressed = InputManager.ActiveDevice.GetControl( _name ).IsPressed;
        HasInput |= isPressed;
        return isPressed;
    }
}
