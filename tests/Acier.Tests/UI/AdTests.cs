using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The shop's rewarded-video tile plays a video whose reward, collected from the server, is a mystery box.</summary>
	public class AdTests : UITestBase
	{
		private UIShopCategoriesScroller m_categories;

		/// <summary>A shop tile as its prefab has it: the tile's objects, its press tween a concrete one.</summary>
		internal static GameObject Tile<T>(GameObject _parent, string _tween) where T : UIShopBaseItem
		{
			GameObject tile = new GameObject(typeof(T).Name);
			tile.SetActive(false);
			tile.transform.parent = _parent.transform;
			T item = tile.AddComponent<T>();
			Set(item, _tween, Child<BBTweenAlpha>(tile, "PressedTween", 0));
			Wire(item);
			return tile;
		}

		/// <summary>The shop's category scroller as its scene has it (the category tile and banner prefabs), set up and showing the shop's root categories as the shop screen's layout does.</summary>
		private void OpenShopCategories()
		{
			OpenUI();
			GameObject shop = new GameObject("ShopScrollers");
			shop.SetActive(false);
			m_categories = Scrollers(shop).CategoryScroller;
			shop.SetActive(true);
			m_categories.Init();
			m_categories.UpdateShopCategories(StateManager.Instance.TemplateManager.ShopTable.GetShopCatalog());
		}

		/// <summary>The shop's scrollers on the (inactive) object, its category scroller with the category tile and banner prefabs.</summary>
		internal static UIShopScrollers Scrollers(GameObject _shop)
		{
			UIShopScrollers scrollers = _shop.AddComponent<UIShopScrollers>();
			UIShopCategoriesScroller categories = _shop.AddComponent<UIShopCategoriesScroller>();
			UIShopAdvertisements banners = _shop.AddComponent<UIShopAdvertisements>();
			Set(banners, "m_parent", scrollers);
			Set(banners, "m_advertisement1X2Prefab", Tile<UIShopAdvertisementDetails>(_shop, "m_pressedTween").GetComponent<UIShopAdvertisementDetails>());
			Set(banners, "m_advertisement1X1Prefab", Tile<UIShopAdvertisementDetails>(_shop, "m_pressedTween").GetComponent<UIShopAdvertisementDetails>());
			Wire(banners);
			Set(categories, "m_parent", scrollers);
			Set(categories, "m_advertisements", banners);
			GameObject category = Tile<UIShopCategoryDetails>(_shop, "m_categoryPressedTween");
			Get<GameObject>(category.GetComponent<UIShopCategoryDetails>(), "m_specialHeader").AddComponent<UISprite>(); // the premium-currency category's header art
			Set(categories, "m_categoryItemTemplet", category);
			Wire(categories);
			Set(scrollers, "m_categoryScroller", categories);
			return scrollers;
		}

		private UIShopBaseItem AdTile { get { return Get<System.Collections.Generic.List<UIShopBaseItem>>(m_categories, "m_fakeItems").SingleOrDefault(); } }

		/// <summary>What the debug page's two switches set in a non-shipping build, then Main's boot, which starts the ad manager when ads are available.</summary>
		private static void EnableAds()
		{
			AdColonyManager.OverrideAdColonyAvailability = true;
			AdColonyManager.EnableAdColonyOverride = true;
			AdColonyManager.Instance.Init();
		}

		public override void Dispose()
		{
			NoAds();
			base.Dispose();
		}

		/// <summary>The ad stand-in and the debug page's switches as a test found them: no video, no listeners, ads off.</summary>
		internal static void NoAds()
		{
			AdColony.SetVideoAvailable(null, 0);
			AdColony.OnVideoStarted = null;
			AdColony.OnVideoFinished = null;
			AdColony.OnV4VCResult = null;
			AdColony.OnAdAvailabilityChange = null;
			AdColonyManager.OverrideAdColonyAvailability = false;
			AdColonyManager.EnableAdColonyOverride = false;
		}

		[Fact]
		public void TheVideoTileOffersAVideoWhoseRewardIsAMysteryBox()
		{
			EnableAds();
			AdColony.SetVideoAvailable("MysteryBox", 1);
			OpenShopCategories();

			AdTile.gameObject.SendMessage("OnPress", true);
			AdTile.gameObject.SendMessage("OnPress", false);
			Assert.True(UIScreenManager.Instance.IsPopupOpen()); // the game's offer
			TapPopupButton(1); // yes: the video plays
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);

			Assert.Equal(EInventoryElementCategory.InventoryMysteryBox, Profiles.Profile.Inventory.elements[0].category);
			Assert.Equal(EMysteryBoxType.MysteryBoxItemType, Profiles.Profile.Inventory.elements[0].mysteryBoxData.mysteryBoxType); // the server's ad reward table
			Pump(() => UIScreenManager.Instance.IsPopupOpen()); // the congratulations
		}

		[Fact]
		public void WithoutAdsTheShopHasNoVideoTile()
		{
			OpenShopCategories();

			Assert.Null(AdTile);
			Assert.NotEmpty(m_categories.Items.Where(_i => _i.gameObject.activeSelf));
		}
	}
}
