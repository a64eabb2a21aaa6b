/*
 * Drives gamepad navigation over the UI. Each frame Update counts down three timers in unscaled
 * time and checks for pad input. It then rebuilds the list of selectable colliders on the current
 * screen, keeps or replaces the current selection, and turns stick, tab, accept and close input
 * into selection moves, scrolling and simulated taps. Candidates are enabled BoxColliders on UI
 * layers whose GameObject carries a component type registered in InteractiveTypes, and every move
 * must pass a camera raycast that hits the candidate itself. Screen-change events clear the
 * selection, and auto-selection waits for the new screen's setup event plus AutoSelectionDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.UIView.Assassin;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Screens.CodexScreen;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.Screens.MissionScreen;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.SocialScreen;
using Assets.Scripts.UI.Utils;
using InControl;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using SharedBaseLib.Core;
using SharedBaseLib.System;


public class UIGamepadHandler : MonoBehaviour
{
	/// <summary>
	/// Maps a found component to a priority; CollectSelectables keeps the largest value per
	/// collider as its PriorityRuntime, which then feeds auto-selection and the back-button choice.
	/// </summary>
	private delegate int PriorityDelegate(UnityEngine.Component _component);

	/// <summary>
	/// Compared with squared lengths, so stick or scroll input shorter than about 0.2 (0.2² ≈ 0.04)
	/// counts as idle.
	/// </summary>
	private const float InputThresholdSq = 0.040000003f;

	/// <summary>
	/// Unlocked bottom-bar buttons ordered left to right by collider center x, which ScrollTab
	/// cycles through; left empty when no button besides the last pressed one qualifies.
	/// </summary>
	private BBList<UIGamepadSelectable> BottomButtons = new BBList<UIGamepadSelectable>();

	/// <summary>
	/// Chosen by CollectSelectables from CenterSelectables; tapped when Close is pressed and
	/// redirected to on the inventory screen.
	/// </summary>
	private UIGamepadSelectable BackButton;

	private UIMenubars Menubars;

	/// <summary>
	/// Extra roots from the scene data, scanned the same way as the current screen.
	/// </summary>
	private GameObject[] ExtraInteractables;

	/// <summary>
	/// Looked up with the component's exact runtime type, so a subclass of a registered type is not
	/// matched unless it is registered too; a null delegate marks the type selectable without
	/// adding priority.
	/// </summary>
	private BBDictionary<Type, PriorityDelegate> InteractiveTypes;

	public SelectionEffectManager m_selectionManager;

	public GamepadWrapper m_gamepad;

	/// <summary>
	/// Set once pad input is seen and cleared only when the pad goes idle or no screen is found,
	/// which gates the one-time cleanup in Update.
	/// </summary>
	private bool m_padDetected;

	private bool m_padActive;

	/// <summary>
	/// Set by an Accept press and cleared once Accept is released; while set, stick navigation is
	/// ignored.
	/// </summary>
	private bool m_buttonHeld;

	/// <summary>
	/// Seconds the stick has been held past the dead zone; past PadFastSelectionDelay it switches
	/// to fast repeat and fast selection effects.
	/// </summary>
	private float m_activeClock;

	/// <summary>
	/// Counts down from PadInactiveDelay after each pad input; the pad counts as active only while
	/// it is above zero.
	/// </summary>
	private float m_inactiveClock;

	/// <summary>
	/// Time left before the stick may move the selection again.
	/// </summary>
	private float m_selectionClock;

	private UIGamepadSelectable m_currentSelection;

	private UIExtendedWrapContent m_currentScrollContent;

	/// <summary>
	/// Local position of the selected item inside its wrap content, used to notice when that
	/// transform is recycled for another row.
	/// </summary>
	private Vector3 m_currentScrollItemLocalPosition;

	public BBList<UIGamepadSelectable> CenterSelectables = new BBList<UIGamepadSelectable>();

	public float ScrollSensitivity = 5f;

	public float SelectionSensitivity = 10f;

	public float SelectionMaxAngle = 80f;

	public float PadInactiveDelay = 30f;

	public float PadFastSelectionDelay = 1f;

	public float AutoSelectionDelay = 0.5f;

	public static float SelectionPeriod = 0.5f;

	public static float SelectionFastPeriod = 0.1f;

	/// <summary>
	/// Layer mask tested per collider as (1 &lt;&lt; layer) &amp; mask.
	/// </summary>
	private int m_selectableLayerMask;

	/// <summary>
	/// Screen whose onSetup event is awaited; auto-selection in CheckSelection is blocked while
	/// this is set.
	/// </summary>
	private UIScreen m_screenWaitingForSetup;

	private float m_delayAutoSelectClock;

	/// <summary>
	/// Set during collection once any drop-down item is found, which restricts selection and
	/// back-button choice to drop-down items.
	/// </summary>
	private bool m_dropDownActive;

	public GameObject CurrentScreen;

	public bool PadDetected => m_padDetected;

	public bool PadActive => m_padActive;

	private static PriorityDelegate PriorityFixed(int _priority)
	{
		return (UnityEngine.Component _c) => _priority;
	}

	private static int PriorityMissionItem(UnityEngine.Component _component)
	{
		UIMissionItemBase missionItem = _component as UIMissionItemBase;
		return (missionItem != null && missionItem.IsSelected) ? 10 : 0;
	}

	private static int PriorityExtendedButton(UnityEngine.Component _component)
	{
		UIExtendedButton extendedButton = _component as UIExtendedButton;
		return (extendedButton != null && extendedButton.Type == EButtonTypes.Action) ? 3 : 0;
	}

	private static int PriorityGenericTab(UnityEngine.Component _component)
	{
		GenericTab genericTab = _component as GenericTab;
		// A tab whose readMarker object is active scores 4 and any other tab scores 1, so marked
		// tabs win auto-selection over plain ones.
		return (genericTab != null && genericTab.readMarker.gameObject.activeSelf) ? 4 : 1;
	}

	private static int PriorityInventoryItem(UnityEngine.Component _component)
	{
		UIInventoryItemView itemView = _component as UIInventoryItemView;
		// Items of a buy inventory get 0; every other case, including a failed cast, gets 4.
		return (itemView != null && itemView.IsBuyInventory) ? 0 : 4;
	}

	private static int PriorityMailHeader(UnityEngine.Component _component)
	{
		MailHeaderController mailHeader = _component as MailHeaderController;
		return (mailHeader != null && mailHeader.IsSelected) ? 4 : 3;
	}

	private static int PriorityFriendTab(UnityEngine.Component _component)
	{
		FriendTab friendTab = _component as FriendTab;
		return (friendTab != null && friendTab.IsSelected) ? 6 : 5;
	}

	private static int PriorityDropDownItem(UnityEngine.Component _component)
	{
		UIDropDownItem dropDownItem = _component as UIDropDownItem;
		return (dropDownItem != null && dropDownItem.Selected) ? 1 : 0;
	}

	public UIGamepadSelectable CurrentSelection
	{
		get
		{
			return m_currentSelection;
		}
		private set
		{
			// Acting only on a real change avoids restarting the selection effect and the
			// input-focus coroutine every time the same item is set again.
			if (!(m_currentSelection == value))
			{
				m_currentSelection = value;
				if (m_currentSelection != null)
				{
					if (m_currentSelection.ScrollView != null)
					{
						// Bounds are refreshed before the selection effect and any scroll use the
						// new item.
						m_currentSelection.ScrollView.InvalidateBounds();
					}
					UIWrapScrollView uIWrapScrollView = m_currentSelection.ScrollView as UIWrapScrollView;
					if (uIWrapScrollView != null)
					{
						// Subscribes to the wrap content's item updates, so a recycled selected
						// row can be noticed in OnUpdateScrollItem.
						CurrentScrollContent = uIWrapScrollView.ExtendedWraperContent as UIExtendedWrapContent;
					}
					else
					{
						CurrentScrollContent = null;
					}
					m_currentScrollItemLocalPosition = m_currentSelection.transform.localPosition;
					StartCoroutine(OnSelectInput());
					// The fast flag is true only while the stick has been held longer than
					// PadFastSelectionDelay, e.g. past 1 s with the defaults.
					m_selectionManager.SelectElement(m_currentSelection.Widget, m_activeClock > PadFastSelectionDelay);
				}
				else
				{
					CurrentScrollContent = null;
					m_selectionManager.SelectElement(null, _fastSelection: false);
				}
			}
		}
	}

	/// <summary>
	/// After 0.3 s, reads CurrentSelection again, so it acts on whatever is selected then rather
	/// than on the item that started it; it focuses that item's UIInput, or unfocuses any focused
	/// input when the selection has none.
	/// </summary>
	private IEnumerator OnSelectInput()
	{
		yield return new WaitForSeconds(0.3f);
		if (CurrentSelection != null && CurrentSelection.Input != null)
		{
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			// Waits frame by frame until the on-screen keyboard reports it has hidden before
			// focusing the next input.
			while (UIInput.WaitForKeyboardToHide)
			{
				yield return wait;
			}
		}
		if (CurrentSelection != null)
		{
			if (CurrentSelection.Input != null)
			{
				CurrentSelection.Input.isSelected = true;
				if (InControl.InputManager.ActiveDevice != InControl.InputDevice.Null)
				{
					// Clears the active device's input state right after an input gains focus.
					InControl.InputManager.ActiveDevice.ClearInputState();
				}
			}
			else if (UIInput.selection != null)
			{
				UIInput.selection.isSelected = false;
			}
		}
	}

	private UIScrollView CurrentScrollView
	{
		get
		{
			if (!(CurrentSelection != null))
			{
				return null;
			}
			return CurrentSelection.ScrollView;
		}
	}

	/// <summary>
	/// Moves the OnUpdateItem subscription from the old content to the new one, so at most one
	/// content calls back into this handler.
	/// </summary>
	private UIExtendedWrapContent CurrentScrollContent
	{
		get
		{
			return m_currentScrollContent;
		}
		set
		{
			if (!(m_currentScrollContent == value))
			{
				if (m_currentScrollContent != null)
				{
					m_currentScrollContent.OnUpdateItem -= OnUpdateScrollItem;
				}
				m_currentScrollContent = value;
				if (m_currentScrollContent != null)
				{
					m_currentScrollContent.OnUpdateItem += OnUpdateScrollItem;
				}
			}
		}
	}

	/// <summary>
	/// Reacts only to the selected transform. If that transform has moved more than about 0.32
	/// units (0.1 squared) from the stored local position, the row was recycled. The selection
	/// effect is dropped and the item now nearest the old spot, converted to world space, is
	/// selected instead.
	/// </summary>
	private void OnUpdateScrollItem(Transform _transform, int _index)
	{
		if (!(_transform != CurrentSelection.transform))
		{
			if (!((m_currentScrollItemLocalPosition - _transform.localPosition).sqrMagnitude < 0.1f))
			{
				m_selectionManager.DeselectElementInstant(CurrentSelection.Widget);
				Vector3 position = CurrentScrollContent.transform.TransformPoint(m_currentScrollItemLocalPosition);
				// The world position is passed as a Vector2, so depth is ignored in the distance
				// search.
				if (!SelectNextAtPosition(position))
				{
					CurrentSelection = null;
				}
			}
		}
	}

	/// <summary>
	/// Drops the pending onSetup hook of any earlier screen before hooking the new modal screen, or
	/// the regular one when there is no modal screen, as a one-shot handler.
	/// </summary>
	private void OnScreenChanged()
	{
		m_selectionManager.DeselectElementsInstant();
		CurrentSelection = null;
		if (m_screenWaitingForSetup != null)
		{
			EventDelegate.Remove(m_screenWaitingForSetup.onSetup, OnScreenSetup);
		}
		UIScreenManager uIScreenManager = Singleton<UIScreenManager>.Instance;
		m_screenWaitingForSetup = uIScreenManager.CurrentModalScreen ?? uIScreenManager.CurrentScreen;
		if (m_screenWaitingForSetup != null)
		{
			EventDelegate.Add(m_screenWaitingForSetup.onSetup, OnScreenSetup, oneShot: true);
		}
	}

	private void OnScreenSetup()
	{
		UIScreenManager uIScreenManager = Singleton<UIScreenManager>.Instance;
		UIScreen uIScreen = uIScreenManager.CurrentModalScreen ?? uIScreenManager.CurrentScreen;
		// Setup events from a screen that is no longer current are ignored; only the awaited
		// screen starts the auto-select delay.
		if (!(uIScreen != m_screenWaitingForSetup))
		{
			m_screenWaitingForSetup = null;
			m_delayAutoSelectClock = AutoSelectionDelay;
		}
	}

	private void Start()
	{
		InteractiveTypes = new BBDictionary<Type, PriorityDelegate>
		{
			{
				typeof(UIButton),
				null
			},
			{
				typeof(UIButtonProxy),
				null
			},
			{
				typeof(UIExtendedButton),
				PriorityExtendedButton
			},
			{
				typeof(UIMissionItemCampaign),
				PriorityMissionItem
			},
			{
				typeof(UIMissionItemCampaigns),
				PriorityMissionItem
			},
			{
				typeof(UIMissionItemContract),
				PriorityMissionItem
			},
			{
				typeof(UIMissionRewardItemBehaviour),
				null
			},
			{
				typeof(UIRewardItemController),
				null
			},
			{
				typeof(UIAssassinPortraitSelectableView),
				null
			},
			{
				typeof(UITabButtonViewPresenter),
				null
			},
			{
				typeof(GenericTab),
				PriorityGenericTab
			},
			{
				typeof(ClassChooseContainer),
				null
			},
			{
				typeof(ClassTabHandler),
				null
			},
			{
				typeof(SelectClassHandler),
				null
			},
			{
				typeof(SkillWheelButton),
				null
			},
			{
				typeof(UIInventoryItemView),
				PriorityInventoryItem
			},
			{
				typeof(MailHeaderController),
				PriorityMailHeader
			},
			{
				typeof(FriendTab),
				PriorityFriendTab
			},
			{
				typeof(FriendAssassinTab),
				null
			},
			{
				typeof(UIDropDownItem),
				PriorityDropDownItem
			},
			{
				typeof(PlayerIdCard),
				null
			}
		};
		// Any of the four UI layers qualifies a collider for selection.
		m_selectableLayerMask = (int)(Layers.InteractableUiLayerMask | Layers.UILayerMask | Layers.UISharedLayerMask | Layers.UI3DLayerMask);
		m_screenWaitingForSetup = null;
		m_delayAutoSelectClock = 0f;
		EventDelegate.Add(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
		EventDelegate.Add(Singleton<UIScreenManager>.Instance.onModalScreenChanged, OnScreenChanged);
	}

	private void OnDestroy()
	{
		ClearData();
		UIScreenManager uIScreenManager = Singleton<UIScreenManager>.Instance;
		// Unsubscribing is skipped when no manager instance is returned.
		if (uIScreenManager != null)
		{
			EventDelegate.Remove(uIScreenManager.onScreenChanged, OnScreenChanged);
			EventDelegate.Remove(uIScreenManager.onModalScreenChanged, OnScreenChanged);
		}
	}

	private void OnDisable()
	{
		ClearData();
	}

	private void Update()
	{
		// Unscaled time keeps every clock running while the game's time scale is zero.
		float unscaledDeltaTime = Time.unscaledDeltaTime;
		if (m_inactiveClock > 0f)
		{
			m_inactiveClock -= unscaledDeltaTime;
		}
		if (m_selectionClock > 0f)
		{
			m_selectionClock -= unscaledDeltaTime;
		}
		if (m_delayAutoSelectClock > 0f)
		{
			m_delayAutoSelectClock -= unscaledDeltaTime;
		}
		CurrentScreen = GetCurrentScreen();
		// Cleanup runs once, when the pad goes idle or no screen is found, guarded by
		// m_padDetected.
		if (!DetectPad() || CurrentScreen == null)
		{
			if (m_padDetected)
			{
				m_selectionManager.SelectElement(null, _fastSelection: false);
				ClearData();
				m_padDetected = false;
			}
		}
		else if (UpdateData())
		{
			// The list is rebuilt before CheckSelection so the current selection is validated
			// against what is hittable this frame, and before ProcessInput so moves only reach
			// fresh candidates.
			CollectSelectables();
			CheckSelection();
			ProcessInput();
		}
	}

	private void ClearData()
	{
		CurrentSelection = null;
		if (m_screenWaitingForSetup != null)
		{
			EventDelegate.Remove(m_screenWaitingForSetup.onSetup, OnScreenSetup);
		}
		m_screenWaitingForSetup = null;
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(CenterSelectables);
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(BottomButtons);
		BackButton = null;
		Menubars = null;
		ExtraInteractables = null;
	}

	/// <summary>
	/// The pad stays active only while it was detected and the inactive clock has time left. Any
	/// input resets the clock to PadInactiveDelay, e.g. 30 s after the last input the pad drops
	/// out.
	/// </summary>
	private bool DetectPad()
	{
		m_padActive &= m_padDetected;
		m_padActive &= m_inactiveClock > 0f;
		if (!m_gamepad.HasInput)
		{
			return m_padActive;
		}
		m_padDetected = true;
		m_padActive = true;
		m_inactiveClock = PadInactiveDelay;
		return m_padActive;
	}

	private bool UpdateData()
	{
		EventDelegate.Add(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
		EventDelegate.Add(Singleton<UIScreenManager>.Instance.onModalScreenChanged, OnScreenChanged);
		UISceneData sceneData = Singleton<UIScreenManager>.Instance.SceneData;
		if (sceneData == null)
		{
			Menubars = null;
			ExtraInteractables = null;
		}
		else
		{
			Menubars = sceneData.UIMenuBars;
			ExtraInteractables = sceneData.ExtraGamepadInteractables;
		}
		// Without the main UI camera, collection and input are skipped this frame, though the
		// scene data above is still refreshed.
		if (UICamera.mainCamera == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stick navigation repeats: the first push moves at once and later moves come every
	/// SelectionPeriod. Once held for PadFastSelectionDelay, the interval shrinks to
	/// SelectionFastPeriod. With defaults, moves happen at 0, 0.5 and 1.0 s, and at 1.0 s the fresh
	/// 0.5 s wait is cut to 0.1 s, giving 1.1, 1.2 and so on.
	/// </summary>
	private void ProcessInput()
	{
		GamepadWrapper gamepad = m_gamepad;
		// Both selection sticks are summed, and the stick is ignored while Accept is held.
		Vector2 input = ((!m_buttonHeld) ? (gamepad.SelectAnimus + gamepad.Select) : Vector2.zero);
		if (input.sqrMagnitude < InputThresholdSq)
		{
			m_selectionClock = 0f;
			m_activeClock = 0f;
		}
		else
		{
			m_activeClock += Time.unscaledDeltaTime;
			if (m_selectionClock <= 0f)
			{
				SelectNextInDirection(input.normalized, _checkScrollView: false);
				m_selectionClock = SelectionPeriod;
			}
			if (m_activeClock >= PadFastSelectionDelay && m_selectionClock > SelectionFastPeriod)
			{
				m_selectionClock = SelectionFastPeriod;
			}
		}
		if (CurrentScrollView != null)
		{
			Vector2 camera = m_gamepad.Camera;
			// Horizontal scroll views follow the camera stick's x; other views follow its y,
			// inverted. Each frame scrolls by value × ScrollSensitivity × delta time.
			float scroll = (CurrentScrollView.canMoveHorizontally ? camera.x : (0f - camera.y));
			if (scroll * scroll > InputThresholdSq)
			{
				CurrentScrollView.Scroll(scroll * ScrollSensitivity * Time.unscaledDeltaTime);
			}
		}
		if (gamepad.ScrollTabLeftDown)
		{
			ScrollTab(-1);
		}
		if (gamepad.ScrollTabRightDown)
		{
			ScrollTab(1);
		}
		if (gamepad.AcceptDown)
		{
			m_buttonHeld = true;
			if (CurrentSelection != null && CanHitCollider(CurrentSelection))
			{
				GameObject target = GetInventoryScreenSelection();
				// On the inventory screen, pressing Accept on the back button first moves
				// selection to the screen's current item, then taps back.
				if (CurrentSelection == BackButton && target != null)
				{
					CurrentSelection = target.GetComponent<UIGamepadSelectable>();
					BackButton.SimulateTap();
				}
				else
				{
					CurrentSelection.SimulateTap();
					// If the tap made the tapped object the inventory screen's current item, the
					// selection is dropped and auto-selection waits AutoSelectionDelay.
					if (CurrentSelection != null && GetInventoryScreenSelection() == CurrentSelection.gameObject)
					{
						CurrentSelection = null;
						m_delayAutoSelectClock = AutoSelectionDelay;
					}
				}
			}
		}
		// Held state ends only when Accept is neither held nor newly pressed this frame.
		if (!gamepad.AcceptHeld && !gamepad.AcceptDown)
		{
			m_buttonHeld = false;
		}
		// Close taps the back button only when a raycast reaches it; on the inventory screen the
		// selection first moves to the current item.
		if (gamepad.CloseDown && BackButton != null && CanHitCollider(BackButton))
		{
			GameObject inventoryScreenSelection = GetInventoryScreenSelection();
			if (inventoryScreenSelection != null)
			{
				CurrentSelection = inventoryScreenSelection.GetComponent<UIGamepadSelectable>();
			}
			BackButton.SimulateTap();
		}
	}

	/// <summary>
	/// Returns null outside the inventory screen. Otherwise it checks the inventory item view, then
	/// the forge item, then the equipment gear icon, and the first one found wins.
	/// </summary>
	private GameObject GetInventoryScreenSelection()
	{
		UIScreen currentScreen = Singleton<UIScreenManager>.Instance.CurrentScreen;
		if (currentScreen == null || currentScreen.ScreenId != EScreenID.InventoryScreen)
		{
			return null;
		}
		UIInventoryScreen componentInChildren = currentScreen.gameObject.GetComponentInChildren<UIInventoryScreen>();
		if (componentInChildren == null)
		{
			return null;
		}
		UIInventoryHandler inventoryHandler = componentInChildren.InventoryHandler;
		if (inventoryHandler != null && inventoryHandler.CurrentItemView != null)
		{
			return inventoryHandler.CurrentItemView.gameObject;
		}
		UIForgeHandler forgeHandler = componentInChildren.ForgeHandler;
		if (forgeHandler != null && forgeHandler.CurrentItem != null)
		{
			return forgeHandler.CurrentItem.gameObject;
		}
		UIEquipmentHandler equipmentHandler = componentInChildren.EquipmentHandler;
		if (equipmentHandler != null)
		{
			UIEquipmentGear uIEquipmentGear = equipmentHandler.FindSelection();
			if (uIEquipmentGear != null)
			{
				return uIEquipmentGear.IconItem.gameObject;
			}
		}
		return null;
	}

	private void CheckSelection()
	{
		// A selection that is missing from this frame's list loses its effect instantly. It is
		// replaced by priority, which first tries the nearest item in the same scroll view, unless
		// the auto-select delay is still running.
		if (CurrentSelection != null && !CenterSelectables.Contains(CurrentSelection))
		{
			m_selectionManager.DeselectElementInstant(CurrentSelection.Widget);
			if (m_delayAutoSelectClock > 0f || !SelectByPriority())
			{
				CurrentSelection = null;
			}
		}
		else if (CurrentSelection == null && m_screenWaitingForSetup == null && m_delayAutoSelectClock <= 0f)
		{
			SelectByPriority();
		}
	}

	private void ScrollTab(int _direction)
	{
		if (!(Menubars == null) && BottomButtons.Count > 0)
		{
			int nextIndex = -1;
			UIButtonHeaderManager buttonHeaderManager = Menubars.ButtonHeaderManager;
			if (buttonHeaderManager.LastButton != null)
			{
				UIWidget currentButton = buttonHeaderManager.LastButton.GetComponent<UIWidget>();
				// The last pressed header is found by matching widgets; if it is not in the list,
				// the index stays -1 and the first button is used.
				nextIndex = BottomButtons.FindIndex((UIGamepadSelectable _b) => _b.Widget == currentButton);
			}
			if (nextIndex >= 0)
			{
				// Adding Count keeps the index non-negative: with 4 buttons, index 0 and direction
				// -1 give (0 + 4 - 1) % 4 = 3.
				nextIndex = (nextIndex + BottomButtons.Count + _direction) % BottomButtons.Count;
			}
			else
			{
				nextIndex = 0;
			}
			UIGamepadSelectable uIGamepadSelectable = BottomButtons[nextIndex];
			// Sends OnClick to the button instead of a simulated tap.
			uIGamepadSelectable.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Rebuilds CenterSelectables from the current screen, then the extra roots, then the top bar
	/// (only with no modal screen open). It gathers BottomButtons, and then picks BackButton from
	/// the result.
	/// </summary>
	private void CollectSelectables()
	{
		m_dropDownActive = false;
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(CenterSelectables);
		Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(BottomButtons);
		GameObject currentScreen = GetCurrentScreen();
		CollectSelectables(currentScreen);
		if (ExtraInteractables != null)
		{
			for (int i = 0; i < ExtraInteractables.Length; i++)
			{
				CollectSelectables(ExtraInteractables[i]);
			}
		}
		if (Menubars != null && Singleton<UIScreenManager>.Instance.CurrentModalScreen == null)
		{
			UIButton[] componentsInChildren = Menubars.TopBar.GetComponentsInChildren<UIButton>();
			foreach (UIButton component in componentsInChildren)
			{
				UIGamepadSelectable selectable = GetSelectable(component);
				if (CanHitCollider(selectable))
				{
					CenterSelectables.Add(selectable);
				}
			}
			bool overrideSort = false;
			UIButtonHeaderManager buttonHeaderManager = Menubars.ButtonHeaderManager;
			UIButtonHeader[] allBottomBarButtons = buttonHeaderManager.AllBottomBarButtons;
			foreach (UIButtonHeader uIButtonHeader in allBottomBarButtons)
			{
				UIGamepadSelectable selectable2 = GetSelectable(uIButtonHeader);
				if (!uIButtonHeader.IsUnlocked)
				{
					continue;
				}
				// The last pressed header is kept even when its raycast fails. overrideSort
				// becomes true once any other header qualifies.
				if (buttonHeaderManager.LastButton == uIButtonHeader || CanHitCollider(selectable2))
				{
					overrideSort |= buttonHeaderManager.LastButton != uIButtonHeader;
					BottomButtons.Add(selectable2);
				}
			}
			if (overrideSort)
			{
				BottomButtons.Sort((UIGamepadSelectable a, UIGamepadSelectable b) => a.GetComponent<Collider>().bounds.center.x.CompareTo(b.GetComponent<Collider>().bounds.center.x));
			}
			else
			{
				// When only the last pressed header qualified, the list is emptied so tab
				// scrolling does nothing.
				Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(BottomButtons);
			}
		}
		if (m_dropDownActive)
		{
			// Removes non-drop-down items added before the first drop-down item was found,
			// including the top-bar buttons.
			CenterSelectables.RemoveAll((UIGamepadSelectable _s) => !_s.IsDropDownItem);
		}
		int highestPriority = -1;
		int nextIndex = -1;
		for (int k = 0; k < CenterSelectables.Count; k++)
		{
			// Strict > keeps the first of equally ranked items. With a drop-down open, every
			// remaining item is a candidate, so Close taps the top-ranked drop-down item.
			if ((m_dropDownActive || CenterSelectables[k].IsBackButton) && CenterSelectables[k].PriorityCombined > highestPriority)
			{
				highestPriority = CenterSelectables[k].PriorityCombined;
				nextIndex = k;
			}
		}
		BackButton = ((nextIndex >= 0) ? CenterSelectables[nextIndex] : null);
	}

	/// <summary>
	/// Only active children of an active root are scanned; the root's own collider is not examined.
	/// </summary>
	private void CollectSelectables(GameObject _go)
	{
		if (!(_go == null) && _go.activeInHierarchy)
		{
			Transform transform = _go.transform;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child.gameObject.activeSelf)
				{
					CollectSelectables(child);
				}
			}
		}
	}

	private UIGamepadSelectable GetSelectable(Component _component)
	{
		// Adds the selectable component when it is missing and fills its Widget from the same
		// object.
		UIGamepadSelectable uIGamepadSelectable = _component.gameObject.AddComponentIfNotExist<UIGamepadSelectable>();
		if (uIGamepadSelectable.Widget == null)
		{
			uIGamepadSelectable.Widget = _component.GetComponent<UIWidget>();
		}
		return uIGamepadSelectable;
	}

	/// <summary>
	/// Children that hold a scroll view are visited first and pass that view down. The other
	/// children follow with the inherited view, so each active child is visited exactly once. The
	/// node's own collider comes last, after all descendants. The drag-area check below depends on
	/// this order, because scroll-view contents are already in the list when their sibling drag
	/// area is reached.
	/// </summary>
	private void CollectSelectables(Transform _transform, UIScrollView _parentScrollView = null)
	{
		bool hasScrollView = false;
		for (int i = 0; i < _transform.childCount; i++)
		{
			Transform child = _transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				UIScrollView scrollView = child.GetComponent<UIScrollView>();
				if (!(scrollView == null))
				{
					hasScrollView = true;
					CollectSelectables(child, scrollView);
				}
			}
		}
		for (int j = 0; j < _transform.childCount; j++)
		{
			Transform child = _transform.GetChild(j);
			if (child.gameObject.activeSelf && (!hasScrollView || !(child.GetComponent<UIScrollView>() != null)))
			{
				CollectSelectables(child, _parentScrollView);
			}
		}
		BoxCollider boxCollider = _transform.GetComponent<BoxCollider>();
		CollectSelectables(boxCollider, _parentScrollView);
	}

	private void CollectSelectables(BoxCollider _boxCollider, UIScrollView _parentScrollView)
	{
		// Collects, from all components on the collider's object, the first widget, selectable,
		// drag scroll view and input, plus whether any component is a drop-down item or a
		// registered type.
		if (!(_boxCollider == null) && _boxCollider.enabled && (((1 << _boxCollider.gameObject.layer) & m_selectableLayerMask) != 0))
		{
			UIWidget uIWidget = null;
			UIInput uIInput = null;
			UIGamepadSelectable uIGamepadSelectable = null;
			UIDragScrollView dragScrollView = null;
			bool isSelectable = false;
			bool isDropDownItem = false;
			int minPriority = 0;
			int maxPriority = 0;
			Component[] components = _boxCollider.GetComponents<Component>();
			foreach (Component component in components)
			{
				if (component == null)
				{
					continue;
				}
				if (uIWidget == null)
				{
					uIWidget = component as UIWidget;
				}
				if (uIGamepadSelectable == null)
				{
					uIGamepadSelectable = component as UIGamepadSelectable;
				}
				if (dragScrollView == null)
				{
					dragScrollView = component as UIDragScrollView;
				}
				if (!isDropDownItem)
				{
					isDropDownItem = component is UIDropDownItem;
				}
				if (uIInput == null)
				{
					uIInput = component as UIInput;
				}
				Type type = component.GetType();
				if (InteractiveTypes.TryGetValue(type, out var value))
				{
					isSelectable = true;
					if (value != null)
					{
						int priority = value(component);
						// Every priority the shown delegates return is zero or more, and minPriority
						// starts at 0, so only a negative priority drops the collider at the minPriority <
						// 0 check.
						minPriority = Math.Min(minPriority, priority);
						maxPriority = Math.Max(maxPriority, priority);
					}
				}
			}
			if (dragScrollView != null && dragScrollView.scrollView != null && dragScrollView.scrollView.transform.parent == dragScrollView.transform.parent)
			{
				// A drag area that is a sibling of its scroll view is selectable only when no item
				// from that scroll view was collected.
				isSelectable = CenterSelectables.FindIndex((UIGamepadSelectable _gs) => _gs.ScrollView == dragScrollView.scrollView) < 0;
			}
			if (minPriority < 0)
			{
				isSelectable = false;
			}
			if (uIGamepadSelectable != null)
			{
				// An explicit mode on the selectable overrides every test above: Enabled forces
				// selection and Disabled blocks it.
				if (uIGamepadSelectable.Mode == UIGamepadSelectable.EMode.Enabled)
				{
					isSelectable = true;
				}
				if (uIGamepadSelectable.Mode == UIGamepadSelectable.EMode.Disabled)
				{
					isSelectable = false;
				}
			}
			if (!isSelectable)
			{
				return;
			}
			if (uIGamepadSelectable == null)
			{
				// The component is added before the visibility checks, so it stays on the object
				// even when the item is not listed.
				uIGamepadSelectable = _boxCollider.gameObject.AddComponent<UIGamepadSelectable>();
			}
			uIGamepadSelectable.PriorityRuntime = maxPriority;
			uIGamepadSelectable.IsDropDownItem = isDropDownItem;
			uIGamepadSelectable.Input = uIInput;
			if (uIGamepadSelectable.Widget == null)
			{
				uIGamepadSelectable.Widget = uIWidget;
			}
			if (!(uIGamepadSelectable.Widget == null) && uIGamepadSelectable.Widget.isVisible && !(uIGamepadSelectable.Widget.panel == null) && uIGamepadSelectable.Widget.panel.IsVisible(uIGamepadSelectable.Widget) && CanHitCollider(uIGamepadSelectable))
			{
				// Once assigned, the scroll view is kept on later scans.
				if (uIGamepadSelectable.ScrollView == null)
				{
					if (dragScrollView != null)
					{
						uIGamepadSelectable.ScrollView = dragScrollView.scrollView;
					}
					else
					{
						uIGamepadSelectable.ScrollView = _parentScrollView;
					}
				}
				m_dropDownActive |= isDropDownItem;
				// After the first drop-down item is found, later non-drop-down items are skipped.
				if (!m_dropDownActive || isDropDownItem)
				{
					CenterSelectables.Add(uIGamepadSelectable);
				}
			}
		}
	}

	/// <summary>
	/// Tries, in order, the modal screen, the regular screen, the visible mission-result details,
	/// the fully shown download screen and the visible in-game popup. Returns null when none
	/// applies.
	/// </summary>
	private static GameObject GetCurrentScreen()
	{
		UIScreenManager uIScreenManager = Singleton<UIScreenManager>.Instance;
		UIScreen uIScreen = uIScreenManager.CurrentModalScreen ?? uIScreenManager.CurrentScreen;
		if (uIScreen != null)
		{
			return uIScreen.gameObject;
		}
		UIMissionResult uIMissionResult = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIMissionResult>();
		if (uIMissionResult != null && uIMissionResult.Details != null && uIMissionResult.Details.IsVisible)
		{
			return uIMissionResult.Details.transform.parent.gameObject;
		}
		if (UIDownloadScreen.IsLoadedAndFullyVisible)
		{
			return UIDownloadScreen.Instance.Details.transform.parent.gameObject;
		}
		UIIngamePopup uIIngamePopup = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIIngamePopup>();
		if (uIIngamePopup != null && uIIngamePopup.Details != null && uIIngamePopup.Details.IsVisible)
		{
			return uIIngamePopup.Details.transform.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Projects the widget's world center to screen space and raycasts there. It is true only when
	/// UICamera.hoveredObject is then the selectable's own object, so a widget whose center is
	/// covered by another collider fails.
	/// </summary>
	public static bool CanHitCollider(UIGamepadSelectable _selectable)
	{
		UICamera uICamera = UICamera.FindCameraForLayer(_selectable.gameObject.layer);
		if (uICamera == null)
		{
			return false;
		}
		Vector3 worldCenter = _selectable.Widget.worldCenter;
		Vector3 position = uICamera.cachedCamera.WorldToScreenPoint(worldCenter);
		if (!UICamera.Raycast(position))
		{
			return false;
		}
		return UICamera.hoveredObject == _selectable.gameObject;
	}

	/// <summary>
	/// Same test for a bare GameObject, using the center of its UIWidget.
	/// </summary>
	public static bool CanHitCollider(GameObject _gameObject)
	{
		UICamera uICamera = UICamera.FindCameraForLayer(_gameObject.layer);
		if (uICamera == null)
		{
			return false;
		}
		Vector3 worldCenter = _gameObject.GetComponent<UIWidget>().worldCenter;
		Vector3 position = uICamera.cachedCamera.WorldToScreenPoint(worldCenter);
		if (!UICamera.Raycast(position))
		{
			return false;
		}
		return UICamera.hoveredObject == _gameObject.gameObject;
	}

	/// <summary>
	/// For equal priority, a back button does not replace a non-back one, and a lower item loses.
	/// Within 0.001 in y, the one further right loses, so the top-left item wins. Example at
	/// priority 3: (0,1) is replaced by (-1,1) because both share a row and -1 is further left.
	/// </summary>
	private bool SelectByPriority(bool _checkScrollView = true)
	{
		if (_checkScrollView && CurrentSelection != null && CurrentScrollView != null)
		{
			Vector3 center = CurrentSelection.GetComponent<Collider>().bounds.center;
			return SelectNextAtPosition(center);
		}
		float sameRowTolerance = 0.001f;
		int bestPriority = -1;
		UIGamepadSelectable best = null;
		Collider bestCollider = null;
		for (int i = 0; i < CenterSelectables.Count; i++)
		{
			UIGamepadSelectable candidate = CenterSelectables[i];
			if (candidate.PriorityCombined < bestPriority)
			{
				continue;
			}
			Collider candidateCollider = candidate.GetComponent<Collider>();
			if (candidateCollider == null || !candidateCollider.enabled)
			{
				continue;
			}
			if (candidate.PriorityCombined == bestPriority && best != null)
			{
				if (candidate.IsBackButton && !best.IsBackButton)
				{
					continue;
				}
				if (candidateCollider.bounds.center.y < bestCollider.bounds.center.y - sameRowTolerance)
				{
					continue;
				}
				if (candidateCollider.bounds.center.y < bestCollider.bounds.center.y + sameRowTolerance && candidateCollider.bounds.center.x > bestCollider.bounds.center.x)
				{
					continue;
				}
			}
			if (CanHitCollider(candidate))
			{
				bestPriority = candidate.PriorityCombined;
				best = candidate;
				bestCollider = candidateCollider;
			}
		}
		if (best != null)
		{
			CurrentSelection = best;
		}
		return best != null;
	}

	/// <summary>
	/// Picks the hittable candidate whose collider center is nearest to the position in 2D. When
	/// limited to the current scroll view and nothing there qualifies, it falls back to a priority
	/// pick over all items.
	/// </summary>
	private bool SelectNextAtPosition(Vector2 _position, bool _checkScrollView = true)
	{
		bool restrictToScrollView = _checkScrollView && CurrentScrollView != null;
		int bestIndex = -1;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < CenterSelectables.Count; i++)
		{
			UIGamepadSelectable candidate = CenterSelectables[i];
			if (restrictToScrollView && candidate.ScrollView != CurrentScrollView)
			{
				continue;
			}
			Collider candidateCollider = candidate.GetComponent<Collider>();
			if (candidateCollider == null || !candidateCollider.enabled)
			{
				continue;
			}
			if (CanHitCollider(candidate))
			{
				Vector2 offset = (Vector2)candidateCollider.bounds.center - _position;
				float magnitude = offset.magnitude;
				if (magnitude < bestDistance)
				{
					bestDistance = magnitude;
					bestIndex = i;
				}
			}
		}
		if (bestIndex >= 0)
		{
			CurrentSelection = CenterSelectables[bestIndex];
			return true;
		}
		if (restrictToScrollView)
		{
			return SelectByPriority(_checkScrollView: false);
		}
		return false;
	}

	/// <summary>
	/// Scores each hittable candidate by angle/SelectionMaxAngle + SelectionSensitivity × min(gap,
	/// 2), skipping those more than SelectionMaxAngle off the stick direction. With defaults, a
	/// candidate at 40° and gap 0.5 scores 0.5 + 5 = 5.5 and beats one at 0° and gap 1, which
	/// scores 10. Beyond a gap of 2, only the angle separates candidates.
	/// </summary>
	private bool SelectNextInDirection(Vector2 _direction, bool _checkScrollView = true)
	{
		bool restrictToScrollView = _checkScrollView && CurrentScrollView != null;
		UIGamepadSelectable current = CurrentSelection;
		Collider currentCollider = null;
		Vector2 origin = Vector2.zero;
		// Without a current selection, directions are measured from the world origin.
		if (current != null)
		{
			currentCollider = current.GetComponent<Collider>();
			origin = currentCollider.bounds.center;
		}
		int bestIndex = -1;
		float bestScore = float.MaxValue;
		for (int i = 0; i < CenterSelectables.Count; i++)
		{
			UIGamepadSelectable candidate = CenterSelectables[i];
			if (!(current == candidate) && (!restrictToScrollView || !(candidate.ScrollView != CurrentScrollView)))
			{
				Collider candidateCollider = candidate.GetComponent<Collider>();
				if (!(candidateCollider == null) && candidateCollider.enabled && CanHitCollider(candidate))
				{
					Vector3 candidatePoint = candidateCollider.ClosestPointOnBounds(origin);
					Vector3 currentPoint = origin;
					if (current != null)
					{
						// The gap vector runs between the facing edges of both bounds, not between
						// centers.
						currentPoint = currentCollider.ClosestPointOnBounds(candidatePoint);
						Vector3 centerOffset = currentCollider.bounds.center - candidateCollider.bounds.center;
						if (candidateCollider.bounds.Intersects(currentCollider.bounds))
						{
							// For overlapping bounds, the edge points can coincide, so the vector
							// is replaced by the center-to-center direction with length 0.001.
							currentPoint = candidatePoint + centerOffset.normalized * 0.001f;
						}
					}
					Vector2 rhs = candidatePoint - currentPoint;
					float angle = Vector2.Angle(_direction, rhs);
					if (!(angle > SelectionMaxAngle))
					{
						float magnitude = rhs.magnitude;
						float score = angle / SelectionMaxAngle + SelectionSensitivity * Mathf.Min(magnitude, 2f);
						if (score < bestScore)
						{
							bestScore = score;
							bestIndex = i;
						}
					}
				}
			}
		}
		if (bestIndex >= 0 && CenterSelectables[bestIndex] != current)
		{
			CurrentSelection = CenterSelectables[bestIndex];
			return true;
		}
		// When limited to the scroll view and nothing qualified there, the search repeats over all
		// items.
		if (restrictToScrollView)
		{
			return SelectNextInDirection(_direction, _checkScrollView: false);
		}
		return false;
	}
}
