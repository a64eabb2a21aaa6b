/*
 * A singleton that looks up UIBaseBehaviour widgets by their EUiScreenWidget type in three
 * registers: in-game, shared and download. Each register is rebuilt by clearing it and then
 * scanning a UIRoot's children, inactive ones included, for behaviours flagged to register, keyed
 * by their widget type cast to int. GetWidgetByType checks the in-game register, then shared, then
 * download, and returns the first match or null. OnDestroy clears all three registers and sets
 * them to null, so calls after destruction will fail.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Ingame.Behaviours;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class UIScreenWidgetManager : Singleton<UIScreenWidgetManager>
    {
		public enum EUiScreenWidget
		{
			Invalid,
			LoadingScreen,
			EnemyUnitFrame,
			PlayerUnitFrame,
			ObjectiveTracker,
			SkillWheel,
			MiniMap,
			Movement,
			Pause,
			OnScreenMessage,
			OnScreenTimer,
			DownloadScreen,
			MissionIntroduction,
			MissionOutro,
			Action,
			KillTokenBar,
			Notification,
			IngamePopup,
			MissionResult,
			TutorialResult,
            OnScreenPreview	
		}

		/// <summary>
		/// Keys are EUiScreenWidget values cast to int, and each register holds at most one widget
		/// per type.
		/// </summary>
		private BBDictionary<int, UIBaseBehaviour> m_inGameScreenRegister = new BBDictionary<int, UIBaseBehaviour>();
		private BBDictionary<int, UIBaseBehaviour> m_sharedScreenRegister = new BBDictionary<int, UIBaseBehaviour>();
		private BBDictionary<int, UIBaseBehaviour> m_downloadScreenRegister = new BBDictionary<int, UIBaseBehaviour>();

		public UIBaseBehaviour GetWidgetByType(EUiScreenWidget _type)
		{
			UIBaseBehaviour uIBaseBehaviour = null;
			// If the same type is in several registers, the in-game one wins, then the shared one.
			if (m_inGameScreenRegister.TryGetValue((int)_type, out uIBaseBehaviour))
			{
				return uIBaseBehaviour;
			}
			if (m_sharedScreenRegister.TryGetValue((int)_type, out uIBaseBehaviour))
			{
				return uIBaseBehaviour;
			}
			if (m_downloadScreenRegister.TryGetValue((int)_type, out uIBaseBehaviour))
			{
				return uIBaseBehaviour;
			}
			return null;
		}

		public void UnRegisterAllInGameBehaviours()
		{
			m_inGameScreenRegister.Clear();
		}

		public void UnRegisterAllDownloadBehaviours()
		{
			m_downloadScreenRegister.Clear();
		}

		/// <summary>
		/// Removes the type from all three registers; a missing key is ignored.
		/// </summary>
		public void UnRegisterWidget(EUiScreenWidget _type)
		{
			UnRegisterWidget(_type, m_inGameScreenRegister);
			UnRegisterWidget(_type, m_sharedScreenRegister);
			UnRegisterWidget(_type, m_downloadScreenRegister);
		}

		private void UnRegisterWidget(EUiScreenWidget _type, Dictionary<int, UIBaseBehaviour> _register)
		{
			if (_register.ContainsKey((int)_type))
			{
				_register[(int)_type] = null;
				_register.Remove((int)_type);
			}
		}

		public void RegisterAllInGameBehaviours()
		{
			m_inGameScreenRegister.Clear();
			// Every UIRoot except those on the shared UI layer feeds the one in-game register; the
			// shared root is handled by RegisterAllSharedBehaviours.
			for (int i = 0; i < UIRoot.list.Count; i++)
			{
				UIRoot uIRoot = UIRoot.list[i];
				if (uIRoot.gameObject.layer != Layers.UISharedLayer)
				{
					RegisterAllBehavioursFromUIRoot(uIRoot, m_inGameScreenRegister);
				}
			}
		}

		public void RegisterAllSharedBehaviours(UIRoot _sharedUIRoot)
		{
			m_sharedScreenRegister.Clear();
			RegisterAllBehavioursFromUIRoot(_sharedUIRoot, m_sharedScreenRegister);
		}

		public void RegisterAllDownloadScreenBehaviours(UIRoot _downloadScreenRoot)
		{
			m_downloadScreenRegister.Clear();
			RegisterAllBehavioursFromUIRoot(_downloadScreenRoot, m_downloadScreenRegister);
		}

		protected override void OnDestroy()
		{
			m_inGameScreenRegister.Clear();
			m_inGameScreenRegister = null;
			m_sharedScreenRegister.Clear();
			m_sharedScreenRegister = null;
			m_downloadScreenRegister.Clear();
			m_downloadScreenRegister = null;
		}

		private void RegisterAllBehavioursFromUIRoot(UIRoot _uiRoot, Dictionary<int, UIBaseBehaviour> _register)
		{
			// A null root leaves the register empty, because the callers have already cleared it.
			if (_uiRoot != null)
			{
				// Passing true includes inactive children, so widgets that are hidden when the
				// scan runs are registered too.
				UIBaseBehaviour[] componentsInChildren = _uiRoot.GetComponentsInChildren<UIBaseBehaviour>(true);
				foreach (UIBaseBehaviour uIBaseBehaviour in componentsInChildren)
				{
					if (uIBaseBehaviour.ShouldRegisterWidgetWithMgr)
					{
						// Dictionary.Add throws on a duplicate key, so two flagged behaviours of
						// the same type within one register end the scan with an exception.
						_register.Add((int)uIBaseBehaviour.ScreenWidgetType, uIBaseBehaviour);
					}
				}
			}
		}
    }
}
