using System;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network.Missions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The codex tutorial's steps on the codex screen, its information popup and its debrief, up to the category finished.</summary>
	public class TutorialTests : UITestBase
	{
		private const string Highlight = "UI/Misc/ButtonHighlight";
		private readonly UIScreen m_codex;
		private readonly TutorialFlowBase m_info, m_debrief;

		public TutorialTests()
		{
			// The tutorials' button highlight, a blank effect.
			EngineHost.Prefabs[Highlight] = () => EngineHost.Prefab("ButtonHighlight");
			// The player is in the Animus, where the menu tutorials run.
			Set(Main.Instance.SceneLoader, "CurrentMissionDescription", new MissionDescExt(BuildDefinition.AnimusMission.RootNode.Components[0].MissionRootContent));
			new GameObject("UI Camera").AddComponent<Camera>(); // the UI's camera, which places the tutorials' popups
			m_codex = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.CodexScreen);
			m_info = Step("Assets.Scripts.UI.Tutorial.Flow.Codex.TutorialCodexInfo");
			m_debrief = Step("Assets.Scripts.UI.Tutorial.Flow.Codex.TutorialCodexDebrief");
			OpenUI(m_codex);
		}

		public override void Dispose()
		{
			EngineHost.Prefabs.Remove(Highlight);
			base.Dispose();
		}

		/// <summary>A step of the codex screen's scene: its button (a proxy) in its panel; it joins its category when the screen is initialised.</summary>
		private TutorialFlowBase Step(string _type)
		{
			GameObject go = new GameObject(_type);
			go.transform.parent = m_codex.transform;
			go.SetActive(false);
			var step = (TutorialFlowBase)go.AddComponent(typeof(Main).Assembly.GetType(_type));
			Wire(step, 1);
			Child<UIButtonProxy>(Get<UIPanel>(step, "m_buttonPanel").gameObject, "Button", 0);
			go.SetActive(true);
			EventDelegate.Add(m_codex.onInit, step.ScreenInit);
			return step;
		}

		private static void Tap(TutorialFlowBase _step)
		{
			EventDelegate.Execute(_step.GetComponentInChildren<UIButtonProxy>(true).onClick);
		}

		private Tutorial.Category OnServer()
		{
			return Profiles.Profile.tutorial.categories.FirstOrDefault(_c => _c.category == ETutorialCategory.TutCatMs26Codex);
		}

		[Fact]
		public void TheCodexStepsLeadThroughTheScreenToTheCategoryFinished()
		{
			// The codex tab is unlocked on the server (its entitlement, which the category requires; in the game a mission's reward brings it); the intro played and an assassin created, as the game reports them.
			Entitle(StaticEntitlementIds.CodexTabEntitlementGUID);
			foreach (ETutorialCategory done in new[] { ETutorialCategory.TutCatIntroMission, ETutorialCategory.TutCatAssassinCreation })
				Call(_cb => Profiles.SetTutorialFinished(done, _cb));

			Assert.True(UiMain.Instance.TutorialManager.SetFirstAvailableStep());
			Pump(() => m_codex.IsActivated && m_info.IsActive && OnServer() != null);
			Assert.Equal(2, OnServer().counter);

			Tap(m_info);
			Pump(() => m_debrief.IsActive && OnServer().counter == 3);
			Assert.False(m_info.IsActive);

			Tap(m_debrief);
			Pump(() => UiMain.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatMs26Codex).Finished);
			Assert.True(OnServer().finished);
			Assert.False(m_debrief.IsActive);
		}

		/// <summary>The codex category requires an assassin and the codex tab's entitlement (the statics' reqEntitlements: its steps lead through the tab).</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void APlayerWithoutAnAssassinOrTheCodexTabGetsNoCodexStep(bool _assassinCreated)
		{
			Call(_cb => Profiles.SetTutorialFinished(ETutorialCategory.TutCatIntroMission, _cb));
			if (_assassinCreated)
				Call(_cb => Profiles.SetTutorialFinished(ETutorialCategory.TutCatAssassinCreation, _cb));

			Assert.False(UiMain.Instance.TutorialManager.SetFirstAvailableStep());
			EngineHost.RunFrames(10);

			Assert.False(m_info.IsActive);
			Assert.Null(OnServer());
		}
	}
}
