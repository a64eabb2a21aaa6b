using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Screens.MysteryBoxScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A bought mystery box opened from its item popup, its rolled item shown on the mystery box screen and claimed.</summary>
	public class MysteryBoxTests : UITestBase
	{
		private UIMysteryBoxScreen m_box;

		/// <summary>The mystery box screen (its chain's slot prefab a container), the UI up, and a box bought from the shop.</summary>
		private InventoryElement BuyBox()
		{
			GameObject scenes = new GameObject("Scenes");
			UIScreen screen = Screen<UIScreen>(scenes, EScreenID.MysteryBox);
			screen.gameObject.SetActive(false); // its objects wake when the screen is shown, once the UI is up
			m_box = Child<UIMysteryBoxScreen>(screen.gameObject, "MysteryBox", 2);
			GameObject slot = new GameObject("Slot");
			slot.SetActive(false);
			Wire(slot.AddComponent<MysteryBoxItemContainer>(), 1);
			Set(Get<ChainManager>(m_box, "m_chainManager"), "m_itemPrefab", slot);
			foreach (string button in new[] { "m_claimButton", "m_lootButton" })
				Wire(Get<Assets.Scripts.UI.UIExtendedButton>(m_box, button).gameObject.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonLabelHandler>());
			EventDelegate.Add(screen.onInit, m_box.ScreenInit);
			UISceneData scene = OpenUI(screen, Screen<UIScreen>(scenes, EScreenID.ShopScreen)); // the shop: where a short wallet is sent
			scene.DimmingBehaviour = Child<Assets.Scripts.UI.Behaviours.UIBackgroundDimmingBehaviour>(scene.gameObject, "Dimming", 1);
			scene.DimmingBehaviour.enabled = false; // its backdrop is the globe scene's, not given here
			Set(scene, "m_recivedItemMgr", Child<Assets.Scripts.UI.Behaviours.UIRecivedItemManager>(scene.gameObject, "Recived", 1));
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles.Single(_b => _b.id == "shop_mysterybox_01");
			Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			return Profiles.Profile.Inventory.elements.Single();
		}

		/// <summary>The box's item popup offers Open.</summary>
		private static void Open(InventoryElement _box)
		{
			var info = Wire(new GameObject("InfoPopup").AddComponent<Assets.Scripts.UI.InfoPopup.UIInfoPopup>());
			var open = ItemInfoPopupHelper.CreateButtons(info, ItemInfoPopupHelper.EMode.OpenMysteryBox, _box).Single();
			open.OnButtonPressed(open.Data);
		}

		[Fact]
		public void OpeningABoxShowsTheRolledItemAndClaimingPutsItInTheInventory()
		{
			InventoryElement box = BuyBox();

			Open(box);
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.MysteryBox).IsActivated);
			InventoryElement rolled = StateManager.Instance.CurrentChain.slots.Single().rolledLoot.Single().element;
			Assert.Contains(rolled.itemData.category, new[] { Item.EItemCategory.Sword, Item.EItemCategory.Boots }); // the box table's loot filter
			Assert.Empty(Profiles.Profile.Inventory.elements); // the box is used up
			var slots = Get<System.Collections.Generic.List<MysteryBoxItemContainer>>(Get<ChainManager>(m_box, "m_chainManager"), "m_itemContainers");
			Assert.Same(rolled, slots[0].CarriedElement); // the chain's first slot shows it

			EventDelegate.Execute(Get<Assets.Scripts.UI.UIExtendedButton>(m_box, "m_claimButton").onClick);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);

			Assert.Equal(rolled.guid, Profiles.Profile.Inventory.elements[0].guid);
		}

		[Fact]
		public void OpeningAgainWithNoBoxLeftAndTooLittleCurrencyRollsNothing()
		{
			Open(BuyBox());
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.MysteryBox).IsActivated);

			// No box is left: loot again asks for the table's overspending cost, which the new player lacks, and goes to the shop.
			EventDelegate.Execute(Get<Assets.Scripts.UI.UIExtendedButton>(m_box, "m_lootButton").onClick);
			TapPopupButton(0);
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);

			Assert.Single(StateManager.Instance.CurrentChain.slots);
			Assert.Single(Me.MysteryBoxChain.slots);
		}

		/// <summary>The loot button (its own icon from its scene) shows the cost's currency while no box is left, and its own icon again once one is.</summary>
		[Fact]
		public void TheLootButtonShowsItsOwnIconAgainOnceABoxIsLeft()
		{
			InventoryElement box = BuyBox();
			var loot = Get<Assets.Scripts.UI.UIExtendedButton>(m_box, "m_lootButton").GetComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonLabelHandler>();
			Set(loot, "m_atlas", new GameObject("Atlas").AddComponent<UIAtlas>());
			Set(loot, "m_spriteName", "aUI_icon_loot");
			Open(box);
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.MysteryBox).IsActivated);
			Assert.NotEqual("aUI_icon_loot", loot.Sprite.spriteName); // no box left: the overspending cost's currency

			// Two more boxes bought: looting again uses one and leaves one.
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles.Single(_b => _b.id == "shop_mysterybox_01");
			for (int i = 0; i < 2; i++)
				Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			EventDelegate.Execute(Get<Assets.Scripts.UI.UIExtendedButton>(m_box, "m_lootButton").onClick);
			Pump(() => StateManager.Instance.CurrentChain.slots.Length == 2);

			Assert.Equal("aUI_icon_loot", loot.Sprite.spriteName);
		}

		/// <summary>A mundane reveal turns on only its tinted glow, no particle layer: the glow stays shown past the reveal's first frames.</summary>
		[Fact]
		public void AMundaneRevealKeepsItsGlowShown()
		{
			var effects = Wire(new GameObject("Effects").AddComponent<MysteryBoxEffects>());
			effects.MundaneEffect.AddComponent<MeshRenderer>();
			foreach (GameObject layer in new[] { effects.CommonEffect, effects.UncommonEffect, effects.Rare, effects.Perfect })
				layer.AddComponent<ParticleSystem>();

			effects.PlayEffect(Quality.EQuality.Mundane);
			PumpFrames(3);

			Assert.True(effects.MundaneEffect.activeSelf);
		}
	}
}
