using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J38: a tab's screen change through the screen manager's two stacks.</summary>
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
	}
}
