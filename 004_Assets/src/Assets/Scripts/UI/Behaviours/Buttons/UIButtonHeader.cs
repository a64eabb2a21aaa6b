/*
 * Abstract base for header buttons. It exposes the serialized header type and center placeholder,
 * finds the UIScreenChanger on the same object on first use to report its screen id, and leaves
 * the enabled, animating and unlocked state to subclasses. Awake calls InitButton and OnDestroy
 * calls OnDestroyButton, so subclasses hook setup and teardown by overriding those rather than the
 * Unity messages.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Development;

namespace Assets.Scripts.UI.Behaviours.Buttons 
{
	public abstract class UIButtonHeader : MonoBehaviour
	{
		#region Enums
		public enum EHeaderType
		{
			Invalid		= -1,
			MissionsCampaign,
			MissionsContracts,
			Assassin,
			Social,
			Shop,
			Codex,
			Events,
			/// <summary>
			/// These two names alias existing values: SendToInventory equals MissionsContracts and
			/// SendToStash equals Social, so a switch cannot list both names of one value.
			/// </summary>
			SendToInventory = MissionsContracts,
			SendToStash = Social,
		}
		#endregion

		#region Fields and Properties

		[SerializeField] protected EHeaderType m_eHeaderType;
		[SerializeField][CheckAssigned] protected UIWidget m_centerPlaceHolder;

		public System.Collections.Generic.List<EventDelegate> OnUnlockChangeCompleted
		{
			get { return m_unlockChangeCompleted; }
		}
		public UIScreenChanger ScreenChanger
		{
			get
			{
				// The result is cached after a successful lookup; a null result is looked up again
				// on the next access.
				if(m_screenChanger == null)
				{
					m_screenChanger = GetComponent<UIScreenChanger>();
				}
				return m_screenChanger;
			}
		}

		public EScreenID ScreenID
		{
			get { return ScreenChanger.ScreenID; }
		}

		public EHeaderType HeaderType
		{
			get { return m_eHeaderType; }
		}
		public virtual UIWidget CenterPlaceHolder
		{
			get { return m_centerPlaceHolder; }
		}

		public abstract bool IsEnabled { get; set; }

		public abstract bool IsAnimating { get; protected set; }

		public abstract bool IsUnlocked { get; set; }

		protected bool m_isUnlocked = true;
		protected bool m_isSelected;
		protected readonly List<EventDelegate> m_unlockChangeCompleted = new List<EventDelegate>();

		private UIScreenChanger m_screenChanger;

		#endregion

		#region Methods

		public virtual void InitButton(){}
		public virtual void SelectButton() {}
		public virtual void DeselectButton() {}
		public virtual void ChangeLockedState(bool _isUnlocked, bool _changeInstantly, bool _forceUpdate = false) {}
		
		#endregion

		void Awake()
		{
			InitButton();
		}

		void OnDestroy()
		{
			OnDestroyButton();			
		}
		protected virtual void OnDestroyButton(){}
		
		protected virtual bool DoPress(bool _pressed)
		{
			return true;
		}

		private bool OnPress(bool _pressed)
		{
			return DoPress(_pressed);
		}
	}
}
