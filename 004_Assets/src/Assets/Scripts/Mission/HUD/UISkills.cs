/*
 * Binds the skill wheel widget's buttons to the player's skill list and keeps them current. At
 * scene load, Init fetches the wheel widget. At mission load, InitLogic assigns the skills to the
 * buttons in order and hooks each button's trigger callback back into this class. Each frame,
 * every button is polled, and skill events are routed to the matching button. At scene unload, the
 * callbacks and the widget reference are dropped.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
	public class UISkills : UISkillBase
	{
		private UISkillsWheelBehaviour m_skillWheelBehaviour;

		public List<UISkillButtonBehaviour> GetAllSkillButtons()
		{
			return m_skillWheelBehaviour.GetAllSkillButtons();
		}

		/// <summary>
		/// Clearing each button's callback stops the buttons from calling back into this object
		/// after the scene is gone.
		/// </summary>
		public override void OnSceneUnload()
		{
			base.OnSceneUnload();

			if (m_skillWheelBehaviour != null)
			{
				var buttons = m_skillWheelBehaviour.GetAllSkillButtons();
				for (var i = 0; i < buttons.Count; i++)
				{
					buttons[i].OnTriggerSkill = null;
				}
			}
			m_skillWheelBehaviour = null;
		}

		public override void OnMissionOutroStarted()
		{
			base.OnMissionOutroStarted();
			SetVisible(false);
		}

		/// <summary>
		/// Does nothing until the wheel widget has been found.
		/// </summary>
		public override void OnUIAlignmentChanged(bool _isRightHanded)
		{
			if (m_skillWheelBehaviour != null)
			{
				m_skillWheelBehaviour.OnUIAlignmentChanged(_isRightHanded);
			}
		}

		/// <summary>
		/// Trigger callback for the buttons. It either triggers or aborts the button's skill, or
		/// shows why neither is possible.
		/// </summary>
		public bool OnTriggerSelectedSkill(UISkillButtonBaseBehaviour _skillButton)
		{
			return TriggerSkill(_skillButton.SkillType);
		}

		public override UIBaseBehaviour Details
		{
			get { return m_skillWheelBehaviour; }
		}

		/// <summary>
		/// Polls the button states before the wheel's own update, so the wheel draws with fresh
		/// state.
		/// </summary>
		public override void UpdateFrame(float _deltaTime)
		{
			if (m_skillWheelBehaviour == null)
			{
				return;
			}

			base.UpdateFrame(_deltaTime);

			var buttons = m_skillWheelBehaviour.GetAllSkillButtons();
			for (var i = 0; i < buttons.Count; i++)
			{
				UpdateSkillButtonState(buttons[i]);
			}

			m_skillWheelBehaviour.UpdateFrame(_deltaTime);
		}

		protected override void OnSkillUpdate(SkillEvent _message)
		{
			if (m_skillWheelBehaviour == null)
			{
				return;
			}

			// The wheel resolves the button from the event's skill type, and the base handler
			// returns early on null.
			var skillButton = m_skillWheelBehaviour.GetSkillButton(_message.SkillType);
			OnSkillUpdateButton(_message, skillButton);
		}

		/// <summary>
		/// Runs once per scene, since a found widget short-circuits later calls. IsInitialized is
		/// set even when no matching widget exists.
		/// </summary>
		protected override void Init()
		{
			if (m_skillWheelBehaviour != null)
			{
				return;
			}

			var widget = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
			if (widget != null)
			{
				m_skillWheelBehaviour = widget as UISkillsWheelBehaviour;
				if (m_skillWheelBehaviour != null)
				{
					m_skillWheelBehaviour.Init();
				}
			}

			IsInitialized = true;
		}

		protected override void InitLogic()
		{
			// Needs Init to have found the widget. IsInitialized stays false from here on if there
			// is no skill list, so the work does not repeat.
			if (!IsInitialized || m_skillWheelBehaviour == null)
			{
				return;
			}
			IsInitialized = false;

			var list = Singleton<UiMain>.Instance.LogicInterface.SkillWheel;
			if (list == null)
			{
				return;
			}

			var buttons = m_skillWheelBehaviour.GetAllSkillButtons();
			for (var i = 0; i < buttons.Count; ++i)
			{
				var skill = buttons[i];
				skill.OnTriggerSkill = OnTriggerSelectedSkill;

				// Buttons beyond the end of the list get Invalid. For example, with six buttons
				// and four skills, the last two are empty and are skipped by
				// UpdateSkillButtonState.
				var skillType = SkillTypes.Invalid;
				if (i < list.Length)
				{
					skillType = list[i];
				}

				ESkillAvailabilityFlags availabilityFlags;
				// The && operator short-circuits, so an Invalid skill is never queried and counts
				// as unavailable.
				var isSkillAvailable = (skillType != SkillTypes.Invalid) && IsSkillReady(skillType, out availabilityFlags);

				skill.Init(skillType, isSkillAvailable);
			}

			IsInitialized = true;
		}
	}
}
