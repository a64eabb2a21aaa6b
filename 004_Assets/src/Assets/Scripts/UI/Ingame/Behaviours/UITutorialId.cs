/*
 * Registers a UI element with the tutorial manager under a slash-separated path built from its own
 * Identifier and those of every ancestor that has a UITutorialId. Each frame it recomputes
 * ConditionFulfilled from the player-state flags set in Conditions.
 */
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
	/// <summary>
	/// Component to tell the Tutrial manager which UI-Parts are currently visible.
	/// Unique ID is generated from all UITutorialId components in its parent hierarchy..
	/// </summary>
	[System.Serializable]
	public class UITutorialId : MonoBehaviour
	{
		[EnumFlags]
		public ETutorialIdCondition Conditions;
		public string Identifier = string.Empty;
		public string FullPath { get; private set; }
		public bool ConditionFulfilled {get; private set;}

		void Awake()
		{
			ConditionFulfilled = true;

			string fullpath = Identifier;

			// Walks up to the root and puts each ancestor's Identifier in front; ancestors without
			// the component are skipped. Example: "HUD", "Wheel", "Button" gives
			// "HUD/Wheel/Button". The path is built once, so later reparenting does not change it.
			for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.transform.parent)
			{
				UITutorialId id = parent.GetComponent<UITutorialId>();
				if (id != null)
				{
					fullpath = id.Identifier + "/" + fullpath;
				}
			}

			FullPath = fullpath;
			Singleton<UiMain>.Instance.TutorialManager.RegisterId(this);
		}

		void OnDestroy()
		{
			// UiMain may already be shut down when the app quits; Instance would build a new one.
			if (Singleton<UiMain>.IsAvailable)
				Stop();
		}

		void Stop()
		{
			Singleton<UiMain>.Instance.TutorialManager.UnRegisterId(this);
		}

		public void Update()
		{
			UpdateVisibilityByCondition();
		}

		/// <summary>
		/// All set flags must hold; each is checked only while the result is still true and only
		/// when a player entity exists. With no flags the result is true. Setting both profile
		/// flags makes it false whenever a player exists.
		/// </summary>
		void UpdateVisibilityByCondition()
		{
			ConditionFulfilled = true;

			if (ConditionFulfilled &&
				(Conditions & ETutorialIdCondition.PlayerIsInLowProfile) ==  ETutorialIdCondition.PlayerIsInLowProfile &&
			    PlayerHelper.Entity != null)
			{
				ConditionFulfilled = PlayerHelper.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_Low;
			}
			if (ConditionFulfilled &&
				(Conditions & ETutorialIdCondition.PlayerIsInHighProfile) == ETutorialIdCondition.PlayerIsInHighProfile &&
				PlayerHelper.Entity != null)
			{
				ConditionFulfilled = PlayerHelper.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_High;
			}
			if (ConditionFulfilled &&
				(Conditions & ETutorialIdCondition.PlayerIsInCombat) == ETutorialIdCondition.PlayerIsInCombat &&
				PlayerHelper.Entity != null)
			{
				ConditionFulfilled = PlayerHelper.IsInCombat;
			}
			if (ConditionFulfilled &&
				(Conditions & ETutorialIdCondition.PlayerIsNotInCombat) == ETutorialIdCondition.PlayerIsNotInCombat &&
				PlayerHelper.Entity != null)
			{
				ConditionFulfilled = !PlayerHelper.IsInCombat;
			}
		}
	}
}
