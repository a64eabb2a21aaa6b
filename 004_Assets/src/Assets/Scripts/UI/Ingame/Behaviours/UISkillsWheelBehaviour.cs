/*
 * Runs the skill wheel from touch and gamepad input. Touch presses, releases and drags come
 * through OnWheelAreaPressed, OnWheelAreaReleased and OnWheelAreaDrag into OnPress, which shows
 * the wheel, remembers the press point and decides on release whether to trigger a skill or close.
 * Gamepad input is polled by UpdateFrame through CheckInput: holding the wheel button opens it,
 * the stick selects, and release triggers and closes. m_operationMode records which input opened
 * the wheel, so switching input closes a touch-opened wheel. Both paths turn an angle into one of
 * six directions in UpdateSelectedSkill.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.UI.Ingame.Behaviours {
	public class UISkillsWheelBehaviour : UIBaseBehaviour {
		public UISkillWheelControllerBehaviour WheelControllerBehaviour;
		public UISkillWheelBehaviour           SkillWheelBehaviour;

		/// <summary>
		/// Set when a press lands on an already open wheel; such a tap then closes the wheel
		/// instead of keeping it open.
		/// </summary>
		private bool   m_closeOnTap;
		/// <summary>
		/// Real time and position of the last touch press; drag angles are measured from m_lastPos.
		/// </summary>
		private float  m_lastPressedTime;
		private Vector3 m_lastPos;

		/// <summary>
		/// LogicMain time after which a centered stick clears the selection; pushed 0.5 ahead on
		/// every frame the stick is deflected.
		/// </summary>
		private float               m_cancelTime;
		/// <summary>
		/// Makes the centered-stick clear happen once per stick use instead of every frame.
		/// </summary>
		private bool                m_hadPadInput;
		/// <summary>
		/// True only while the wheel was opened by a gamepad hold, so only such a wheel closes when
		/// the button is released.
		/// </summary>
		private bool                m_wasHeld = false;
		private EOperationMode      m_operationMode;

		public enum EOperationMode
		{
			None,
			Touch,
			Gamepad
		}

		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
		{
			get { return UIScreenWidgetManager.EUiScreenWidget.SkillWheel; }
		}

		/// <summary>
		/// True from a touch press until its release; drags are ignored otherwise.
		/// </summary>
		public bool IsSwipping { get; private set; }

		public bool IsOpen
		{
			get{ return SkillWheelBehaviour.IsWheelOpen; }
		}

		public override void OnUIAlignmentChanged(bool _isRightHanded)
		{
			// Compared before the base call so the controller is told only on an actual change.
			if (_isRightHanded != IsLastRightHandedAlignment)
				WheelControllerBehaviour.OnUIAlignmentChanged(_isRightHanded);

			base.OnUIAlignmentChanged(_isRightHanded);
		}

		public override void SetVisibility(bool _visible)
		{
			base.SetVisibility(_visible);

			WheelControllerBehaviour.IsVisible = _visible;
		}

		/// <summary>
		/// Resets touch state and initializes both children; the wheel itself starts closed while
		/// this object is shown.
		/// </summary>
		public void Init()
		{
			m_closeOnTap    = false;
			m_lastPressedTime = 0f;
			m_lastPos       = Vector3.zero;

			WheelControllerBehaviour.Init();
			SkillWheelBehaviour.Init();
			SkillWheelBehaviour.Exclude();

			Show();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Exclude()
		{
			gameObject.SetActive(false);
		}

		public List<UISkillButtonBehaviour> GetAllSkillButtons()
		{
			return SkillWheelBehaviour.Children;
		}

		public UISkillButtonBehaviour GetSkillButton(Enum<SkillTypes> _skillType)
		{
			return SkillWheelBehaviour.GetSkillButton(_skillType);
		}

		public void CloseWheel()
		{
			IsSwipping = false;
			SkillWheelBehaviour.DeselectAllSkills();
			SkillWheelBehaviour.Exclude();

			WheelControllerBehaviour.UpdateOpenButton(false);
		}

		public void OpenWheel()
		{
			IsSwipping = false;
			SkillWheelBehaviour.Show();

			WheelControllerBehaviour.UpdateOpenButton(true);
		}

		/// <summary>
		/// Does nothing without a selection. Otherwise it reports a tutorial input tagged with the
		/// selected direction, triggers the button and clears the selection.
		/// </summary>
		public void TriggerSkill()
		{
			if (SkillWheelBehaviour.CurrentSelected != null)
			{
				if(Singleton<UiMain>.IsAvailable)
				{
					Singleton<UiMain>.Instance.TutorialManager.GotInput("Input/SkillWheel/Triggered"+SkillWheelBehaviour.CurrentSelected.Direction);
				}
				
				SkillWheelBehaviour.CurrentSelected.TriggerSkillButton();
				SkillWheelBehaviour.CurrentSelected.Deselect();
				SkillWheelBehaviour.CurrentSelected = null;
			}
		}

		public void OnWheelAreaPressed()
		{
			OnPress(true);
		}

		public void OnWheelAreaReleased()
		{
			OnPress(false);
		}

		public void OnWheelAreaDrag()
		{
			if (!IsSwipping)
				return;

			// The vector points from the current touch back to the press point. Example: dragging
			// straight up gives -90 degrees, which UpdateSelectedSkill maps to TopMiddle.
			Vector3 v1 = UICamera.currentTouch.pos;
			Vector3 v2 = m_lastPos - v1;

			float angle = Mathf.Atan2(v2.y, v2.x) * 180 / Mathf.PI;

			bool deselectAll = false;
			// Within 50 units of the press point nothing is selected, so a small wobble does not
			// pick a skill.
			if (Vector3.Distance(m_lastPos, v1) < 50)
			{
				SkillWheelBehaviour.CurrentSelected = null;
				deselectAll    = true;
			}

			UpdateSelectedSkill(angle, deselectAll);
		}

		public void UpdateFrame(float _deltaTime)
		{
			CheckInput();

			WheelControllerBehaviour.UpdateIndicators();
		}

		/// <summary>
		/// Gamepad input is ignored while any screen, modal screen or the options screen covers the
		/// wheel, or while the controller object is inactive.
		/// </summary>
		void CheckInput()
		{
			// ignore wheel input if screens overlay the wheel
			if (Singleton<UIScreenManager>.Instance.CurrentModalScreen != null || 
			    Singleton<UIScreenManager>.Instance.CurrentScreen      != null)
				return;

			// the sill wheel gets initialized (/set visible) with a delay so we have to check it here as well
			if (OptionsScreenHelper.IsOptionsScreen())
				return;

			if (!WheelControllerBehaviour.gameObject.activeInHierarchy)
				return;

			var padInput             = AcierInputHandler.Instance.Gamepad;

			bool wheelHeld           = padInput.SkillWheelHeld;

			// A touch-opened wheel is closed when the pad hold begins, so the next check can
			// reopen it under gamepad control.
			if (m_operationMode == EOperationMode.Touch && wheelHeld && IsOpen)
			{
				SkillWheelBehaviour.Exclude();
				m_operationMode = EOperationMode.None;
			}

			if (wheelHeld && !IsOpen)
			{
				OpenWheel();
				m_operationMode = EOperationMode.Gamepad;
				m_wasHeld = true;
			}

			if (!wheelHeld && IsOpen && m_wasHeld)
			{
				TriggerSkill();
				CloseWheel();
				m_operationMode = EOperationMode.None;
				m_wasHeld = false;
			}

			if (IsOpen)
			{
				Vector2 moved       = padInput.SkillWheel;
				// Dead zone of 0.19 on the stick; squared values avoid a square root.
				bool anyStickMoved  = moved.sqrMagnitude > 0.19f * 0.19f;

				if (m_operationMode == EOperationMode.Touch && anyStickMoved)
				{
					SkillWheelBehaviour.Exclude();
					m_operationMode = EOperationMode.None;
				}

				if (anyStickMoved)
				{
					m_cancelTime = LogicMain.CurrentTime + 0.5f;

					// x is negated so a stick pushed right has the same horizontal sign as a
					// rightward drag.
					float angle = Mathf.Atan2(moved.y, -moved.x) * 180 / Mathf.PI;
					UpdateSelectedSkill(angle, false);
					m_hadPadInput = true;
				}
				// Once the stick has been centered past m_cancelTime, the selection is cleared
				// with a single call.
				if (!anyStickMoved && LogicMain.CurrentTime > m_cancelTime && m_hadPadInput)
				{
					UpdateSelectedSkill(0, true);
          m_hadPadInput = false;
				}
      }
		}

		/// <summary>
		/// On press the wheel opens in touch mode. On a release after a press, a selected skill is
		/// triggered. Otherwise a tap shorter than 0.75 s without a drag keeps the wheel open,
		/// unless it was already open when pressed. In all other cases it closes.
		/// </summary>
		public void OnPress(bool _isPressed)
		{
			bool isWheelOpen = SkillWheelBehaviour.IsWheelOpen;

			if (isWheelOpen && _isPressed)
				m_closeOnTap = true;

			UICamera.MouseOrTouch touch = UICamera.currentTouch;

			if (_isPressed)
			{
				WheelControllerBehaviour.UpdateOpenButton(true);
				SkillWheelBehaviour.Show();
				m_lastPos = (touch != null ? touch.pos : new Vector2(0, 0));
				m_lastPressedTime = RealTime.time;

				m_operationMode = EOperationMode.Touch;
			}
			else if (IsSwipping)
			{
				bool hideWheel = false;

				if (SkillWheelBehaviour.CurrentSelected != null)
				{
					TriggerSkill();
				}
				else if (!m_closeOnTap)
				{
					if (touch != null && !touch.dragStarted &&
						(m_lastPressedTime + 0.75f) > RealTime.time)
					{
						hideWheel = true;
					}
				}

				m_closeOnTap = false;

				WheelControllerBehaviour.UpdateOpenButton(hideWheel);

				if (hideWheel)
				{
					SkillWheelBehaviour.Show();
					m_operationMode = EOperationMode.Touch;
				}
				else
				{
					SkillWheelBehaviour.Exclude();
					m_operationMode = EOperationMode.None;
				}
			}

			IsSwipping = _isPressed;
		}

		/// <summary>
		/// Mapping of the absolute angle: between 0 and 60 gives TopLeft for negative and TopRight
		/// for positive angles. Between 120 and 180 gives BottomRight or BottomLeft. Everything
		/// else, including exactly 0, 60 to 120 and 180, gives TopMiddle for negative and
		/// BottomMiddle for non-negative angles; example: 90 gives BottomMiddle.
		/// </summary>
		void UpdateSelectedSkill(float _angle, bool _deselectAll)
		{
			bool isLeft = _angle < 0;
			_angle = Mathf.Abs(_angle);

			var direction = UISkillButtonBehaviour.EDirection.TopMiddle;
			if (_angle > 0 && _angle < 60)
			{
				direction = isLeft ? UISkillButtonBehaviour.EDirection.TopLeft : UISkillButtonBehaviour.EDirection.TopRight;
			}
			else if (_angle > 120 && _angle < 180)
			{
				direction = isLeft ? UISkillButtonBehaviour.EDirection.BottomRight : UISkillButtonBehaviour.EDirection.BottomLeft;
			}
			else if(!isLeft)
			{
				direction = UISkillButtonBehaviour.EDirection.BottomMiddle;
			}

			SkillWheelBehaviour.UpdateSkillSelection(direction, _deselectAll);
		}
	}
}
