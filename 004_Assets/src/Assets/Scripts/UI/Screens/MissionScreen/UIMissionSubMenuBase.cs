/*
 * Abstract base for one mission-screen sub-menu. OnInit stores the shared EarthPinManager and
 * hides the menu. OnActivate shows it, subscribes to the earth transition's done event and wires
 * the primary and secondary action buttons; OnDeactivate undoes these and hides it again.
 * Subclasses supply ListType, handle clicks through OnActionButtonClicked and rebuild pin
 * connections once a transition finishes.
 */
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen 
{
public abstract class UIMissionSubMenuBase : MonoBehaviour
{
	public virtual bool ShowBackButton
	{
		get { return false; }
	}

	[SerializeField] protected UIMissionActionButtonBar m_actionButtonBar;

	protected EarthPinManager EarthPinManager { get; set; }

	/// <summary>
	/// UIMissionManager compares this with the requested SubMenuType to decide whether to swap
	/// menus.
	/// </summary>
	public abstract MissionSelectionManager.EMissionMenu ListType { get; }
	
	public virtual void OnInit(EarthPinManager _earthPinManager)
	{
		EarthPinManager = _earthPinManager;
		gameObject.SetActive(false);
	}

	public virtual void OnActivate()
	{
		gameObject.SetActive(true);
		
		// If the bridge is not initialised at activation, this activation receives no
		// transition-done events.
		if(BehaviourSingleton<EnvironmentBridgeMain>.IsInitialized && BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager != null)
		{
			BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.OnEarthTransitionDone += OnEarthTransitionDone;
		}

		m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary).isEnabled = true;
		// Handlers are added on every activation; each OnActivate should be matched by an
		// OnDeactivate, which removes the same handlers.
		EventDelegate.Add(m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary).onClick, OnPrimaryActionButtonClicked);
		EventDelegate.Add(m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Secondary).onClick, OnSecondaryActionButtonClicked);
	}

	public virtual void OnDeactivate()
	{
		if(BehaviourSingleton<EnvironmentBridgeMain>.IsInitialized && BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager != null)
		{
			BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthTransitionManager.OnEarthTransitionDone -= OnEarthTransitionDone;
		}

		EventDelegate.Remove(m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary).onClick, OnPrimaryActionButtonClicked);
		EventDelegate.Remove(m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Secondary).onClick, OnSecondaryActionButtonClicked);

		// The primary button is disabled on the way out and re-enabled by the next OnActivate.
		m_actionButtonBar.GetButtonByType(UIMissionActionButtonBar.EButtonType.Primary).isEnabled = false;
		gameObject.SetActive(false);
	}

	protected abstract void SetupEarthPinConnection();
	
	/// <summary>
	/// Returns whether the back tap was consumed. The default false makes UIMissionManager show the
	/// exit confirmation.
	/// </summary>
	public virtual bool OnTapBack()
	{
		return false;
	}

	/// <summary>
	/// Empty by default; called by UIMissionManager when the heroic rank changes.
	/// </summary>
	public virtual void Refresh()
	{
		
	}

	// protected -------------- 
	protected abstract void OnActionButtonClicked(UIMissionActionButtonBar.EButtonType _buttontype);

	// evnets ---------------
	private void OnPrimaryActionButtonClicked()
	{
		OnActionButtonClicked(UIMissionActionButtonBar.EButtonType.Primary);
	}

	private void OnSecondaryActionButtonClicked()
	{
		OnActionButtonClicked(UIMissionActionButtonBar.EButtonType.Secondary);
	}

	private void OnEarthTransitionDone()
	{
		SetupEarthPinConnection();
	}
}

}
