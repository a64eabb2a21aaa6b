/*
 * Generic base for HUD unit frames that wrap a widget behaviour of type T. At scene load, it
 * fetches the widget whose type the subclass names and casts it to T. When a mission loads, it
 * listens for buff events and forwards those aimed at the entity last shown (CurrentTargetId) to
 * the widget as buff adds or removals. On mission unload it hides the widget, and once unloaded it
 * hides the frame, drops the listener and resets initialization.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SolraDor.Utils;
using Database;

namespace Assets.Scripts.Mission.HUD
{
	public abstract class UIUnitFrame<T> : UIBase where T : UIUnitFrameBehaviour
	{
		/// <summary>
		/// Stays null if the widget is missing or is not a T, so callers depend on the subclass
		/// naming a matching widget.
		/// </summary>
		protected T UnitFrameBehaviour;

		protected UIUnitFrame()
		{
			// Holds InvalidId until Show is called, so no buff event matches before then.
			CurrentTargetId = EntityId.InvalidId;
		}
		public EntityId CurrentTargetId { get; protected set; }

		public override UIBaseBehaviour Details
		{
			get { return UnitFrameBehaviour; }
		}
		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
		{
			get { return UIScreenWidgetManager.EUiScreenWidget.Invalid; }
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
		public override void OnSceneUnload()
		{
			base.OnSceneUnload();
			UnitFrameBehaviour = null;
		}

		public override void OnMissionLoaded()
		{
			base.OnMissionLoaded();
			if (!IsActive)
			{
				return;
			}

			Singleton<UiMain>.Instance.LogicInterface.AddListener<BuffUiEvent>(OnBuffUiEvent);
		}

		/// <summary>
		/// Deactivates the widget's game object directly, before the unloaded step tears down the
		/// sprites.
		/// </summary>
		public override void OnMissionUnload()
		{
			if (UnitFrameBehaviour == null)
			{
				return;
			}

			UnitFrameBehaviour.gameObject.SetActive(false);
		}

		public override void OnMissionUnloaded()
		{
			if (!IsActive)
			{
				return;
			}

			// Hide runs before the base call because the base clears the sprite list that
			// SetVisible walks.
			Hide();
			Singleton<UiMain>.Instance.LogicInterface.RemoveListener<BuffUiEvent>(OnBuffUiEvent);
			base.OnMissionUnloaded();
			IsInitialized = false;
		}

		/// <summary>
		/// Returns false, so the frame never claims a tap.
		/// </summary>
		public override bool Tap(SolraDor.Messenger.TapEvent _gesture)
		{
			return false;
		}
		public override void UpdateFrame(float _deltaTime)
		{
	
		}

		/// <summary>
		/// True only when the entity has a humanoid definition whose body portrait loads as a
		/// Texture2D.
		/// </summary>
		protected bool HasValidPortraitData(EntityId _entityId)
		{
			IReadonlyHumanoidDef humanoidDef = Singleton<UiMain>.Instance.LogicInterface.GetHumanoidDef(_entityId);
			if (humanoidDef == null)
			{
				return false;
			}

			return humanoidDef.BodyPortrait.GetObject<UnityEngine.Texture2D>() != null;

		}

		protected void Hide()
		{
			SetVisible(false);
		}

		/// <summary>
		/// Sets the target before the subclass fills the frame, so buff events for this entity are
		/// accepted from then on.
		/// </summary>
		protected virtual void Show(EntityId _entityId)
		{
			CurrentTargetId = _entityId;
			UnitFrameBehaviour.SetPortraitData(_entityId);
		}

		private void Init()
		{
			IsInitialized = true;
			if (UnitFrameBehaviour == null)
			{
				var widget = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
				if (widget != null)
				{
					UnitFrameBehaviour = widget as T;
					if (UnitFrameBehaviour != null)
					{
						UnitFrameBehaviour.Init();
					}
				}
			}
		}

		private void OnBuffUiEvent(BuffUiEvent _message)
		{
			// Events with an Invalid buff type are ignored.
			if (_message.Type == Assets.Scripts.Mission.UI.LogicInterface.EBuffType.Invalid)
			{
				return;
			}

			if(_message.Target != CurrentTargetId)
			{
				return;
			}

			// Every state other than Added is treated as a removal.
			switch (_message.State)
			{
				case BuffUiEvent.EState.Added:
					UnitFrameBehaviour.AddBuff(_message);
					break;

				default:
					UnitFrameBehaviour.RemoveBuff(_message);
					break;
			}
		}
	}
}
