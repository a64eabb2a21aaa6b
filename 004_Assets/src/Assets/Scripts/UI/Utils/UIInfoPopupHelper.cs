/// <summary>
/// NOTE: 
/// This class has to be in a specific file (UIInfoPopupHelper.cs) 
/// because a different UIInfoPopupHelper.cs is used in Editor folder.
/// </summary>

using UnityEngine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.State;
using AcierProtocol;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using SolraDor.Utils;
using SolraDor;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Extension methods on UIInfoPopup. They fill the popup from a loot template, a shop bundle or
    /// a mission reward item by handing off to the type-specific popup helpers, and they place the
    /// popup beside a target widget.
    /// </summary>
    public static class UIInfoPopupHelper
    {
        #region Consts
        
        /// <summary>
        /// Gap, in the popup parent's local units, kept between the popup's edge and the target's
        /// edge.
        /// </summary>
        private static int c_popupOffsetToItem = 20;

        #endregion

        #region Methods

        /// <summary>
        /// The template fields are checked in a fixed order: item or mystery box, then module,
        /// resource, blueprint and custom. The first non-null field decides which helper fills the
        /// popup. If none is set, the popup is left as it was.
        /// </summary>
        public static void UpdateByLootTemplate(this UIInfoPopup _infoPopup, LootTemplate _template, Transform _target, string _colorOverride, bool _showCloseButton)
        {
            // Early out for items and mystery box. It already supports item power override.
            if (_template.itemTemplate != null || _template.mysteryBoxTemplate != null)
            {
                // Item popups get the current assassin so the helpers can use it in the display.
                var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
                var item = _template.GetItemFromLootTemplate();
                var itemPower = _template.itemPowerOverride;

                ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, assassin, ItemInfoPopupHelper.EMode.None, item, null, _target, null, _showCloseButton, itemPower, _colorOverride);
            }
            else if (_template.moduleTemplate != null)
            {
                var module = _template.GetItemFromLootTemplate();

                ModuleInfoPopupHelper.ShowInfoPopup(_infoPopup, ModuleInfoPopupHelper.EMode.None, module, _target, _showCloseButton, _colorOverride);
            }
            else if (_template.resourceTemplate != null)
            {
                var resTemplate = _template.resourceTemplate;
                var itemPower = _template.itemPowerOverride;
                // A resource popup is built from the template's maxResource value.
                ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, ItemInfoPopupHelper.EMode.None, resTemplate.maxResource, _target, null, _showCloseButton, itemPower, _colorOverride);
            }
            else if (_template.blueprintTemplate != null)
            {
                var blueprint = _template.GetItemFromLootTemplate();

                // The empty button array gives the blueprint popup no action buttons.
                BlueprintInfoPopupHelper.ShowBlueprintInfoPopup(_infoPopup, blueprint, new Button[0], _showCloseButton, _target, _colorOverride);
            }
            else if (_template.customTemplate != null)
            {
                var lootElement = _template.GetItemFromLootTemplate();

                CustomLootInfoPopupHelper.ShowInfoPopup(_infoPopup, lootElement, _showCloseButton, _target, _colorOverride);
            }
        }

        public static void UpdateByShopBundle(this UIInfoPopup _infoPopup, ShopBundle _bundle, Transform _target)
        {
            // The bundle's own color definition is used when it is non-empty. Otherwise the color
            // falls back to the shop preview's color.
            var colorOverride = !string.IsNullOrEmpty(_bundle.colorDefGuid) ? _bundle.colorDefGuid : _bundle.shopPreviewColorDefGuid;
            // The button flag passed as the close-button argument is turned off while the shop
            // guide tutorial category is active.
            var showClickButton = !Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatGuideShop);
            
            var shopPreview = _bundle.shopPreview;
            var payout = _bundle.payout;
            // A bundle counts as an entitlement only when its payout has exactly one loot template
            // and that template is an entitlement. Any other bundle is shown through its
            // shopPreview template.
            bool isEntitlement = payout.lootTemplates.Length == 1 && payout.lootTemplates[0].entitlementTemplate != null;

            if (isEntitlement)
            {
                var lootElement = shopPreview.GetItemFromLootTemplate();

                EntitlementInfoPopupHelper.ShowInfoPopup(_infoPopup, lootElement, _target, showClickButton, colorOverride);
            }
            else
            {
                UpdateByLootTemplate(_infoPopup, shopPreview, _target, colorOverride, showClickButton);
            }
        }

        /// <summary>
        /// Implements toggle selection and returns the item the caller should store as the new
        /// selection. The previous item is always deselected. Clicking a new item selects it and
        /// refills the popup. Clicking the same item again, or passing null, closes the popup and
        /// returns null. For example, clicking A twice selects A and then clears it.
        /// </summary>
        public static UIMissionRewardItemBehaviour UpdateInfoPopupByRewardItem(this UIInfoPopup _infoPopup, UIMissionRewardItemBehaviour _currentSelectedItem, UIMissionRewardItemBehaviour _newRewardItem, bool _showIndicator)
        {
            if (_currentSelectedItem != null)
                _currentSelectedItem.IsSelected = false;

            // Update popup only if the selected owned item has change
            // Avoid reshowing popup if we reclick on the same item (prevent flicker)
            if (_currentSelectedItem != _newRewardItem && _newRewardItem != null)
            {
                _currentSelectedItem = _newRewardItem;
                _currentSelectedItem.IsSelected = true;

                // Define the target
                var targetTransform = _showIndicator ? _newRewardItem.transform : null;

                // Update the popup
                var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;

                var swapCandidate = _newRewardItem.InventoryElement;

                // The popup source is chosen in this order: inventory element, then resource, then
                // loot template, then the item definition and filter.
                if (swapCandidate != null)
                {
                    if (swapCandidate.IsModule()) //Module info popup
                        ModuleInfoPopupHelper.ShowInfoPopup(_infoPopup, ModuleInfoPopupHelper.EMode.None, swapCandidate, targetTransform, true, string.Empty);
                    else if (swapCandidate.IsItem()) //Item info popup
                    {
                        // The assassin's equipped equivalent is passed as a reference item
                        // alongside the candidate.
                        var reference = assassin.GetEquipedEquivalent(swapCandidate);

                        ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, assassin, ItemInfoPopupHelper.EMode.None, swapCandidate, reference, targetTransform, _showCloseButton: true);
                    }
                    else if (swapCandidate.IsMysteryBox()) //Mystery box info popup
                        ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, assassin, ItemInfoPopupHelper.EMode.None, swapCandidate, null, targetTransform, _showCloseButton: true);
                    else if (swapCandidate.IsBlueprint()) //Blueprint info popup
                        BlueprintInfoPopupHelper.ShowBlueprintInfoPopup(_infoPopup, swapCandidate, new Button[0], true, targetTransform, string.Empty);
                    else if (swapCandidate.IsCustomLoot()) //Custom loot info popup
                        CustomLootInfoPopupHelper.ShowInfoPopup(_infoPopup, swapCandidate, true, targetTransform, string.Empty);
                }
                else if (_newRewardItem.Resource != null)
                {
                    ItemQualityDescription quality = null;
                    if (_newRewardItem.UseItemQuality)
                        quality = Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_newRewardItem.ItemQuality];

                    ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, ItemInfoPopupHelper.EMode.None,  _newRewardItem.Resource, targetTransform, quality, _showCloseButton: true);
                }
                else if (_newRewardItem.LootTemplate != null)
                {
                    UpdateByLootTemplate(_infoPopup, _newRewardItem.LootTemplate, targetTransform, string.Empty, true);
                }
                else
                {
                    ItemQualityDescription quality = null;
                    if(_newRewardItem.UseItemQuality)
                        quality = Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_newRewardItem.ItemQuality];

                    ItemInfoPopupHelper.ShowInfoPopup(_infoPopup, ItemInfoPopupHelper.EMode.None,  _newRewardItem.ItemDef, _newRewardItem.LootFilter, _newRewardItem.ItemCategory, targetTransform, quality, _showCloseButton: true);
                }
            }
            else
            {
                _currentSelectedItem = null;
                _infoPopup.Close();
            }

            return _currentSelectedItem;
        }

        /// <summary>
        /// Centers the popup on the target's x position, chooses a side when Auto is given, and
        /// then shifts the popup so that it sits next to the target on that side. The side used is
        /// returned.
        /// </summary>
        public static UIInfoPopup.EPlacementSide MovePopupToTarget(this UIInfoPopup _popup, GameObject _target, UIInfoPopup.EPlacementSide _targetSide = UIInfoPopup.EPlacementSide.Auto)
        {
            var popupRect = _popup.GetComponent<UIRect>();
            var targetRect = _target.GetComponent<UIRect>();

            // Adjust popup x from target x
            var localPosition = popupRect.transform.localPosition;

            //Need to adjust absolute with relative
            var targetRelativePosition = popupRect.transform.parent.InverseTransformPoint(targetRect.transform.position);
            localPosition.x = targetRelativePosition.x;

            popupRect.transform.localPosition = localPosition;

            // Check target side for placement
            var targetSide = _targetSide;

            // Check closest side for the cursor
            if (targetSide == UIInfoPopup.EPlacementSide.Auto)
            {
                var camera = NGUITools.FindCameraForLayer(popupRect.root.gameObject.layer);

                Vector3[] sideBounds = NGUITools.GetSides(camera, popupRect.transform);

                // GetSides gives the camera's side points relative to the popup transform. The
                // absolute x values measure the space to the left and right edges, and the popup
                // goes on the side with more room.
                var leftSide = System.Math.Abs(sideBounds[0].x);
                var rightSide = System.Math.Abs(sideBounds[2].x);
                
                targetSide = leftSide > rightSide ? UIInfoPopup.EPlacementSide.Left : UIInfoPopup.EPlacementSide.Right;
            }

            // Get popup and target rect
            var localCorners = popupRect.localCorners;
            var targetLocalCorners = targetRect.localCorners;

            var deltaOffset = 0.0f;

            // Depends on the side
            if (targetSide == UIInfoPopup.EPlacementSide.Left)
            {
                // Corner 1 is the top-left corner and corner 3 is the bottom-right one. With
                // centered pivots, a 300-wide popup and a 100-wide target give -150 - 50 - 20 =
                // -220 on the left. The popup's right edge then sits 20 units left of the target,
                // and the right side mirrors this with +220.
                deltaOffset = localCorners[1].x + targetLocalCorners[1].x - c_popupOffsetToItem;
            }
            else
            {
                deltaOffset = localCorners[3].x + targetLocalCorners[3].x + c_popupOffsetToItem;
            }

            // Offset popup with the delta corners from target
            localPosition.x += deltaOffset;
            popupRect.transform.localPosition = localPosition;

            return targetSide;
        }

        #endregion

    }
}
