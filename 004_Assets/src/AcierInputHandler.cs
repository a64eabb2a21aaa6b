/*
 * Turns touches, a stylus or mouse buttons into touch, tap, double-tap, drag and select events.
 * Each event goes to the first registered interpreter, in descending InputPriority, that is
 * input-enabled and accepts it. Each frame Update waits for the scene loader and screen manager,
 * then lazily sets up the gamepad wrapper, gamepad UI and parcour feedback. If input is enabled,
 * it fills the two TouchData slots (movement and look) from the platform source, runs each slot
 * through a Touch, Drag or Select state machine, and calls OnUpdate on enabled interpreters.
 * Mission load creates and registers the interpreters, player state change events choose the
 * active one, and unload clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.Mission.HUD;

using SolraDor.Acier;
using SolraDor;
using SolraDor.Common;
using LogicInterface = Assets.Scripts.Mission.UI.LogicInterface;

public class AcierInputHandler : InputHandler {
  ////////////////////////////////////////////////////////////////////
  public const int MovementTouchIndex = 0;

  /// <summary>
  /// Slot indices into the two-entry touch array. The look slot also takes touches that begin in
  /// the second touch area. In the mouse path the slot index doubles as the mouse button number: 0
  /// is left, 1 is right.
  /// </summary>
  public const int LookTouchIndex = 1;

  public bool ShowParcourFeedback = true;

  public bool ShowPlayerSpeed;

  public bool EnableGamepadInAnimus = true;

  public bool EnableSecondTouchArea = true;

  public bool DisableSecondTouchAreaInCombat = true;

  /// <summary>
  /// Bounds of the second touch area, with the screen mapped to -1..1 on each axis (x left to
  /// right, y bottom to top). Order within each pair doesn't matter because IsInSecondTouchArea
  /// sorts them. With the defaults the area is x from 0.2 to 1 and y from -0.75 up to, but not
  /// including, 0. LeftHandedMode mirrors x to -1..-0.2.
  /// </summary>
  public float SecondTouchMinX = 1.0f;

  public float SecondTouchMaxX = 0.2f;

  public float SecondTouchMinY = 0.0f;

  public float SecondTouchMaxY = -0.75f;

  /// <summary>
  /// Fed through InputSensitivityCurve by SensitivityFactor; with the default curve 0 gives 0.5,
  /// 0.5 gives 1.0 and 1 gives 2.0.
  /// </summary>
  public float InputSensitivity = 0.5f;

  public AnimationCurve InputSensitivityCurve = new AnimationCurve(new Keyframe(0.0f, 0.5f), new Keyframe(0.5f, 1.0f), new Keyframe(1.0f, 2.0f));

  /// <summary>
  /// Evaluated at the shorter screen side in inches by PixelScaleFactor. The result divides the
  /// pixel size, so a value above 1 makes the same finger travel count as a longer distance.
  /// </summary>
  public AnimationCurve DPISensitivityFactor = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 1.0f));

  public bool EnableTouchFeedback = true;

  /// <summary>
  /// Seconds of real time a touch may stay in the Touch state before the default branch of
  /// HandleTouchGame can promote it to Select or Drag. A touch released before that, and before any
  /// stick input, counts as a tap.
  /// </summary>
  public float TapMaxDuration = 0.3f;

  public bool EnableStick = true;

  /// <summary>
  /// Maps the clamped 0..1 stick deflection to the output magnitude before smoothing; the default
  /// identity curve leaves it unchanged.
  /// </summary>
  public AnimationCurve StickMappingCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));

  /// <summary>
  /// Smoothing time constant in seconds for stick input. UpdateStickInput caps it by the current
  /// deflection, so small deflections respond faster and zero deflection snaps straight to zero.
  /// </summary>
  public float StickDamping = 0.025f;

  /// <summary>
  /// Dead zone and full-deflection radius of the virtual stick, measured as pixel distance divided
  /// by PixelScaleFactor. With a factor of 1080 they are about 21.6 and 37.8 pixels.
  /// </summary>
  public float StickMinDistance = 0.02f;

  public float StickMaxDistance = 0.035f;

  public bool EnableDoubleTap = true;

  /// <summary>
  /// A second tap must come within this many seconds of the stored tap, and within
  /// DoubleTapMaxDistance in PixelScaleFactor units, to count as a double tap.
  /// </summary>
  public float DoubleTapMaxDelay = 0.2f;

  public float DoubleTapMaxDistance = 0.1f;

  /// <summary>
  /// When set, a touch held longer than TapMaxDuration becomes Select instead of Drag; with
  /// EnableStick off, any stick deflection also turns it into Select.
  /// </summary>
  public bool EnableSelect;

  /// <summary>
  /// When set, the stick base follows the finger once deflection is full, staying StickMaxDistance
  /// behind it, so reversing direction responds at once.
  /// </summary>
  public bool DragStick;

  ////////////////////////////////////////////////////////////////////
  private bool SimulateStylus = false;

  ////////////////////////////////////////////////////////////////////
  private static AcierInputHandler ms_instance;

  ////////////////////////////////////////////////////////////////////
  private void Awake() {
    // The last Awake wins: Instance returns whichever component woke most recently.
    ms_instance = this;
  }

  ////////////////////////////////////////////////////////////////////
  public static AcierInputHandler Instance {
    get { return ms_instance; }
  }

  ////////////////////////////////////////////////////////////////////
  public UIGamepadHandler UIGamepadHandler {
    get; private set;
  }

  ////////////////////////////////////////////////////////////////////
  public GamepadWrapper Gamepad { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public MoveInterpreter MoveInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public RooftopGardenInterpreter RooftopGardenInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public HaystackInterpreter HaystackInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public BenchInterpreter BenchInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public NpcInteractionInterpreter NpcInteractionInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public InteractWithObjectInterpreter InteractWithObjectInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public CombatInterpreter CombatInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  public ParcourInterpreter ParcourInterpreter { get; private set; }

  ////////////////////////////////////////////////////////////////////
  private List<IInterpreter> m_interpreters = new List<IInterpreter>();

  ////////////////////////////////////////////////////////////////////
  private IInterpreter m_activeInterpreter;

  ////////////////////////////////////////////////////////////////////
  [SerializeField]
  public IInterpreter ActiveInterpreter
  {
    get
    {
      return m_activeInterpreter;
    }
    private set
    {
      // Setting the same interpreter again does nothing, so its InputEnabled is not toggled.
      // Otherwise the old interpreter is disabled before the new one is enabled. Null disables the
      // old one and leaves no interpreter active through this property.
      if (m_activeInterpreter == value)
      {
        return;
      }

      if (m_activeInterpreter != null)
      {
        m_activeInterpreter.InputEnabled = false;
      }

      m_activeInterpreter = value;

      if (m_activeInterpreter != null)
      {
        m_activeInterpreter.InputEnabled = true;
      }
    }
  }

  ////////////////////////////////////////////////////////////////////
  public bool IsInputEnabled {
    get {
      // Input counts as enabled only when a main camera exists, the camera controller instance is
      // absent or not suppressing interaction, and the base enable flag is set.
      Camera mainCamera = Camera.main;
      if (mainCamera != null) {
        SolraDor.CameraController.CameraController cameraController = AcierCameraController.Instance;
        if (cameraController == null || !cameraController.suppressesInteraction) {
          return base.isEnabled;
        }
      }

      return false;
    }
  }

  ////////////////////////////////////////////////////////////////////
  public int FingerCount {
    get; private set;
  }

  ////////////////////////////////////////////////////////////////////
  public int TouchDataCount {
    // Always 2, because m_touches holds exactly a movement slot and a look slot; GetTouchData
    // expects an index in that range.
    get { return m_touches.Length; }
  }

  ////////////////////////////////////////////////////////////////////
  private readonly TouchData[] m_touches = new TouchData[] { new TouchData(), new TouchData() };
  ////////////////////////////////////////////////////////////////////
  public TouchData GetTouchData(int _index) {
    return m_touches[_index];
  }

  ////////////////////////////////////////////////////////////////////
  public bool HasTouchInput(int _touchIndex, bool _checkMagnitude = true) {
    TouchData data = GetTouchData(_touchIndex);
    // A slot counts as active whenever its state isn't None. With _checkMagnitude it must also
    // have nonzero smoothed stick input, which stays zero until the finger leaves the
    // StickMinDistance dead zone.
    return data.state != TouchData.ETouchState.None && (!_checkMagnitude || (data.stickInput.sqrMagnitude > 0));
  }

  ////////////////////////////////////////////////////////////////////
  public bool HasGamepadMoveInput {
    // The squared-length threshold of 0.0001 ignores gamepad directions shorter than 0.01.
    get { return Gamepad.Direction.sqrMagnitude > 0.0001f; }
  }

  ////////////////////////////////////////////////////////////////////
  public float PixelScaleFactor {
    get {
      // Divisor that turns pixel distances into resolution-independent units. Without a usable DPI
      // it is the shorter screen side in pixels. Otherwise that side is also divided by
      // DPISensitivityFactor at the side's length in inches, with the curve value clamped to at
      // least 0.01. Example: 1080x1920 at 432 dpi is 2.5 inches, the default curve returns 1, and
      // the factor is 1080.
      float pixelScaleFactor = Mathf.Min(Screen.width, Screen.height);
      float screenDPI = Screen.dpi;
      if (screenDPI > float.Epsilon) {
        float sizeInches = Mathf.Min(Screen.width, Screen.height) / Screen.dpi;
        pixelScaleFactor = pixelScaleFactor / Mathf.Max(0.01f, DPISensitivityFactor.Evaluate(sizeInches));
      }
      return pixelScaleFactor;
    }
  }

  ////////////////////////////////////////////////////////////////////
  public float SensitivityFactor {
    get { return InputSensitivityCurve.Evaluate(InputSensitivity); }
  }

  ////////////////////////////////////////////////////////////////////
  public ParcourPrediction ParcourPrediction {
    get; private set;
  }

  ////////////////////////////////////////////////////////////////////
  public RoofEdgeDetection RoofEdgeDetection {
    get; private set;
  }

  ////////////////////////////////////////////////////////////////////
  public void RegisterInterpreter(IInterpreter _interpreter) {
    // Duplicates are ignored. The list is re-sorted by descending InputPriority on every change,
    // because each dispatch loop stops at the first enabled interpreter that returns true.
    // List.Sort is unstable, so interpreters of equal priority have no fixed order.
    if (!m_interpreters.Contains(_interpreter)) {
      m_interpreters.Add(_interpreter);
      m_interpreters.Sort((o, p) => {
        return -o.InputPriority.CompareTo(p.InputPriority);
      });
    }
  }

  ////////////////////////////////////////////////////////////////////
  public void UnregisterInterpreter(IInterpreter _interpreter) {
    // Removing an interpreter that isn't in the list does nothing; the list is re-sorted
    // regardless.
    m_interpreters.Remove(_interpreter);
    m_interpreters.Sort((o, p) => {
      return -o.InputPriority.CompareTo(p.InputPriority);
    });
  }

  ////////////////////////////////////////////////////////////////////
  private bool m_cancelTouchNextUpdate = false;

  ////////////////////////////////////////////////////////////////////
  private bool m_moveToOutroTarget;

  ////////////////////////////////////////////////////////////////////
  public void DisableInput() {
    // The flag makes ProcessTouchEvents cancel every live slot instead of reading new input. Drags
    // and selects get their Ended event and all slots return to None before the base flag turns
    // input off.
    m_cancelTouchNextUpdate = true;
    ProcessTouchEvents();
    base.isEnabled = false;
  }

  ////////////////////////////////////////////////////////////////////
  public IconMaterial GetDefaultActionIcon() {
    // Asks enabled interpreters in priority order and returns the first icon other than Invalid;
    // returns Invalid when none supplies one.
    for (int i = 0; i < m_interpreters.Count; ++i) {
      IInterpreter interpreter = m_interpreters[i];
      if (interpreter.InputEnabled) {
        IconMaterial iconMaterial = interpreter.GetDefaultActionIcon();
        if (iconMaterial != IconMaterial.Invalid) {
          return iconMaterial;
        }
      }
    }
    return IconMaterial.Invalid;
  }

  ////////////////////////////////////////////////////////////////////
  public bool TriggerDefaultAction() {
    // The three default-action methods share one rule: the first enabled interpreter, in priority
    // order, whose handler returns true ends the search, and the result reports whether any did.
    for (int i = 0; i < m_interpreters.Count; ++i) {
      IInterpreter interpreter = m_interpreters[i];
      if (interpreter.InputEnabled && interpreter.OnTriggerDefaultAction()) {
        return true;
      }
    }
    return false;
  }

  ////////////////////////////////////////////////////////////////////
  public bool PrepareDefaultAction() {
    for (int i = 0; i < m_interpreters.Count; ++i) {
      IInterpreter interpreter = m_interpreters[i];
      if (interpreter.InputEnabled && interpreter.OnPrepareDefaultAction()) {
        return true;
      }
    }
    return false;
  }

  ////////////////////////////////////////////////////////////////////
  public bool CancelDefaultAction() {
    for (int i = 0; i < m_interpreters.Count; ++i) {
      IInterpreter interpreter = m_interpreters[i];
      if (interpreter.InputEnabled && interpreter.OnCancelDefaultAction()) {
        return true;
      }
    }
    return false;
  }

  ////////////////////////////////////////////////////////////////////
  public void StartOutro() {
    // Input is disabled first so live touches are cancelled. The outro flag then makes every
    // Update call MoveToOutroTarget before the input gate, so the walk continues with input off.
    // The broadcast sends the player's current forward direction as a parcour input event.
    DisableInput();
    m_moveToOutroTarget = true;
    Messenger.Instance.Broadcast(new ParcourInputEvent(LogicMain.PlayerEntity.Rotation * Vector3.forward), SendMode.NoListenerRequired);
  }

  ////////////////////////////////////////////////////////////////////
  public void OnMissionLoaded() {
    // Order matters. The state-change listener is added first, and the move decals exist before
    // the interpreters are built. Every interpreter is then registered; dispatch order comes from
    // InputPriority, not from this sequence. The prediction and roof-edge components are added or
    // reused and reset, and only then is MoveInterpreter made active.
    UiMain.Instance.LogicInterface.AddListener<PlayerStateChangeEvent>(OnPlayerStateChange);

    MoveInterpreterDecals.Create();

    MoveInterpreter = new MoveInterpreter();
    RegisterInterpreter(MoveInterpreter);

    HaystackInterpreter = new HaystackInterpreter();
    RegisterInterpreter(HaystackInterpreter);

    RooftopGardenInterpreter = new RooftopGardenInterpreter();
    RegisterInterpreter(RooftopGardenInterpreter);

    BenchInterpreter = new BenchInterpreter();
    RegisterInterpreter(BenchInterpreter);

    NpcInteractionInterpreter = new NpcInteractionInterpreter();
    RegisterInterpreter(NpcInteractionInterpreter);

    InteractWithObjectInterpreter = new InteractWithObjectInterpreter();
    RegisterInterpreter(InteractWithObjectInterpreter);

    CombatInterpreter = new CombatInterpreter();
    RegisterInterpreter(CombatInterpreter);

    ParcourInterpreter = new ParcourInterpreter();
    RegisterInterpreter(ParcourInterpreter);

    ParcourPrediction = gameObject.AddComponentIfNotExist<ParcourPrediction>();
    ParcourPrediction.Reset();

    RoofEdgeDetection = gameObject.AddComponentIfNotExist<RoofEdgeDetection>();
    RoofEdgeDetection.Reset();

    ActiveInterpreter = MoveInterpreter;
  }

  ////////////////////////////////////////////////////////////////////
  public void OnMissionUnload() {
    // Clearing ActiveInterpreter disables the current interpreter's input. Clearing the outro flag
    // stops MoveToOutroTarget, which needs MoveInterpreter, before OnMissionUnloaded drops the
    // references.
    UiMain.Instance.LogicInterface.RemoveListener<PlayerStateChangeEvent>(OnPlayerStateChange);
    m_moveToOutroTarget = false;
    ActiveInterpreter = null;
  }

  ////////////////////////////////////////////////////////////////////
  public void OnMissionUnloaded() {
    // Drops interpreter references and empties the registry so dispatch loops find nothing, then
    // destroys the decals created in OnMissionLoaded.
    MoveInterpreter = null;
    RooftopGardenInterpreter = null;
    HaystackInterpreter = null;
    BenchInterpreter = null;
    NpcInteractionInterpreter = null;
    InteractWithObjectInterpreter = null;
    m_interpreters.Clear();

    MoveInterpreterDecals.Destroy();
  }

  ////////////////////////////////////////////////////////////////////
  private void Start() {
    // Both slots start idle, so ProcessTouchEvents skips them until a touch begins.
    m_touches[MovementTouchIndex].state = TouchData.ETouchState.None;
    m_touches[LookTouchIndex].state = TouchData.ETouchState.None;
  }

  ////////////////////////////////////////////////////////////////////
  private void Update() {
    // need to wait until the mission is loaded
    if (Main.Instance == null || Main.Instance.SceneLoader == null || Singleton<UIScreenManager>.Instance == null) {
      return;
    }

    if (m_moveToOutroTarget) {
      // Runs before the input gate below so the outro walk continues after StartOutro has disabled
      // input.
      MoveToOutroTarget();
    }

    if (Gamepad == null) {
      // The gamepad wrapper is created on first use and reused afterwards.
      Gamepad = gameObject.AddComponentIfNotExist<GamepadWrapper>();
    }

    if (UIGamepadHandler == null) {
      // An existing handler in the scene is reused; otherwise the prefab is loaded from Resources,
      // instantiated and parented under this object. Either way it is given the gamepad wrapper.
      UIGamepadHandler uigh = UIGamepadHandler.FindObjectOfType<UIGamepadHandler>();
      if (uigh == null) {
        GameObject prefabUGH = Object.Instantiate(Resources.Load("UI/GamepadHandler/UIGamepadHandler") as GameObject);
        if (prefabUGH != null) {
          UIGamepadHandler = prefabUGH.GetComponent<UIGamepadHandler>();
          prefabUGH.transform.parent = this.transform;
        }
      } else {
        UIGamepadHandler = uigh;
      }
      UIGamepadHandler.m_gamepad = Gamepad;

    }

    if (UIGamepadHandler != null) {
      // Gamepad UI is wanted during story missions, while any screen or modal screen is open,
      // while the download screen is fully visible, or while the mission result is active.
      // EnableGamepadInAnimus can veto all of these. SetActive is called only when the state
      // actually changes.
      bool enableGamepadUI = false;

      SceneLoader loader = Main.Instance.SceneLoader;

      enableGamepadUI |= loader.CurrentMissionDescription != null && loader.CurrentMissionDescription.MissionType == AcierProtocol.EMissionType.Story;
      enableGamepadUI |= UIScreenManager.Instance.CurrentScreen != null;
      enableGamepadUI |= UIScreenManager.Instance.CurrentModalScreen != null;
      enableGamepadUI |= UIDownloadScreen.IsLoadedAndFullyVisible;
      enableGamepadUI |= UiMain.Instance.GetSubSystemByType<UIMissionResult>().IsActive;

      enableGamepadUI &= EnableGamepadInAnimus;

      if (enableGamepadUI && !UIGamepadHandler.gameObject.activeSelf) {
        UIGamepadHandler.gameObject.SetActive(true);
      }

      if (!enableGamepadUI && UIGamepadHandler.gameObject.activeSelf) {
        UIGamepadHandler.gameObject.SetActive(false);
      }
    }


    if (ShowParcourFeedback) {
      // The feedback object is instantiated lazily while ShowParcourFeedback is set and destroyed
      // immediately when it is cleared.
      if (m_parcourFeedback == null) {
        m_parcourFeedback = Object.Instantiate(Resources.Load("Environment/Indicators/MoveInterpreter/ParcourFeedback/ParcourFeedback") as GameObject) as GameObject;
      }
    } else {
      if (m_parcourFeedback != null) {
        Object.DestroyImmediate(m_parcourFeedback);
      }
    }

    // Below this point nothing runs while input is disabled: no touch processing and no
    // interpreter OnUpdate.
    if (!IsInputEnabled) {
      return;
    }

    // Touch events are dispatched before OnUpdate, so interpreters update having already seen this
    // frame's input.
    ProcessTouchEvents();

    // update all interpreters that want to update
    for (int i = 0; i < m_interpreters.Count; ++i) {
      IInterpreter interpreter = m_interpreters[i];
      if (interpreter.InputEnabled) {
        interpreter.OnUpdate();
      }
    }
  }

  /// <summary>
  /// Instance created by Update while ShowParcourFeedback is set; serialized so it shows in the
  /// inspector.
  /// </summary>
  [SerializeField] private GameObject m_parcourFeedback;

  ////////////////////////////////////////////////////////////////////
  private void OnPlayerStateChange(PlayerStateChangeEvent _event) {
    // Maps the logic player state to the interpreter that should receive input. Roaming,
    // BeingChased and HidingInPatrol all use MoveInterpreter. Assassination and Undefined leave no
    // active interpreter, and any state without a case keeps the current one.
    switch (_event.PlayerState) {
      case LogicInterface.EPlayerState.Roaming:
      case LogicInterface.EPlayerState.BeingChased: {
          ActiveInterpreter = MoveInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.Combat: {
          ActiveInterpreter = CombatInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.HidingInHaystack: {
          ActiveInterpreter = HaystackInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.HidingInRooftopGarden: {
          ActiveInterpreter = RooftopGardenInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.HidingOnBench: {
          ActiveInterpreter = BenchInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.HidingInPatrol: {
          ActiveInterpreter = MoveInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.NpcInteraction: {
          ActiveInterpreter = NpcInteractionInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.ObjectInteraction: {
          ActiveInterpreter = InteractWithObjectInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.Assassination: {
          ActiveInterpreter = null;
        }
        break;
      case LogicInterface.EPlayerState.Parcour: {
          ActiveInterpreter = ParcourInterpreter;
        }
        break;
      case LogicInterface.EPlayerState.Undefined: {
          ActiveInterpreter = null;
        }
        break;
    }

    // Runs the whole Update at once so the newly active interpreter gets touch processing and
    // OnUpdate without waiting for the next frame.
    Update();
  }

  ////////////////////////////////////////////////////////////////////
  private void MoveToOutroTarget() {
    // Stops the player, asks MoveInterpreter to walk to the outro target position and facing as if
    // tapped, and hides the move decals. It is called every frame while the outro flag is set.
    LogicMain.PlayerEntity.SetSpeed(AcierProtocol.EMovementSpeed.Stand);
    MoveInterpreter.MoveToTargetTapPosition(Outro.Instance.TargetPlayerPosition, Vector3.up, Outro.Instance.TargetPlayerForward, false);
    MoveInterpreterDecals.Instance.Enabled = false;
  }

  ////////////////////////////////////////////////////////////////////
  private float m_lastTapTime = -1.0f;

  ////////////////////////////////////////////////////////////////////
  private TapEvent m_lastTapEvent;

  ////////////////////////////////////////////////////////////////////
  private void ProcessTouchEvents() {
    // Either the cancel request from DisableInput or fresh platform input decides this frame's
    // phases. CancelAllTouches also clears the request, so it applies once.
    if (m_cancelTouchNextUpdate) {
      CancelAllTouches();
    } else {
      UpdateTouches();
    }

    for (int touchIndex = 0; touchIndex < m_touches.Length; ++touchIndex) {
      TouchData touch = m_touches[touchIndex];
      // The slot index is cast straight to EFingerId, so whether an event reaches the primary or
      // the Second handlers depends on the slot it sits in, not on the platform finger id.
      EFingerId fingerId = (EFingerId)touchIndex;

      if (touch.state == TouchData.ETouchState.None) {
        continue;
      }

      // isOnUi is fixed when the touch begins, so a touch that starts on UI stays with UI handling
      // for its whole life even if it moves over the game view.
      if (touch.isOnUi) {
        HandleTouchUi(touch, fingerId);
      } else {
        HandleTouchGame(touch, fingerId);
      }

      // Ended and Canceled are delivered once, then the slot is freed for the next touch.
      if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
        touch.state = TouchData.ETouchState.None;
      }
    }
  }

  /// <summary>
  /// Per-slot state machine. In Touch, Began sends a touch event, Ended sends a tap, and other
  /// phases may promote the slot to Select or Drag with a Started event. Drag and Select send
  /// Updated each frame and Ended on Ended or Canceled. A Touch-state slot that is Canceled falls
  /// to the default branch, so it never produces a tap. Example: with TapMaxDuration 0.3, a finger
  /// lifted after 0.2 s inside the stick dead zone is a tap; one held 0.4 s becomes Select or Drag
  /// first when either is enabled.
  /// </summary>
  private void HandleTouchGame(TouchData touch, EFingerId fingerId)
  {
    // Stick input is smoothed for every game touch before the state switch, so the promotion
    // checks and dispatched events see this frame's value.
    UpdateStickInput(touch);
    switch (touch.state)
    {
      case TouchData.ETouchState.None:
        break;
      case TouchData.ETouchState.Touch:
        switch (touch.phase)
        {
          case TouchPhase.Began:
            {
              DispatchTouch(new TouchEvent(touch.position, fingerId, FingerCount));
            }
            break;
          case TouchPhase.Ended:
            {
              DispatchTap(new TapEvent(touch.position, fingerId, FingerCount));
            }
            break;
          default:
            {
              if (EnableSelect)
              {
                // Select is checked first; its break leaves the default branch, so the Drag check
                // below is skipped for this frame.
                if (Timer.Instance.realTime - touch.startTime > TapMaxDuration || (!EnableStick && (touch.stickInput.SqrMagnitude() > 0.0f)))
                {
                  touch.state = TouchData.ETouchState.Select;
                  DispatchSelect(new SelectEvent(InputEvent.InputPhase.Started, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
                  break;
                }
              }
              if (EnableStick)
              {
                // With the stick enabled, leaving the dead zone promotes the touch to Drag even
                // before TapMaxDuration has elapsed.
                if (Timer.Instance.realTime - touch.startTime > TapMaxDuration || touch.stickInput.SqrMagnitude() > 0.0f)
                {
                  touch.state = TouchData.ETouchState.Drag;
                  DispatchDrag(new DragEvent(InputEvent.InputPhase.Started, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
                }
              }
            }
            break;
        }
        break;
      case TouchData.ETouchState.Drag:
        switch (touch.phase)
        {
          case TouchPhase.Ended:
            {
              DispatchDrag(new DragEvent(InputEvent.InputPhase.Ended, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
          case TouchPhase.Canceled:
            {
              DispatchDrag(new DragEvent(InputEvent.InputPhase.Ended, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
          default:
            {
              DispatchDrag(new DragEvent(InputEvent.InputPhase.Updated, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
        }
        break;
      case TouchData.ETouchState.Select:
        switch (touch.phase)
        {
          case TouchPhase.Ended:
            {
              DispatchSelect(new SelectEvent(InputEvent.InputPhase.Ended, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
          case TouchPhase.Canceled:
            {
              DispatchSelect(new SelectEvent(InputEvent.InputPhase.Ended, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
          default:
            {
              DispatchSelect(new SelectEvent(InputEvent.InputPhase.Updated, touch.delta, touch.position, touch.startPosition, touch.stickInput, fingerId, FingerCount));
            }
            break;
        }
        break;
    }
  }

  /// <summary>
  /// UI touches are never promoted. Only a release in the Touch state is forwarded, as a tap to
  /// UiMain; began and move phases are ignored.
  /// </summary>
  private void HandleTouchUi(TouchData touch, EFingerId fingerId)
  {
    switch (touch.state)
    {
      case TouchData.ETouchState.Touch:
        switch (touch.phase)
        {
          case TouchPhase.Began:
            {
            }
            break;
          case TouchPhase.Ended:
            {
              UiMain.Instance.Tap(new TapEvent(touch.position, fingerId, FingerCount));
            }
            break;
          default:
            {
            }
            break;
        }
        break;
    }
  }

  /// <summary>
  /// The four dispatchers share a pattern. Events from the Finger1 slot go to the primary handler
  /// and others to the Second variant. The first enabled interpreter in priority order that returns
  /// true consumes the event.
  /// </summary>
  private void DispatchSelect(SelectEvent _event)
  {
    if (_event.FingerId == EFingerId.Finger1)
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnSelect(_event))
        {
          break;
        }
      }
    }
    else
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnSecondSelect(_event))
        {
          break;
        }
      }
    }
  }

  private void DispatchDrag(DragEvent _event)
  {
    if (_event.FingerId == EFingerId.Finger1)
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnDrag(_event))
        {
          break;
        }
      }
    }
    else
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnSecondDrag(_event))
        {
          break;
        }
      }
    }
  }

  private void DispatchTouch(TouchEvent _event)
  {
    if (_event.FingerId == EFingerId.Finger1)
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnTouch(_event))
        {
          break;
        }
      }
    }
    else
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnSecondTouch(_event))
        {
          break;
        }
      }
    }
  }

  private void DispatchTap(TapEvent _event)
  {
    // Double taps are only detected for the Finger1 slot; other slots send plain second taps.
    if (_event.FingerId == EFingerId.Finger1)
    {
      // determine if this is a double tap
      bool isDoubleTap = false;
      if (m_lastTapEvent != null && EnableDoubleTap)
      {
        // check tap time
        float tapDistance = (_event.Position - m_lastTapEvent.Position).magnitude / PixelScaleFactor;
        // Distance is in PixelScaleFactor units. Example: with a factor of 1080, taps 54 pixels
        // apart give 0.05, under the default 0.1, and they must also be less than 0.2 s apart in
        // real time.
        if (tapDistance < DoubleTapMaxDistance && Timer.Instance.realTime - m_lastTapTime < DoubleTapMaxDelay)
        {
          isDoubleTap = true;
        }
      }

      // dispatch to input consumers
      if (isDoubleTap)
      {
        // Clearing the stored tap means a third quick tap starts a new pair instead of forming
        // another double tap; the stored time is left as is.
        m_lastTapEvent = null;
        for (int i = 0; i < m_interpreters.Count; ++i)
        {
          IInterpreter interpreter = m_interpreters[i];
          if (interpreter.InputEnabled && interpreter.OnDoubleTap(_event))
          {
            break;
          }
        }
      }
      else
      {
        // A single tap becomes the reference for the next double-tap check, timed from when it is
        // dispatched.
        m_lastTapEvent = _event;
        m_lastTapTime = Timer.Instance.realTime;

        for (int i = 0; i < m_interpreters.Count; ++i)
        {
          IInterpreter interpreter = m_interpreters[i];
          if (interpreter.InputEnabled && interpreter.OnTap(m_lastTapEvent))
          {
            break;
          }
        }
      }
    }
    else
    {
      for (int i = 0; i < m_interpreters.Count; ++i)
      {
        IInterpreter interpreter = m_interpreters[i];
        if (interpreter.InputEnabled && interpreter.OnSecondTap(_event))
        {
          break;
        }
      }
    }
  }

  ////////////////////////////////////////////////////////////////////
  private bool IsOnUi(Vector2 _position) {
    // Three checks run in order: an IMGUI control is active or a modal window is open; a ray from
    // the main camera hits the non-interactable UI layer mask; or UiMain reports a UI element at
    // the position. Any one of them makes the touch a UI touch.
    Camera mainCamera = Camera.main;
    // GUI or other Windows are overlapping.
    if (GUIUtility.hotControl != 0 || GUIUtility.hasModalWindow) {
      return true;
    }

    // physics or collider test
    if (mainCamera != null && Physics.Raycast(mainCamera.ScreenPointToRay(_position), float.PositiveInfinity, (int)SharedBaseLib.System.Layers.NonInteractableUiLayerMask)) {
      return true;
    }

    // raycast into ui
    if (UiMain.Instance.IsOnUi(_position)) {
      return true;
    }

    return false;
  }

  ////////////////////////////////////////////////////////////////////
  public bool LeftHandedMode { get; set; }

  ////////////////////////////////////////////////////////////////////
  private void UpdateStickInput(TouchData _touch) {
    // Works in PixelScaleFactor units. Deflection inside StickMinDistance is 0, beyond
    // StickMaxDistance it is 1, and it is linear in between. Example: with 0.02 and 0.035, a
    // distance of 0.0275 gives 0.5.
    float pixelScaleFactor = PixelScaleFactor;

    Vector2 v = (_touch.position - _touch.stickBasePosition) / pixelScaleFactor;
    float length = v.magnitude;
    Vector2 direction = v.normalized;

    float input = Mathf.Clamp01((length - StickMinDistance) / (StickMaxDistance - StickMinDistance));

    if (DragStick && input >= 1.0f) {
      // Pulls the base along so the finger stays exactly StickMaxDistance from it, converted back
      // to pixels.
      _touch.stickBasePosition = _touch.position - direction * StickMaxDistance * pixelScaleFactor;
    }

    input = StickMappingCurve.Evaluate(input);

    Vector2 currentStickInput = _touch.stickInput;
    Vector2 targetStickInput = (Vector2)direction * input;

    // Exponential-style blend weighted by the damping time and the frame's real delta time.
    // Example: damping 0.025 and delta 0.016 move 0.016 / 0.041, about 39 percent, toward the
    // target. Damping is capped by the deflection, so zero deflection sets the target directly.
    float damping = Mathf.Min(StickDamping, input);
    _touch.stickInput = (damping > 0.0f)
      ? (currentStickInput * damping + targetStickInput * Timer.Instance.realDeltaTime) / (damping + Timer.Instance.realDeltaTime)
      : targetStickInput;
  }


  ////////////////////////////////////////////////////////////////////
  private void UpdateTouches() {
    // handle mobile
    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
      // Android and iPhone read real touches; every other platform simulates them with mouse
      // buttons.
      UpdateMobileTouches();
    }
    // handle stand alone
    else {
      UpdateSimulatedTouches();
    }
  }

  ////////////////////////////////////////////////////////////////////
  private void UpdateMobileTouches() {
    // With no fingers down, the mouse is read as a stylus instead, and this method returns before
    // the per-touch loop.
    int touchCount = Input.touchCount;
    if (touchCount == 0) {
      UpdateStylusTouches();
      return;
    } else {
      FingerCount = touchCount;
    }
    for (int i = 0; i < touchCount; ++i) {
      Touch touch = Input.touches[i];

      int touchIndex = -1;

      if (touch.phase == TouchPhase.Began) {
        // A new touch goes to the look slot when it begins inside the second touch area, unless
        // the combat interpreter is enabled and DisableSecondTouchAreaInCombat is set. If that
        // slot is busy, the touch is ignored. Other new touches take the movement slot if it is
        // free, else the look slot, else they are dropped.
        if (EnableSecondTouchArea && IsInSecondTouchArea(touch.position) && (!DisableSecondTouchAreaInCombat || !CombatInterpreter.InputEnabled)) {
          // (0 + 1) % 2 gives the look slot.
          int secondIndex = (MovementTouchIndex + 1) % TouchDataCount;
          if (m_touches[secondIndex].state == TouchData.ETouchState.None) {
            touchIndex = secondIndex;
          } else {
            continue;
          }
        } else {
          if (m_touches[MovementTouchIndex].state == TouchData.ETouchState.None) {
            touchIndex = MovementTouchIndex;
          } else if (m_touches[LookTouchIndex].state == TouchData.ETouchState.None) {
            touchIndex = LookTouchIndex;
          } else {
            continue;
          }
        }
      } else if (m_touches[MovementTouchIndex].state != TouchData.ETouchState.None && m_touches[MovementTouchIndex].fingerId == touch.fingerId) {
        // Ongoing platform touches are matched to a live slot by the platform finger id; touches
        // not held by either slot are skipped.
        touchIndex = MovementTouchIndex;
      } else if (m_touches[LookTouchIndex].state != TouchData.ETouchState.None && m_touches[LookTouchIndex].fingerId == touch.fingerId) {
        touchIndex = LookTouchIndex;
      } else {
        continue;
      }

      TouchData theTouch = m_touches[touchIndex];

      // new touch begin
      if (touch.phase == TouchPhase.Began) {
        // Every field is reset on begin so nothing carries over from the slot's previous touch;
        // the stick base starts where the finger lands.
        theTouch.startPosition = touch.position;
        theTouch.stickBasePosition = theTouch.startPosition;
        theTouch.startTime = Timer.Instance.realTime;
        theTouch.state = TouchData.ETouchState.Touch;
        theTouch.stickInput = Vector2.zero;
        theTouch.isOnUi = IsOnUi(theTouch.startPosition);
        theTouch.fingerId = touch.fingerId;
        theTouch.position = touch.position;
        theTouch.delta = Vector2.zero;
      }
      // already dealing with this one
      else {
        // Delta is measured from the position stored last frame, which is then replaced.
        theTouch.delta = touch.position - theTouch.position;
        theTouch.position = touch.position;
      }

      // The phase is copied for both new and ongoing touches so ProcessTouchEvents can react to
      // Ended and Canceled.
      theTouch.phase = touch.phase;
    }

    // if no touch is down, process a phase end
    if (touchCount == 0) {
      CancelAllTouches();
    }
  }

  /// <summary>
  /// Mouse button 0 stands in for a single touch on mobile devices with no fingers down. A press
  /// inside the second touch area, under the same combat rule as real touches, drives the look slot
  /// with SimulateStylus set, so the phase is still read from button 0; otherwise it drives the
  /// movement slot. With the button idle, the movement slot is cancelled and the look slot is
  /// re-rated from button 1, which yields Canceled unless that button is in use.
  /// </summary>
  private void UpdateStylusTouches()
  {
    int touchCount = 0;
    if (MouseButtonInUse(0))
    {
      if (EnableSecondTouchArea && IsInSecondTouchArea(Input.mousePosition) && (!DisableSecondTouchAreaInCombat || !CombatInterpreter.InputEnabled))
      {
        SimulateStylus = true;
        UpdateStandaloneTouch(LookTouchIndex);
      }
      else
      {
        SimulateStylus = false;
        UpdateStandaloneTouch(MovementTouchIndex);
      }
      touchCount = 1;
    }
    else
    {
      SimulateStylus = false;
      ReleaseStandaloneTouch(MovementTouchIndex);
      RestStandaloneTouch(LookTouchIndex);
      touchCount = 0;
    }
    FingerCount = touchCount;
  }

  private bool IsInSecondTouchArea(Vector2 position)
  {
    // Maps pixels to -1..1 with the origin at the screen centre. Example: on a 1000 by 800 screen,
    // (900, 300) becomes (0.8, -0.25), inside the default area of x 0.2..1 and y -0.75..0. The
    // upper y bound is exclusive.
    float x = (position.x / Screen.width) * 2.0f - 1.0f;
    float y = (position.y / Screen.height) * 2.0f - 1.0f;

    float minX = SecondTouchMinX;
    float maxX = SecondTouchMaxX;
    if (LeftHandedMode)
    {
      // Left-handed mode mirrors the x range to the other side of the screen.
      minX *= -1.0f;
      maxX *= -1.0f;
    }
    float minX2 = Mathf.Min(minX, maxX);
    float maxX2 = Mathf.Max(minX, maxX);

    float minY = SecondTouchMinY;
    float maxY = SecondTouchMaxY;

    float minY2 = Mathf.Min(minY, maxY);
    float maxY2 = Mathf.Max(minY, maxY);

    return (x >= minX2 && x <= maxX2) && (y >= minY2 && y < maxY2);
  }

  ////////////////////////////////////////////////////////////////////
  private TouchPhase RateMouseButton(int _button) {
    // The button index also selects the slot whose stored position decides Moved versus
    // Stationary. Pressed this frame gives Began, released gives Ended, and not held gives
    // Canceled.
    if (Input.GetMouseButtonDown(_button)) {
      return TouchPhase.Began;
    } else if (Input.GetMouseButtonUp(_button)) {
      return TouchPhase.Ended;
    } else if (!Input.GetMouseButton(_button)) {
      return TouchPhase.Canceled;
    }

    Vector2 position = Input.mousePosition;
    if (m_touches[_button].position != position) {
      return TouchPhase.Moved;
    } else {
      return TouchPhase.Stationary;
    }
  }

  ////////////////////////////////////////////////////////////////////
  private bool MouseButtonInUse(int _button) {
    // True in the press frame, while held and in the release frame, so the release still reaches
    // UpdateStandaloneTouch and yields Ended.
    if (Input.GetMouseButtonDown(_button)) {
      return true;
    } else if (Input.GetMouseButtonUp(_button)) {
      return true;
    } else if (Input.GetMouseButton(_button)) {
      return true;
    }

    return false;
  }

  private void UpdateSimulatedTouches()
  {
    int touchCount = 0;
    // The right button takes priority: the look slot follows the mouse and two fingers are
    // reported. The left button alone drives the movement slot as one finger. With neither, live
    // slots are cancelled.
    if (MouseButtonInUse(1))
    {
      // If the left button is also held, its motion is turned into Stationary with the stick
      // zeroed, so only the look slot moves.
      RestStandaloneTouch(MovementTouchIndex);
      UpdateStandaloneTouch(LookTouchIndex);
      touchCount = 2;
    }
    else if (MouseButtonInUse(0))
    {
      UpdateStandaloneTouch(MovementTouchIndex);
      touchCount = 1;
    }
    else
    {
      ReleaseStandaloneTouch(MovementTouchIndex);
      ReleaseStandaloneTouch(LookTouchIndex);
      touchCount = 0;
    }
    FingerCount = touchCount;
  }

  ////////////////////////////////////////////////////////////////////
  private void CancelAllTouches() {
    // Marks every live slot Canceled so ProcessTouchEvents sends the ending events and then frees
    // it; idle slots are left alone. It also reports zero fingers and clears the DisableInput
    // request.
    for (int i = 0; i < m_touches.Length; ++i) {
      TouchData touchData = m_touches[i];
      if (touchData.state != TouchData.ETouchState.None) {
        touchData.phase = TouchPhase.Canceled;
      }
    }

    FingerCount = 0;
    m_cancelTouchNextUpdate = false;
  }

  /// <summary>
  /// Cancels a live slot, so ProcessTouchEvents ends it and frees it this frame.
  /// </summary>
  private void ReleaseStandaloneTouch(int _button)
  {
    TouchData touchData = m_touches[_button];
    if (touchData.state != TouchData.ETouchState.None)
    {
      touchData.phase = TouchPhase.Canceled;
    }
  }

  /// <summary>
  /// Keeps a slot alive without letting it move: Moved becomes Stationary, and the stick base,
  /// stick input and delta are reset. Began starts the slot like a fresh touch but leaves its
  /// position as it was. The phase is written even for an idle slot, which ProcessTouchEvents
  /// skips.
  /// </summary>
  private void RestStandaloneTouch(int _button)
  {
    TouchData touchData = m_touches[_button];
    touchData.phase = RateMouseButton(_button);
    if (touchData.phase == TouchPhase.Moved)
    {
      touchData.phase = TouchPhase.Stationary;
      touchData.stickBasePosition = touchData.startPosition;
      touchData.stickInput = Vector2.zero;
      touchData.delta = Vector2.zero;
    }
    else if (touchData.phase == TouchPhase.Began)
    {
      touchData.startPosition = Input.mousePosition;
      touchData.stickBasePosition = touchData.startPosition;
      touchData.startTime = Timer.Instance.realTime;
      touchData.state = TouchData.ETouchState.Touch;
      touchData.stickInput = Vector2.zero;
      touchData.isOnUi = IsOnUi(touchData.startPosition);
    }
  }

  /// <summary>
  /// Follows the mouse with one slot; under SimulateStylus the phase comes from button 0 even for
  /// the look slot. Moved stores the mouse motion since the slot's last position as delta, and
  /// Began initialises the slot. The position is updated for every phase except Canceled, so a
  /// cancelled slot keeps its last position.
  /// </summary>
  private void UpdateStandaloneTouch(int _button)
  {
    TouchData touchData = m_touches[_button];

    if (SimulateStylus)
    {
      touchData.phase = RateMouseButton(MovementTouchIndex);
    }
    else
    {
      touchData.phase = RateMouseButton(_button);
    }

    if (touchData.phase == TouchPhase.Stationary)
    {
      touchData.delta = Vector2.zero;
    }
    else if (touchData.phase == TouchPhase.Moved)
    {
      Vector2 currentPosition = Input.mousePosition;
      touchData.delta = currentPosition - m_touches[_button].position;
    }
    else if (touchData.phase == TouchPhase.Began)
    {
      touchData.startPosition = Input.mousePosition;
      touchData.stickBasePosition = touchData.startPosition;
      touchData.startTime = Timer.Instance.realTime;
      touchData.state = TouchData.ETouchState.Touch;
      touchData.stickInput = Vector2.zero;
      touchData.isOnUi = IsOnUi(touchData.startPosition);
    }

    if (touchData.phase != TouchPhase.Canceled)
      touchData.position = Input.mousePosition;
  }
}
