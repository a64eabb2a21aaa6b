using System;
using System.IO;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.SupportScreen;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The support screen, opened from the options, lists one tab per support queue, and a tab's button writes to that queue.</summary>
	public class SupportTests : UITestBase
	{
		private readonly UIScreen m_screen;
		private readonly SupportScreenView m_support;

		public SupportTests()
		{
			m_screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.SupportScreen);
			m_screen.gameObject.SetActive(false);
			// The tab prefab the screen copies per queue: a widget with its labels and its button.
			GameObject tab = EngineHost.Prefab("SupportTab");
			tab.AddComponent<UIWidget>();
			SupportTabView view = tab.AddComponent<SupportTabView>();
			Set(view, "m_supportButton", Child<UIButtonProxy>(tab, "Button", 0));
			Wire(view);
			GameObject go = new GameObject("Support");
			go.SetActive(false);
			go.transform.parent = m_screen.transform;
			m_support = go.AddComponent<SupportScreenView>();
			Set(m_support, "m_alignTarget", Child<UIWidget>(go, "AlignTarget", 0));
			Set(m_support, "m_tabPrefab", tab);
			Wire(m_support);
			go.SetActive(true);
			EventDelegate.Add(m_screen.onInit, m_support.ScreenInit);
			OpenUI(m_screen);
		}

		private SupportTabView[] Tabs()
		{
			return Get<UITable>(m_support, "m_vBox").GetComponentsInChildren<SupportTabView>(true);
		}

		[Fact]
		public void EachQueueHasATabAndItsButtonOpensAMailToThatQueue()
		{
			Set(Main.Instance, "SupportEnabled", true); // as the discovery's answer says
			OptionsScreenHelper.ActivateMenu(EScreenID.SupportScreen);
			Pump(() => m_screen.IsActivated);
			SupportTabView[] tabs = Tabs();
			Assert.Equal(6, tabs.Length); // every queue but the purchase restore
			SupportTabView bug = Array.Find(tabs, _t => _t.Queue == Assets.Scripts.Network.Support.ESupportQueue.Bug);

			TextWriter stdout = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { EventDelegate.Execute(Get<UIButtonProxy>(bug, "m_supportButton").onClick); }
			finally { Console.SetOut(stdout); }

			// One mail, to the bug queue's address for the device's language (en_US).
			string opened = Assert.Single(log.ToString().Split('\n'), _l => _l.Contains("Application.OpenURL"));
			Assert.StartsWith("Application.OpenURL: mailto:game-NCSA-EN@support.example?subject=X", opened);
		}

		[Fact]
		public void WithSupportOfflineTheScreenSaysSoAndListsNoQueue()
		{
			OptionsScreenHelper.ActivateMenu(EScreenID.SupportScreen);
			Pump(() => m_screen.IsActivated);

			Assert.Empty(Tabs());
			Assert.True(Get<UIExtendedLabel>(m_support, "m_supportDisabledLabel").gameObject.activeSelf);
			Assert.True(Get<GameObject>(m_support, "m_supportOfflineHeader").activeSelf);
		}
	}
}
