using AcierProtocol;
using Assets.Scripts.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.AssassinSelectionScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The assassin selection screen's empty slot beyond the owned ones offers a slot for sale; its Delete removes the current assassin.</summary>
	public class AssassinSelectionTests : UITestBase
	{
		private readonly AssassinCreationHandler m_creation;

		public AssassinSelectionTests()
		{
			OpenUI(Screen<UIScreen>(new GameObject("Scenes"), EScreenID.ShopScreen)); // where a short wallet is sent
			m_creation = Child<AssassinCreationHandler>(new GameObject("AssassinSelection"), "Creation", 2);
			EngineHost.Step(); // it hooks its buy button when it starts
			m_creation.EnableHandler(true, 1); // the second slot is shown: the player owns one assassin and no free slot
		}

		private void TapBuySlot()
		{
			EventDelegate.Execute(Get<UIButton>(m_creation, "m_buySlotButton").onClick);
			TapPopupButton(0);
		}

		[Fact]
		public void BuyingASlotPaysItsPriceAndGivesAFreeSlot()
		{
			// The player has earned the slot's 2000 coins (here through the cheat page's request).
			Assert.False(Call(_cb => Profiles.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, "", new CheatParameters { Param1 = 1000, Param2 = (int)EResourceType.SoftCurrency }, _cb)).IsError());

			TapBuySlot();
			Pump(() => Profiles.FreeAssassinSlots == 1);

			Assert.Equal(0, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		[Fact]
		public void ASlotAboveTheWalletSendsNothingAndOpensTheShop()
		{
			TapBuySlot();
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);
			PumpFrames(60);

			Assert.Equal(0, Profiles.FreeAssassinSlots);
			Assert.Equal(1000, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		private UIButton DeleteButton()
		{
			var delete = Child<Assets.Scripts.UI.Behaviours.UIDeleteAssassin>(new GameObject("AssassinDetails"), "Delete", 2);
			return Get<Assets.Scripts.UI.Utils.UIButtonProxy>(delete, "m_button").Button;
		}

		[Fact]
		public void DeletingTheCurrentAssassinAfterConfirmationLeavesTheOther()
		{
			// The player has made a second assassin in a free slot.
			FreeAssassinSlot();
			var berserker = StateManager.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(Assassin.EClassTypeId.Berserker);
			Assert.False(Call(_cb => Profiles.CreateAssassin(Assassin.EClassTypeId.Berserker, berserker.heads.headGuid, "Second", 1, 34, _cb)).IsError());
			string current = Profiles.CurrentAssassin.id;

			EventDelegate.Execute(DeleteButton().onClick);
			TapPopupButton(0);
			Pump(() => Profiles.Profile.assassins.assassins.Length == 1);

			Assert.NotEqual(current, Profiles.Profile.assassins.assassins[0].id);
			Assert.Equal(Profiles.Profile.assassins.assassins[0].id, Profiles.CurrentAssassin.id);
			Assert.Equal(1, Profiles.FreeAssassinSlots); // the deleted assassin's slot is free again
		}

		[Fact]
		public void TheLastAssassinCannotBeDeleted()
		{
			UIButton delete = DeleteButton();
			Assert.False(delete.isEnabled);

			EventDelegate.Execute(delete.onClick);
			EngineHost.RunFrames(10);

			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.Single(Profiles.Profile.assassins.assassins);
		}
	}
}
