/*
 * Decides what happens when the player tries to spend resources or needs more inventory space, and
 * builds the popups for those cases. Costs are checked against the profile. Hard and soft currency
 * shortfalls lead into the shop, either directly or through a "not enough" popup that shows the
 * bundle. Any other shortfall only gets an on-screen message. The inventory flow chains three
 * steps: a full-inventory popup, then a buy-slots popup whose per-currency buttons go through
 * CreateResourceCostButton and DetermineAllowPurches, then a blocked network purchase. Most paths
 * hide the current popup before running callbacks or opening the next screen.
 */
using System;
using System.Collections.Generic;

using AcierProtocol;


using SharedBaseLib;
using SharedBaseLib.Core;

using UnityEngine;

using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;

using SolraDor;
using SolraDor.Utils;

using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using UnityEngine.Rendering;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup.ItemPopup;
using Assets.Scripts.Animation;
using Assets.Scripts.UI.Screens.Popup.InventorySpace;

namespace Assets.Scripts.UI.Helpers
{
	public class UIBuyHelper
	{
		/// <summary>
		/// Both conditions must hold: the loaded scene reports InAnimus and the profile owns the
		/// shop-tab entitlement. Callers use this to enable "get more" buttons and to choose
		/// between the missing-resource popup and a plain message.
		/// </summary>
		public static bool CanEnterShopScreen { get { return Main.Instance.SceneLoader.InAnimus && StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ShopTabEntitlementGUID); } }

		/// <summary>
		/// Only hard and soft currency return true; callers send every other resource type down
		/// their non-shop branch.
		/// </summary>
		public static bool IsResourceTypeSoldInShop(EResourceType _resourceType)
		{
			return _resourceType == EResourceType.HardCurrency || _resourceType == EResourceType.SoftCurrency;
		}

		/// <summary>
		/// Builds one suggested-click button for a single cost line. With _forceHasResources set,
		/// the profile check is skipped and the button is always enabled under _buttonKey. If the
		/// player is short, the button stays disabled unless the type is shop-sold, which the block
		/// below handles.
		/// </summary>
		public static PopUpButtonConfiguration CreateResourceCostButton(UIPopupResourcesContent.ResourceConfiguration _reRollCostConfiguration, StringId _buttonKey, Action _action, bool _forceHasResources = false)
		{
			var uiManager = StateManager.Instance.ProfileManager;
			var profile = uiManager.Profile;
			bool hasEnoughResources = _forceHasResources || profile.HasEnoughResources(_reRollCostConfiguration.Resource);
			_reRollCostConfiguration.HasEnoughResources = hasEnoughResources;

			var returnConfig = new PopUpButtonConfiguration()
			{
				ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
				Label = LocalizationManager.Instance.Get(_buttonKey),
				IsEnabled = hasEnoughResources,
				OnButtonPressed = delegate (object _) { _action(); }
			};
			// A shop-sold shortfall relabels the button to "get more" with the shop icon and
			// enables it only when the shop can be entered. The pressed handler still runs
			// _action, so the action itself must deal with the shortfall, as DetermineAllowPurches
			// does.
			if (!hasEnoughResources && IsResourceTypeSoldInShop(_reRollCostConfiguration.Resource.type))
			{
				returnConfig.Label = LocalizationManager.Instance.Get(StringId.BTN_GET_MORE_RESOURCES);
				returnConfig.IconSpriteName = "aUI_icon_shop";
				returnConfig.IsEnabled = UIBuyHelper.CanEnterShopScreen;
			}
			return returnConfig;
		}

		#region Resource cost

		/// <summary>
		/// A null cost counts as affordable, and an active TutCatMs25MysteryBox tutorial bypasses the
		/// check. On success the current popup is hidden before the callback runs. On a shortfall,
		/// shop-sold types go to the shop; other types get an on-screen message and the popup stays
		/// open.
		/// </summary>
		public static void DetermineAllowPurches(Resource _productCost, Action _purchaseAllowedCallback, Action _goToShopCallback = null)
		{
			Assets.Scripts.Mission.UI.UiMain uiMain = Assets.Scripts.Mission.UI.UiMain.Instance;

			var uiManager = StateManager.Instance.ProfileManager;
			var profile = uiManager.Profile;
			bool hasResources = (_productCost == null) || profile.HasEnoughResources(_productCost) || uiMain.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25MysteryBox);

			if (!hasResources)
			{
				// _productCost cannot be null here, because a null cost already made hasResources
				// true.
				if (IsResourceTypeSoldInShop(_productCost.type))
				{
					OnGoToShopOnClose(_goToShopCallback, _productCost.type);
				}
				else
				{
					uiMain.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(
						StringId.MAIL_FORGE_NOT_ENOUGH_RESOURCE, new StringMapper
						{
							{"Resource_Type_Name", _productCost.type.DisplayName()}
						}));
				}
			}
			else
			{
				UIScreenManager.Instance.HideCurrentPopupScreen();
				if (_purchaseAllowedCallback != null)
				{
					_purchaseAllowedCallback();
				}
			}
		}

		/// <summary>
		/// Same affordability test as DetermineAllowPurches, but a shop-sold shortfall opens a
		/// popup showing _shopBundle instead of jumping straight into the shop. This happens only
		/// when the shop can be entered; otherwise the popup is closed and the on-screen message is
		/// shown.
		/// </summary>
		public static void DetermineAllowPurchaseShopBundle(Resource _productCost, ShopBundle _shopBundle, Action _purchaseAllowedCallback, Action _goToShopCallback, Action _cancelCallback = null)
		{
			Assets.Scripts.Mission.UI.UiMain uiMain = Assets.Scripts.Mission.UI.UiMain.Instance;

			var uiManager = StateManager.Instance.ProfileManager;
			var profile = uiManager.Profile;
			bool hasResources = (_productCost == null) || profile.HasEnoughResources(_productCost) || uiMain.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25MysteryBox);

			if (!hasResources)
			{
				// Both tests must pass; hard currency while outside the Animus, for example, falls
				// to the message branch.
				if (IsResourceTypeSoldInShop(_productCost.type) && CanEnterShopScreen)
				{
					OpenMissingResourceConfiguration(_productCost, _shopBundle, _purchaseAllowedCallback, _goToShopCallback, null);
				}
				else
				{
					// Unlike DetermineAllowPurches, this shortfall path closes the current popup
					// before showing the message.
					UIScreenManager.Instance.HideCurrentPopupScreen();
					uiMain.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(
						StringId.MAIL_FORGE_NOT_ENOUGH_RESOURCE, new StringMapper
						{
							{"Resource_Type_Name", _productCost.type.DisplayName()}
						}));
				}
			}
			else
			{
				UIScreenManager.Instance.HideCurrentPopupScreen();
				if (_purchaseAllowedCallback != null)
				{
					_purchaseAllowedCallback();
				}
			}
		}

		/// <summary>
		/// The caller's callback runs after the popup is hidden and before the shop opens. The
		/// method then looks up every ShopTable bundle whose payout is _type and focuses the first
		/// one that also exists as a node in the shop's category tree. If bundles exist but none
		/// has a node, nothing is focused.
		/// </summary>
		static void OnGoToShopOnClose(Action _callback, EResourceType _type)
		{
			UIScreenManager.Instance.HideCurrentPopupScreen();
			if (_callback != null)
			{
				_callback();
			}
			AudioGameIds gameids = AudioGameIds.Instance;
			AudioManager.Instance.Play(gameids.ac_sfx_ui_menu_global_whoosh_Large);

			ShopTable shopTable = StateManager.Instance.TemplateManager.ShopTable;
			var shopBundleList = ShopTableExtension.GetShopBundleByResourcePayout(shopTable, _type);
			if (shopBundleList.Count > 0)
			{
				for (int iIdx = 0; iIdx < shopBundleList.Count; iIdx++)
				{
					var shopDetails = Assets.Scripts.UI.ScreenManager.UIScreenManager.Instance.SceneData.ShopDetails;
					var shopItemNode = shopDetails.CategoryRootNode.GetShopItemById(shopBundleList[iIdx].id);
					if (shopItemNode != null)
					{
						shopDetails.OpenAndSetFocusOnItem(shopItemNode);
						break;
					}
				}
			}
			else
			{
				// No bundle pays out this type, so the premium category opens instead.
				UIShopDetails.OpenAndSetFocusOnItem(EShopCategory.Shopcat_Premium);
			}
		}

		/// <summary>
		/// Each call records a not-enough-currency tracking point, then shows a popup. The popup
		/// has a heading and a description naming the type and amount, one cost line marked
		/// unaffordable, the bundle as an item, and a single "get more" button that leads into
		/// OnGoToShopOnClose.
		/// </summary>
		static void OpenMissingResourceConfiguration(Resource _resource, ShopBundle _shopBundle, Action _purchaseAllowedCallback, Action _goToShopCallback, Action _cancelCallback)
		{
			TrackingManager.AddNotEnoughHCPopUpTrackPoint();
			// localized texts needed
			var headingText = LocalizationManager.Instance.Get(StringId.MAIL_FORGE_NOT_ENOUGH_RESOURCE, new StringMapper
				{
					{"Resource_Type_Name", _resource.type.DisplayName()}
				});
			var descriptionText = LocalizationManager.Instance.Get(StringId.PROMPT_NOT_ENOUGH_RESOURCE_TYPE_SHORT_DESCRIPTION, new StringMapper
				{
					{"amount", _resource.amount},
					{"Resource_Type_Name", _resource.type.DisplayName()}

				});

			var cost = new List<UIPopupResourcesContent.ResourceConfiguration>
			{
				new UIPopupResourcesContent.ResourceConfiguration{HasEnoughResources = false, Resource = _resource}
			};

			var buttonList = new[]
			{
				new PopUpButtonConfiguration {
					Label = LocalizationManager.Instance.Get(StringId.BTN_GET_MORE_RESOURCES),
					IconSpriteName = "aUI_icon_shop",
					ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
					OnButtonPressed = delegate { OnGoToShopOnClose(_goToShopCallback, _resource.type); },
					Data = true
				}
			};

			// Stays 1 unless the bundle is not heroic and its bundleValue is 0. In that case it
			// becomes the total resource amount of the payout loot templates; for example,
			// templates paying 300 and 200 give 500.
			long goldAmount = 1;
			if (!_shopBundle.IsHeroicBundle() && _shopBundle.bundleValue == 0) // dont set the value for heroic bundle
			{
				goldAmount = _shopBundle.payout.lootTemplates.GetTotalResourceAmount();
			}

			var popupConfiguration = new PopUpConfiguration
			{
				Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
				Heading = headingText,
				Buttons = buttonList,
				ShowCloseButton = true,
				OnCloseButtonClicked = () =>
				{
					// The close button hides the popup before invoking the optional cancel
					// callback.
					UIScreenManager.Instance.HideCurrentPopupScreen();
					_cancelCallback?.Invoke();
				},
				Data = new ItemPopupContent.ItemPopupData
				{
					ResourcesCost = cost,
					Description = descriptionText,
					ResourceSymbolAdditive = false,
					Items = new[]
					{
						new ItemPopupContent.PopupItemConfiguration(_shopBundle, goldAmount),
					}
				}
			};

			UIScreenManager.Instance.ShowPopUpScreen(popupConfiguration);
		}

		#endregion

		#region Inventory Space

		/// <summary>
		/// The shortfall is _newItemCount minus free space. For example, 5 new items with 3 free
		/// slots needs 2 and continues; 3 new items with 5 free gives -2 and returns at once
		/// without invoking _onActionCompleted.
		/// </summary>
		public static void ShowInventoryAndMailIsFullPopup(Action _onActionCompleted, int _newItemCount, bool _checkCanSendToMail = true, int _overrideCanExpandKey = 0)
		{
			var profileManager = StateManager.Instance.ProfileManager;
			int inventorySpaceNeeded = _newItemCount - profileManager.InventoryFreeSpace;
			if (inventorySpaceNeeded <= 0)
			{
				return;
			}

			bool canExpand = profileManager.Profile.CanExpandInventory(inventorySpaceNeeded);
			List<PopUpButtonConfiguration> acceptButtonConfigs;
			// With no expansion possible and _checkCanSendToMail false, no popup is shown and the
			// completion callback runs immediately.
			if (canExpand || _checkCanSendToMail)
			{
				acceptButtonConfigs = new List<PopUpButtonConfiguration>
				{
					new PopUpButtonConfiguration
					{
						ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
						Label = LocalizationManager.Instance.Get(canExpand ? StringId.BTN_SALE_REJECT : StringId.BTN_OK),
						OnButtonPressed = _ =>
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
						},
						SoundIntent = canExpand ? EButtonIntent.Cancel : EButtonIntent.Accept
					}
				};

				if (canExpand)
				{
					// Hides this popup and opens the slot-purchase popup, forwarding the
					// completion callback so it runs after a successful purchase.
					acceptButtonConfigs.Add(new PopUpButtonConfiguration
					{
						ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
						Label = LocalizationManager.Instance.Get(StringId.BTN_BUY_INVENTORY_EXTEND),
						SoundIntent = EButtonIntent.Accept,
						OnButtonPressed = _ =>
						{
							UIScreenManager.Instance.HideCurrentPopupScreen();
							OpenBuyInventoryPopup(_onActionCompleted, inventorySpaceNeeded);
						}
					});
				}

				// A nonzero override replaces the description key used when expansion is possible;
				// 0 keeps the default high-level text.
				int canExpandKey = _overrideCanExpandKey != 0 ? _overrideCanExpandKey : (int) StringId.MAIL_INVENTORY_AR_IS_FULL_WHEN_LEVEL_HIGH_ENOUGH;

				var inventoryFullPopup = new PopUpConfiguration
				{
					ShowCloseButton = true,
					OnCloseButtonClicked = () => { UIScreenManager.Instance.HideCurrentPopupScreen(); },
					Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
					Heading = LocalizationManager.Instance.Get(StringId.PROMPT_CAPTION_INVENTORY_FULL),
					Buttons = acceptButtonConfigs.ToArray(),
					Data = new ErrorContent.ErrorData
					{
						Description = LocalizationManager.Instance.Get((StringId) (canExpand ? canExpandKey : (int) StringId.MAIL_INVENTORY_AR_IS_FULL_WHEN_LEVEL_LOW))
					}
				};

				AudioManager audioMgr = AudioManager.Instance;
				AudioGameIds gameids = AudioGameIds.Instance;
				audioMgr.Play(gameids.ac_sfx_ui_prompt_general_info);

				UIScreenManager.Instance.ShowPopUpScreen(inventoryFullPopup);
			}
			else
			{
				_onActionCompleted?.Invoke();
			}
		}

		/// <summary>
		/// Does nothing unless at least one more slot can be bought. The price tier is the mapping
		/// entry whose purchaseIndex is one past the bought-slot counter; with 2 slot purchases on
		/// record, the entry with purchaseIndex 3 is used.
		/// </summary>
		public static void OpenBuyInventoryPopup(Action _onCompletedAction = null, int _inventorySpaceNeeded = 1)
		{
			var profileManager = StateManager.Instance.ProfileManager;
			var profile = profileManager.Profile;
			if (!profile.CanExpandInventory(1))
			{
				return;
			}

			long slotPurchases = profile.GetCounterAmountByType(ECounterType.BoughtInventorySlots);
			InventorySlotCostsMapping.Entry entry = StateManager.Instance.TemplateManager.InventorySlotsCostsMapping.entries.First(x => x.purchaseIndex == (slotPurchases + 1));
			Resource[] costs = entry.costs.resources;
			uint increaseAmount = entry.amount;

			string titleKey = LocalizationManager.Instance.Get(StringId.GUI_ACI_BUY_RESOURCES_HEADER_INVENTORY);
			// A single cost gets an OK button and the single-resource description. Several costs
			// get Buy buttons and the multi-resource text, with one button per currency so the
			// player picks what to pay with.
			StringId descriptionKeyResourceCost = costs.Length == 1 ? StringId.BTN_BUY_INVENTORY_DETAILED_INVENTORY : StringId.BTN_BUY_INVENTORY_DETAILED_INVENTORY_MULTIRESOURCE;
			StringId buyButtonKey = costs.Length == 1 ? StringId.BTN_OK : StringId.BTN_BUY;

			// Sorts the template entry's own array in place, so cost lines and buttons appear in
			// UIUtil.SortResourcesByType order.
			Array.Sort(costs, UIUtil.SortResourcesByType);

			var popupResourceConfig = new List<UIPopupResourcesContent.ResourceConfiguration>(costs.Length);
			var buttonConfigList = new List<PopUpButtonConfiguration>();
			for (int i = 0; i < costs.Length; i++)
			{
				Resource cost = costs[i];

				var resConfiguration = new UIPopupResourcesContent.ResourceConfiguration
				{
					HasEnoughResources = profile.HasEnoughResources(cost),
					Resource = cost
				};

				// Pressing a button re-checks that one cost through DetermineAllowPurches, which
				// hides this popup on success. The purchase then sends the purchase count captured
				// when the popup was built, plus the chosen currency.
				var btnConfig = CreateResourceCostButton(resConfiguration, buyButtonKey,
					() =>
					{
						UIBuyHelper.DetermineAllowPurches(resConfiguration.Resource, () => PurchaseInventorySlot((int) slotPurchases, cost, _onCompletedAction), null);
					}, false);

				buttonConfigList.Add(btnConfig);
				popupResourceConfig.Add(resConfiguration);
			}

			PopUpConfiguration inventoryPopupConfiguration = new PopUpConfiguration
			{
				Aligntarget = UIPopup.EContentAlignTarget.Top,
				Heading = titleKey,
				ShowCloseButton = true,
				OnCloseButtonClicked = () => { UIScreenManager.Instance.HideCurrentPopupScreen(); },
				Buttons = buttonConfigList.ToArray(),
				Data = new InventorySpacePopUpContent.InventoryPopUpData
				{
					DisplayType = InventorySpacePopUpContent.InventoryPopUpData.EDisplayType.Inventory,
					Increase = (int) increaseAmount,
					ResourcesCost = popupResourceConfig,
					ResourceSymbolAdditive = false,
					Description = LocalizationManager.Instance.Get(descriptionKeyResourceCost)
				}
			};

			UIScreenManager.Instance.ShowPopUpScreen(inventoryPopupConfiguration);
		}

		static void PurchaseInventorySlot(int _numSlotPurchases, Resource _cost, Action _onCompletedAction)
		{
			var audioManager = Assets.Scripts.Audio.AudioManager.Instance;
			Assets.Scripts.Audio.AudioGameIds gameids = Assets.Scripts.Audio.AudioGameIds.Instance;
			// Plays the buy sound and closes the current popup before the request goes out.
			audioManager.Play(gameids.ac_sfx_ui_menu_global_buy);

			UIScreenManager.Instance.HideCurrentPopupScreen();
			// The completion callback runs only when the response is not an error; an error result
			// just returns.
			UINetworkAdaptor.BlockedNetworkRequest(
				profileCallback => StateManager.Instance.ProfileManager.PurchaseInventorySlot(_numSlotPurchases, _cost.type, profileCallback), null, ar =>
				{
					if (ar.IsError())
					{
						return;
					}

					_onCompletedAction?.Invoke();
				});
		}

		#endregion

		#region Buy Blueprint

		/// <summary>
		/// Collects the bundle of every item node in the Forge shop category, skipping null entries
		/// and nodes of other data types. It then opens the bundle preview with the blueprint
		/// header and description.
		/// </summary>
		public static void OpenBuyBluePrintPopup(bool _showBuyAnimation)
		{
			var shopScreen = Assets.Scripts.UI.ScreenManager.UIScreenManager.Instance.SceneData.ShopDetails;
			var technicsCategoryNode = shopScreen.CategoryRootNode.GetShopCategoryByType(EShopCategory.Shopcat_Forge);

			var bundleList = new List<ShopBundle>();

			for (int i = 0; i < technicsCategoryNode.ItemCount; i++)
			{
				var shopBaseNode = technicsCategoryNode.GetItemByIndex(i);
				if (shopBaseNode == null || shopBaseNode.DataType != EShopDataType.Item)
				{
					continue;
				}
				bundleList.Add(((ShopItemNode) shopBaseNode).ShopBundle);
			}

			// override sorting
			if (UiMain.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Forge))
			{
				// While the forge tutorial is active, the bundle whose id matches
				// forgeTutorialInputBlueprintId is moved to the front so it is offered first.
				bundleList.Sort((_bundle, _shopBundle) =>
					{
						if (_bundle == _shopBundle)
						{
							return 0;
						}
						if (_bundle.id.Equals(StateManager.Instance.TemplateManager.Globals.forgeTutorialInputBlueprintId))
						{
							return -1;
						}
						return 1;
					});
			}

			string title = LocalizationManager.Instance.Get(StringId.GENERIC_IAP_BUY_BLUEPRINT_HEADER);
			string desc = LocalizationManager.Instance.Get(StringId.GENERIC_IAP_BUY_BLUEPRINT_DESCRIPTION);
			Assets.Scripts.UI.ScreenManager.UIScreenManager.Instance.SceneData.ItemBundlePreview.OpenPreviewForShopItemSelection(bundleList.ToArray(), title, desc, _showBuyAnimation);

		}

		#endregion
	}
}
