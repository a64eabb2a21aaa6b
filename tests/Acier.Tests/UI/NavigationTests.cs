using System.Collections;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A tab's screen change through the screen manager's two stacks; a tab not yet unlocked stays closed.</summary>
	public class NavigationTests : UITestBase
	{
		[Fact]
		public void ChangingScreenActivatesTheNewOneAndLeavesTheOld()
		{
			GameObject scene = new GameObject("Scenes");
			UIScreen shop = Screen<UIScreen>(scene, EScreenID.ShopScreen);
			UIScreen codex = Screen<UIScreen>(scene, EScreenID.CodexScreen);
			OpenUI(shop, codex);

			UIScreenManager.Instance.ChangeScreen(EScreenID.ShopScreen);
			Pump(() => shop.IsActivated);
			UIScreenManager.Instance.ChangeScreen(EScreenID.CodexScreen);
			Pump(() => codex.IsActivated && !shop.IsActivated);

			Assert.Equal(EScreenID.CodexScreen, UIScreenManager.Instance.CurrentScreenId);
		}

		[Fact]
		public void ATabNotUnlockedYetIsNotEntered()
		{
			GameObject scene = new GameObject("Scenes");
			UIScreen mission = Screen<UIScreen>(scene, EScreenID.Mission);
			UIScreen shop = Screen<UIScreen>(scene, EScreenID.ShopScreen);
			OpenUI(mission, shop);
			// The player has made his first assassin: from now on each tab needs its entitlement (the shop's is not owned).
			bool finished = false;
			UiMain.Instance.TutorialManager.FinishCategory(ETutorialCategory.TutCatAssassinCreation, _ar => finished = true);
			Pump(() => finished && UiMain.Instance.TutorialManager.HasCompletedAssassinCreation);
			UIScreenManager.Instance.ChangeScreen(EScreenID.Mission);
			Pump(() => mission.IsActivated);

			UIScreenManager.Instance.ChangeScreen(EScreenID.ShopScreen);
			EngineHost.RunFrames(10);

			Assert.Equal(EScreenID.Mission, UIScreenManager.Instance.CurrentScreenId);
			Assert.False(shop.IsActivated);
		}

		/// <summary>A typed coroutine started on a behaviour hands its yielded value to the holder it returns.</summary>
		[Fact]
		public void ATypedCoroutineKeepsTheValueItYields()
		{
			Coroutine<string> answer = Main.Instance.StartCoroutine<string>(Answer());
			EngineHost.RunFrames(3);

			Assert.Equal("done", answer.value);
		}

		private static IEnumerator Answer()
		{
			yield return null;
			yield return "done";
		}
	}
}
