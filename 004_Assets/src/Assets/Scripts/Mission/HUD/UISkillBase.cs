/*
 * Shared logic for HUD skill buttons, with subclasses supplying the widget lookup (Init) and the
 * logic binding (InitLogic). Init runs at scene load, and InitLogic runs at mission load before a
 * SkillEvent listener is registered. The listener is removed at mission unload. Skill events are
 * turned into button status, cooldown timing and enabled state. A per-frame poll tracks
 * availability changes and reports them back to the logic. Tapping a button either triggers the
 * skill, aborts it, or shows a localized reason it cannot run.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using Assets.Scripts.UI.Localization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.HUD
{
	public abstract class UISkillBase : UIBase
	{
		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
		{
			get { return UIScreenWidgetManager.EUiScreenWidget.SkillWheel; }
		}

		public override void OnSceneLoaded()
		{
			base.OnSceneLoaded();
			if (!IsActiveOnSceneLoaded)
			{
				return;
			}

			Init();
		}

		public override void OnMissionLoaded()
		{
			base.OnMissionLoaded();
			if (!IsActive)
			{
				return;
			}

			InitLogic();
			Singleton<UiMain>.Instance.LogicInterface.AddListener<SkillEvent>(OnSkillUpdate);
		}

		/// <summary>
		/// IsActive is checked before the base call because the base clears it, and the listener is
		/// only removed when it was added under the same condition.
		/// </summary>
		public override void OnMissionUnloaded()
		{
			if (!IsActive)
			{
				return;
			}
			base.OnMissionUnloaded();
			Singleton<UiMain>.Instance.LogicInterface.RemoveListener<SkillEvent>(OnSkillUpdate);
		}

		protected abstract void Init();
		protected abstract void InitLogic();
		/// <summary>
		/// Availability is judged against the currently selected entity, and the flags explain why
		/// a skill is blocked.
		/// </summary>
		protected virtual bool CanBeTriggered(Enum<SkillTypes> _skill, out ESkillAvailabilityFlags _availabilityFlags)
		{
			return Singleton<UiMain>.Instance.LogicInterface.CanBeTriggeredOnSelectedEntity(_skill, out _availabilityFlags);
		}
		protected virtual bool CanBeAborted(Enum<SkillTypes> _skill)
		{
			return Singleton<UiMain>.Instance.LogicInterface.CanBeAborted(_skill);
		}

		protected bool IsSkillReady(Enum<SkillTypes> _skillType, out ESkillAvailabilityFlags _availabilityFlags)
		{
			return CanBeTriggered(_skillType, out _availabilityFlags);
		}

		protected ESkillState GetSkillState(Enum<SkillTypes> _skill)
		{
			return Singleton<UiMain>.Instance.LogicInterface.GetState(_skill);
		}

		protected abstract void OnSkillUpdate(SkillEvent _message);

		/// <summary>
		/// Turns one skill event into a button state. Cooldown start and duration stay 0 unless the
		/// event carries a timer. Event subtypes not listed here leave the button untouched.
		/// </summary>
		protected virtual void OnSkillUpdateButton(SkillEvent _message, UISkillButtonBaseBehaviour _baseButton)
		{
			if (_baseButton == null)
			{
				return;
			}
			var logicInterface = Singleton<UiMain>.Instance.LogicInterface;
			ESkillAvailabilityFlags availabilityFlags;
			var updateSkillState = true;
			var coolDownStart = 0;
			var coolDownDuration = 0;
			var status = UISkillButtonBaseBehaviour.ESkillStatus.None;
			switch (_message.SubType)
			{
				// While the skill is running, the button stays enabled only if the skill can still
				// be aborted.
				case ESkillEventType.Triggered:
					updateSkillState = CanBeAborted(_message.SkillType);
					status = UISkillButtonBaseBehaviour.ESkillStatus.Activated;
					break;

				// The timer shown here spans the activity itself, not the cooldown.
				case ESkillEventType.ActivityStart:
					updateSkillState = CanBeAborted(_message.SkillType);
					coolDownStart = logicInterface.GetActivityStart(_message.SkillType);
					coolDownDuration = logicInterface.GetActivityDuration(_message.SkillType);
					status = UISkillButtonBaseBehaviour.ESkillStatus.ActivatedCooldown;
					break;

				// The enabled flag keeps its default true, and the timer switches to the cooldown
				// window.
				case ESkillEventType.ActivityEnd:
					coolDownStart = logicInterface.GetCoolDownStart(_message.SkillType);
					coolDownDuration = logicInterface.GetCoolDownDuration(_message.SkillType);
					status = UISkillButtonBaseBehaviour.ESkillStatus.CoolDown;
					break;

				// The status stays None. The button is enabled again only if the skill is ready
				// right now.
				case ESkillEventType.CooldownFinished:
					updateSkillState = IsSkillReady(_message.SkillType, out availabilityFlags);
					break;

				case ESkillEventType.Abort:
					updateSkillState = IsSkillReady(_message.SkillType, out availabilityFlags);
					break;

				// A removed skill is always disabled, whatever its availability.
				case ESkillEventType.Remove:
					updateSkillState = false;
					status = UISkillButtonBaseBehaviour.ESkillStatus.Removed;
					break;

				default:
					return;
			}

			_baseButton.LastLogicSubType = _message.SubType;
			_baseButton.IsSkillEnabled = updateSkillState;
			_baseButton.SetSkillState(status, coolDownDuration, coolDownStart);
		}

		/// <summary>
		/// Polled every frame. The button counts as enabled when the skill is ready or can be
		/// aborted, so a running abortable skill stays tappable.
		/// </summary>
		protected void UpdateSkillButtonState(UISkillButtonBaseBehaviour _baseButton)
		{
			var logicInterface = Singleton<UiMain>.Instance.LogicInterface;
			var skillType = _baseButton.SkillType;
			// Buttons with no skill assigned get no availability checks.
			if (skillType == SkillTypes.Invalid)
			{
				return;
			}

			var oldAvailableState = _baseButton.CachedSkillAvailable;
			ESkillAvailabilityFlags availabilityFlags;
			_baseButton.CachedSkillAvailable = IsSkillReady(skillType, out availabilityFlags);
			var isLogicCancelable = CanBeAborted(skillType);
			_baseButton.IsSkillEnabled = _baseButton.CachedSkillAvailable || isLogicCancelable;

			_baseButton.UpdateButtonState(logicInterface.GameTurn, logicInterface.GameTurnProgress, isLogicCancelable);
			// Compared with the value cached on the previous poll, so the change event fires once
			// per transition. For example, false then true as a cooldown ends fires once with
			// true.
			if (oldAvailableState != _baseButton.CachedSkillAvailable)
			{
				// Changes are reported only while the skill is Inactive, so flips during activity
				// or cooldown are not forwarded.
				if (GetSkillState(skillType) == ESkillState.Inactive)
				{
					LogicMain.LogicInterface.InvokeSkillAvailabilityChanged(LogicMain.PlayerEntity, skillType, _baseButton.CachedSkillAvailable, availabilityFlags);
				}
			}
		}

		/// <summary>
		/// Tries to trigger first, then to abort, and returns the logic's result for whichever
		/// applies. Otherwise it shows a message and returns false.
		/// </summary>
		protected bool TriggerSkill(Enum<SkillTypes> _skillType)
		{
			ESkillAvailabilityFlags availabilityFlags;
			if (CanBeTriggered(_skillType, out availabilityFlags))
			{
				return Singleton<UiMain>.Instance.LogicInterface.TriggerOnSelectedEntity(_skillType);
			}
			if (CanBeAborted(_skillType))
			{
				return Singleton<UiMain>.Instance.LogicInterface.Abort(_skillType);
			}

			// An id of 0 means no message. The flag checks below run in a fixed order, and the
			// first matching flag picks the message: with both IsCoolingDown and NoTargetSelected
			// set, the cooldown text is shown.
			var id = 0;

			if ((availabilityFlags & ESkillAvailabilityFlags.NotInCombat) == ESkillAvailabilityFlags.NotInCombat)
			{
				id = 5451;
			}
			else if ((availabilityFlags & ESkillAvailabilityFlags.NotOutOfCombat) == ESkillAvailabilityFlags.NotOutOfCombat)
			{
				id = 5450;
			}
			else if ((availabilityFlags & ESkillAvailabilityFlags.IsCoolingDown) == ESkillAvailabilityFlags.IsCoolingDown)
			{
				id = 5449;
			}
			else if ((availabilityFlags & ESkillAvailabilityFlags.NotAnonymous) == ESkillAvailabilityFlags.NotAnonymous)
			{
				id = 5447;
			}
			else if ((availabilityFlags & ESkillAvailabilityFlags.NoTargetSelected) == ESkillAvailabilityFlags.NoTargetSelected)
			{
				id = 5448;
			}
			else if ((availabilityFlags & ESkillAvailabilityFlags.TargetNotInRange) == ESkillAvailabilityFlags.TargetNotInRange)
			{
				id = 5544;
			}


			if (id != 0)
			{
				// The numeric id is cast to a StringId and resolved through the localization
				// manager.
				Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get((StringId) id), true);
			}

			return false;
		}
	}
}
