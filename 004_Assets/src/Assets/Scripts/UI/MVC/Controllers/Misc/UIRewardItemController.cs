//--------------------------------------------------------------------------------------
/// <summary>
/// UIRewardItemController.cs (23.07.2015)
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings
using Assets.Scripts.Audio;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using static Assets.Scripts.UI.State.EventManager.Data.EventProgressionChallenges;
using AssassinInventoryScreen = Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using static Assets.Scripts.UI.State.EventManager.Data.EventProgressionChallenges.EventProgression;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using static AcierProtocol.Quality;
using static AcierProtocol.Resources;
using Database;
using System;
using SolraDor.Utils;
using UnityEngine;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    //--------------------------------------------------------------------------------------
    public class UIRewardItemController : UIControllerBase
    {
        #region Exported Members

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        [SerializeField, CheckAssigned]
        private UIRewardItemViewPresenter m_rewardItemView = null;
        /// <summary>
        /// Optional info popup: every use in this class is null-checked, so a reward item without a
        /// popup still highlights and unhighlights on click, and OnAwakeUnity only subscribes to
        /// the popup's close callback when one is assigned.
        /// </summary>
        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UIInfoPopupController m_infoPopupController = null;

        #endregion
        #region Properties

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public ECustomItemType CustomItemType { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public int CustomItemCount { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public LootTemplate LootTemplate { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public InventoryElement InventoryElement { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        ///
        /// </summary>
        //--------------------------------------------------------------------------------------
        public AcierProtocol.Resource Resource { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public ShopBundle ShopBundle { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public AcierProtocol.Quality.EQuality? ItemQuality { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public ItemDef ItemDef { get; set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public LootFilter LootFilter { get; set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public EventProgression.EventProgressionReward EventProgressionReward { get; set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public MissionGoalLoot MissionGoalLoot { get; private set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        ///
        /// </summary>
        //--------------------------------------------------------------------------------------
        public bool UseLargeCoinItemTextureAsClaimReward { get; set; }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public Action<UIRewardItemController> OnClicked
        {
            // The delegate stored here runs at the end of every OnClickRewardItem call, whichever
            // branch ran, and receives this controller; ResetValues does not clear it, so it
            // survives re-initialization.
            get { return m_onItemClicked; }
            set { m_onItemClicked = value; }
        }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public bool IsHighlighted
        {
            get { return m_isHighlighted; }
            set
            {
                // Equal values return early, so the view tint is only written on a real change;
                // because of this, ResetValues also writes the view flag directly after clearing
                // this property.
                if (m_isHighlighted == value)
                    return;
                // Setting the flag
                m_isHighlighted = value;
                // Toggle selection tint on icon
                m_rewardItemView.IsHighlighted = m_isHighlighted;
            }
        }

        /// <summary>
        /// Defaults to true and is passed as the last argument to every popup Initialize call in
        /// OnClickRewardItem; ResetValues leaves it untouched, so a value set by a caller holds
        /// across Initialize calls.
        /// </summary>
        private bool m_moveInfoPopupToTarget = true;
        public bool MoveInfoPopupToTarget
        {
            get { return m_moveInfoPopupToTarget; }
            set { m_moveInfoPopupToTarget = value; }
        }
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public bool IsCheckMarkVisible 
        {
            // Has no backing field of its own: both read and write go straight to the view, and
            // ResetValues sets it to false on every Initialize.
            get { return m_rewardItemView.IsCheckMarkVisible;}
            set { m_rewardItemView.IsCheckMarkVisible = value;}
        }

        #endregion
        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Close()
        {
            // Only closes an assigned popup; the highlight is not cleared here but through
            // OnBeforePopupCloseCallback, which OnAwakeUnity subscribed to the popup.
            if (m_infoPopupController != null)
            {
                m_infoPopupController.Close();
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(int _stackSize)
        {
            // Every overload starts with ResetValues so that a source property, compare state,
            // check mark or open popup from an earlier setup cannot leak into this one. This
            // overload sets no source property, so with a popup assigned a click falls to the
            // final else in OnClickRewardItem and the highlight is cleared at once.
            ResetValues();

            IsInitialized = true;
            var gameDB = Main.Instance.GameDB;

            // The amount badge appears only for counts above 1; for example a stack size of 1
            // hides it and shows just the icon.
            SetRewardStackCount(_stackSize);

            // Resolves the color GUID of the Mundane quality description from UIDataMapper into a
            // ColorDef in the game database; its Color0 then tints the mail-group icon below.
            var color = gameDB.GetItem<ColorDef>(UIDataMapper.Instance.ItemQualityDescriptions[(int)EQuality.Mundane].ColorGUID);

            UIItemUtil.UpdateItemByColorDef(GlobalGameIDs.Instance.m_itemMailGroup, color.Color0, false, null, m_rewardItemView.RewardItemTexture);
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(string _spriteName)
        {
            // Unlike the other overloads, this one does not set IsInitialized; it only swaps the
            // icon for a named sprite.
            ResetValues();
            // Passing 0 hides the amount badge, so a sprite entry never shows a count.
            SetRewardStackCount(0);
            // A null or empty name keeps the layout ResetValues left behind: item texture active
            // and background sprite hidden.
            if (!string.IsNullOrEmpty(_spriteName))
            {
                // The item texture and the background sprite share the slot, so the texture is
                // hidden before the sprite is shown; ResetValues switches them back on the next
                // Initialize.
                m_rewardItemView.RewardItemTexture.gameObject.SetActive(false);
                m_rewardItemView.BackgroundSprite.gameObject.SetActive(true);
                m_rewardItemView.BackgroundSprite.spriteName = _spriteName;
            } 
            Show();
        }
        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(InventoryElement _element, bool _showStackSize = true, bool _compareItemToCurrentAssassin = true)
        {
            ResetValues();

            IsInitialized = true;
            
            // The current assassin is captured only when requested; otherwise m_compareToAssassin
            // stays null from ResetValues, which makes CompareItemToEquipedItem set a Neutral
            // compare state and hands the popup no assassin.
            if (_compareItemToCurrentAssassin)
            {
                m_compareToAssassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
            }
            InventoryElement = _element;
            // With _showStackSize false the count passed is 0, which hides the amount badge
            // whatever the real stack size is.
            SetRewardStackCount(_showStackSize ? InventoryElement.stackSize : 0);
            UIItemUtil.UpdateItem(InventoryElement, false, m_rewardItemView.RewardItemTexture);

            // Must run after InventoryElement is assigned above, because the comparison reads it
            // and the captured assassin.
            CompareItemToEquipedItem();

            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(ShopBundle _shopBundle)
        {
            ResetValues();

            IsInitialized = true;

            // Storing the bundle is what makes OnClickRewardItem open the shop-bundle popup for
            // this item.
            ShopBundle = _shopBundle;
                
            // Shop bundles never show an amount badge.
            SetRewardStackCount(0);
            // Both colors start from shop defaults and may be replaced through the ref parameters
            // of UpdateShopItemQuality; only color is used afterwards, to tint the bundle image.
            Color32 color = UIDataMapper.UITextColors.ShopNoQualityColor;
            Color32 arrowColor = UIDataMapper.UITextColors.ShopMundaneOverideColor;
               
            UIUtil.UpdateShopItemQuality(_shopBundle, ref color, ref arrowColor);

            //update the item image
            UIItemUtil.UpdateShopItem(
                _shopBundle, 
                color, 
                true, 
                m_rewardItemView.RewardItemTexture);

            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(EResourceType _resourceType, long _amount, EQuality? _quality = null)
        {
            // Wraps the type and amount in a new Resource and forwards; the target overload
            // performs ResetValues, so none is needed here.
            Initialize(new AcierProtocol.Resource() { amount = _amount, type = _resourceType }, _quality);
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(AcierProtocol.Resource _resource, EQuality? _quality = null)
        {
            ResetValues();
 
            IsInitialized = true;

            Resource = _resource;
            // A null quality is kept as null and later passed to the popup; it also selects the
            // default shop color for the icon below.
            ItemQuality = _quality;

            // Update stack size
            SetRewardStackCount(Resource.amount);

            // Update item icon
            Color itemQualityDefaultColor = UIItemUtil.s_defaultShopItemColor;
            // For example, with a quality value given the icon is tinted by that quality's color,
            // while null leaves s_defaultShopItemColor.
            if (ItemQuality.HasValue)
            {
                itemQualityDefaultColor = UIItemUtil.GetItemQualityColor(ItemQuality.Value);
            }
            UIItemUtil.UpdateResourceItem( _resource.type, itemQualityDefaultColor, false, m_rewardItemView.RewardItemTexture);
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(EventProgression.EventProgressionReward _progressionReward)
        {
            // The nested Initialize calls below run their own ResetValues, which clears
            // EventProgressionReward; that is why the reward is stored only after them.
            ResetValues();

            IsInitialized = true;

            // Resource rewards take priority. The template's maxResource amount is multiplied by
            // RewardMultiplier, so a maxResource of 50 with a multiplier of 3 shows 150.
            if(_progressionReward.RewardItem.resourceTemplate != null)
            {
                var pResouce = _progressionReward.RewardItem.resourceTemplate.maxResource;
                Initialize(pResouce.type, pResouce.amount * _progressionReward.RewardMultiplier);
            }
            else if (_progressionReward.RewardItem.entitlementTemplate == null)
            {
                // Non-resource, non-entitlement rewards turn the loot template into an item with
                // the multiplier applied and route it through the matching overload; with an
                // entitlement template neither branch runs and only EventProgressionReward is
                // stored.
                Initialize(_progressionReward.RewardItem.GetItemFromLootTemplate(_progressionReward.RewardMultiplier));
            }   

            EventProgressionReward = _progressionReward;
            // Makes ClaimReward use the item-coin animation with the reward texture when Resource
            // is set; ResetValues does not clear this flag, so it stays true for later setups of
            // this instance.
            UseLargeCoinItemTextureAsClaimReward = true;
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(MissionGoalLoot _missionGoalLoot)
        {
            ResetValues();

            IsInitialized = true;

            // Only the first entry is shown, and resources win over elements: a goal with both
            // displays resources[0] only. With neither, nothing is drawn but MissionGoalLoot is
            // still stored.
            if (_missionGoalLoot.resources != null && _missionGoalLoot.resources.Length > 0)
            {
                Initialize(_missionGoalLoot.resources[0].resource);
            }
            else if(_missionGoalLoot.elements != null && _missionGoalLoot.elements.elements != null && _missionGoalLoot.elements.elements.Length > 0)
            {
                Initialize(_missionGoalLoot.elements.elements[0]);
            }
            
            // Assigned after the nested Initialize, whose ResetValues would otherwise wipe it.
            MissionGoalLoot = _missionGoalLoot;
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        ///   
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(LootTemplate _template)
        {
            ResetValues();

            IsInitialized = true;

            if(_template.resourceTemplate != null)
            {
                // Resource templates show their maxResource amount; entitlement templates fall
                // through both branches and store only the template.
                Initialize(_template.resourceTemplate.maxResource);
            }
            else if(_template.entitlementTemplate == null)
            {
                // A multiplier of 1 shows the template's base item.
                Initialize(_template.GetItemFromLootTemplate(1));
            }          
            
            // Stored after the nested call, whose ResetValues clears LootTemplate.
            LootTemplate = _template;
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(GameID _gameId, Color32 _quality)
        {
            // The click handler reads ItemDef only in its LootFilter branch, and ResetValues nulls
            // LootFilter, so a popup opens for this item only if a caller sets LootFilter through
            // its public setter after this call; otherwise the click clears the highlight.
            ResetValues();
            IsInitialized = true;

            // Save itemDef for info popup
            ItemDef = Main.Instance.GameDB.GetItem<ItemDef>(_gameId);

            SetRewardStackCount(0);
            // The Color32 argument is used directly as the icon tint.
            UIItemUtil.UpdateItemByColorDef(_gameId, _quality, false, null, m_rewardItemView.RewardItemTexture);
            Show();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(ECustomItemType _customItemType, int _itemCount)
        {
            // CustomItemType and CustomItemCount are stored before the lookup, so a click can open
            // the custom-item popup even when no description exists.
            ResetValues();

            IsInitialized = true;

            CustomItemType = _customItemType;
            CustomItemCount = _itemCount;

            CustomItemDescription description = null;
            // Without a description for the type, the stack count, icon and Show are all skipped,
            // and the view keeps whatever visibility it had.
            if (UIDataMapper.Instance.CustomItemDescriptions.TryGetValue((int)_customItemType, out description))
            {
                // The description's SmallUnitIcon sprite name is handed to the amount badge
                // together with the count, which is still hidden for counts of 1 or less.
                SetRewardStackCount(_itemCount, description.SmallUnitIcon);
                Color qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
                UIItemUtil.UpdateCustomItem(CustomItemType, qualityColor, false, m_rewardItemView.RewardItemTexture);
                Show();
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void ClaimReward(bool _isSentToInventory, GameObject _optionalTarget = null, EventDelegate.Callback _animationFinished = null, EventDelegate.Callback _resourceMovedFinished = null)
        {
            // All claim animations run through the scene's shared received-item manager, with this
            // item's view object as the source.
            UIRecivedItemManager manager = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;

            // Resource rewards get a coin animation; every other reward gets the item animation
            // from this item's texture.
            if(Resource != null)
            {
                // The flag is set by the event-progression overload. When it is set, the item-coin
                // variant animates using the reward texture instead of the plain coin effect.
                if(UseLargeCoinItemTextureAsClaimReward)
                {
                    manager.StartReciveItemCoinAnimation(Resource, m_rewardItemView.gameObject, null, m_rewardItemView.RewardItemTexture, _animationFinished, _resourceMovedFinished, _isSentToInventory);
                }
                else
                {
                    manager.StartReciveCoinAnimation(Resource, m_rewardItemView.gameObject, null, false, _animationFinished, _resourceMovedFinished, _isSentToInventory);
                }
            }
            else
            {
                // With a target object the item flies to it, and the wrapper callback plays the
                // generic claim sound before calling the caller's _animationFinished, if one was
                // given.
                if (_optionalTarget != null)
                {
                    manager.StartReciveItemAnimation(m_rewardItemView.RewardItemTexture, m_rewardItemView.gameObject, _optionalTarget, null, 
                        delegate()
                        {
                            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
                            if(_animationFinished != null)
                            {
                                _animationFinished();
                            }
                        });
                }
                else
                {
                    // Without a target, the header shown is chosen from _isSentToInventory: true
                    // gives SendToInventory, false gives SendToStash.
                    manager.StartReciveItemAnimation(m_rewardItemView.RewardItemTexture, m_rewardItemView.gameObject, null, delegate()
                    {
                        AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
                        if (_animationFinished != null)
                        {
                            _animationFinished();
                        }
                    }, _resourceMovedFinished, _isSentToInventory ? UIButtonHeader.EHeaderType.SendToInventory : UIButtonHeader.EHeaderType.SendToStash);
                }
            }
          
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void OnClickRewardItem()
        {
            // There's a caveat in here:
            // As there's no toggle showing the value of the highlight state, (also not all Setups have an info popup)
            // in the case where the Rewarditem doesn't open an info popup window, a second hit unselects the Item (a second click results in ignoring the Item so it seems as nothing happened)
            if(IsHighlighted)
            {
                // With a popup, the highlight is cleared by OnBeforePopupCloseCallback rather than
                // here, so the view state follows the popup.
                if(m_infoPopupController != null)
                {
                    //an open popup will be closed, it will also trigger the change of IsHighlighted to false, because it will animate for a bit,
                    //the update method will still be checked anyway
                    m_infoPopupController.Close();
                }
                else
                {
                    // Without a popup, the second click simply removes the highlight.
                    IsHighlighted = false;
                }
            }
            else
            {
                //Highlight on
                IsHighlighted = true;
                
                // Open info popup
                if (m_infoPopupController != null)
                {
                    // The popup is anchored to the icon texture object, and
                    // m_moveInfoPopupToTarget decides whether it moves to that object.
                    GameObject rewardItemObejct = m_rewardItemView.RewardItemTexture.gameObject;
                    // Sources are checked in a fixed order: InventoryElement, Resource,
                    // ShopBundle, LootFilter, CustomItemType. Loot-template, mission and event
                    // rewards reach this chain only through the property that their nested
                    // Initialize set.
                    if (InventoryElement != null)
                    {
                        m_infoPopupController.Initialize(InventoryElement, rewardItemObejct, m_compareToAssassin, m_moveInfoPopupToTarget);
                    }
                    else if (Resource != null)
                    {
                        m_infoPopupController.Initialize(Resource, ItemQuality, rewardItemObejct, m_moveInfoPopupToTarget);
                    }
                    else if(ShopBundle != null)
                    {
                        m_infoPopupController.Initialize(ShopBundle, rewardItemObejct, m_moveInfoPopupToTarget);
                    }
                    else if(LootFilter != null)
                    {
                        m_infoPopupController.Initialize(LootFilter, ItemDef, ItemQuality, rewardItemObejct, m_moveInfoPopupToTarget);
                    }
                    else if(CustomItemType != ECustomItemType.None)
                    {
                        // Relies on ResetValues setting None, so only the custom-item overload
                        // reaches this branch.
                        m_infoPopupController.Initialize(CustomItemType, CustomItemCount, rewardItemObejct, m_moveInfoPopupToTarget);
                    }
                    else
                    {
                        // don't have valid item, deselect
                        IsHighlighted = false;
                    }
                }
            }

            // Fires on every click, including deselecting clicks and clicks where the highlight
            // was cleared at once for lack of a valid item.
            if (m_onItemClicked != null)
            {
                m_onItemClicked(this);
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public override void Show()
        {
            // The base state is updated first, then the view object is activated; Hide mirrors
            // this order.
            base.Show();
            m_rewardItemView.gameObject.SetActive(true);
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public override void Hide()
        {
            base.Hide();
            m_rewardItemView.gameObject.SetActive(false);
        }

        #endregion
        #region Internal And Private

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();

            if (m_infoPopupController != null)
            {
                // Subscribed once for the controller's lifetime, so any popup close clears the
                // highlight; OnDestroyUnity removes the handler.
                m_infoPopupController.InfoPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();

            // Both the controller and its InfoPopup are checked before unsubscribing, so teardown
            // does not dereference a missing popup.
            if (m_infoPopupController != null && m_infoPopupController.InfoPopup != null)
            {
                m_infoPopupController.InfoPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void OnBeforePopupCloseCallback()
        {
            // Goes through the property, so the view tint is cleared only when the flag actually
            // changes.
            IsHighlighted = false;
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void SetRewardStackCount(long _count, string _spriteName = "")
        {
            // Counts of 0 or 1, and negative counts, hide the badge and skip SetupAmount; for
            // example 5 shows the badge with 5 and the given sprite name.
            m_rewardItemView.IsAmountContainerVisible = _count > 1;
            
            if (_count > 1)
            {
                m_rewardItemView.SetupAmount(_count, _spriteName);
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void CompareItemToEquipedItem()
        {
            // only compare when we have an assassin and an inventory element
            if (m_compareToAssassin != null &&
                InventoryElement != null &&
                InventoryElement.IsItem())
            {
                // get item inside assassin with same category
                InventoryElement assassinsElement = m_compareToAssassin.GetElementForCategory(InventoryElement.itemData.category);
                // An empty slot for this category counts the offered item as an upgrade.
                if (assassinsElement == null)
                {
                    m_rewardItemView.CompareState = AssassinInventoryScreen.CompareItemHandler.EState.Better;
                }
                else
                {
                    // A positive CompareTo result marks the offered item as Better and a negative
                    // one as Worse. The result is computed here but used only when the categories
                    // match.
                    int result = InventoryElement.CompareTo(assassinsElement);
                    if (InventoryElement.itemData.category != assassinsElement.itemData.category)
                    {
                        // armor with wrong element type or weapon with wrong element type --> don't compare items
                        m_rewardItemView.CompareState = AssassinInventoryScreen.CompareItemHandler.EState.Neutral;
                    }
                    else if (result == 0)
                    {
                        // same power --> same equip items --> display as neutral
                        m_rewardItemView.CompareState = AssassinInventoryScreen.CompareItemHandler.EState.Neutral;
                    }
                    else
                    {
                        // same category but not the same --> display UI
                        m_rewardItemView.CompareState = result > 0 ? AssassinInventoryScreen.CompareItemHandler.EState.Better : AssassinInventoryScreen.CompareItemHandler.EState.Worse;
                    }
                }
            }
            else
            {
                // if we don't have one of the objects, then don't compare
                m_rewardItemView.CompareState = AssassinInventoryScreen.CompareItemHandler.EState.Neutral;
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void ResetValues()
        {
            // Returns the controller to a blank state so a reused item shows only the new reward;
            // UseLargeCoinItemTextureAsClaimReward, MoveInfoPopupToTarget and OnClicked are
            // deliberately left as they are.
            m_compareToAssassin = null;
            InventoryElement = null;
            Resource = null;
            ShopBundle = null;
            LootTemplate = null;
            LootFilter = null;
            ItemDef = null;
            ItemQuality = null;
            EventProgressionReward = null;
            MissionGoalLoot = null;
            CustomItemType = ECustomItemType.None;
            CustomItemCount = 0;
            IsCheckMarkVisible = false;
            // The property skips unchanged values, so the view flag is also forced off two lines
            // below in case the two got out of step.
            IsHighlighted = false;
            m_rewardItemView.CompareState = AssassinInventoryScreen.CompareItemHandler.EState.Neutral;
            m_rewardItemView.IsHighlighted = false;
            // Re-enables the texture that the sprite-name overload may have hidden.
            m_rewardItemView.RewardItemTexture.gameObject.SetActive(true);
            // BackgroundSprite may be unassigned on some prefabs, so it is only hidden when
            // present.
            if (m_rewardItemView.BackgroundSprite != null)
            {
                m_rewardItemView.BackgroundSprite.gameObject.SetActive(false);
            }
            if (m_infoPopupController != null)
            {
                // An open popup belongs to the old content, so it is closed on every
                // re-initialization.
                m_infoPopupController.Close();
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private AcierProtocol.Assassin m_compareToAssassin;
        /// <summary>
        /// Backing field for OnClicked; invoked with this controller from OnClickRewardItem.
        /// </summary>
        private Action<UIRewardItemController> m_onItemClicked;
        /// <summary>
        /// Mirrors the highlight tint pushed to the view by the IsHighlighted setter.
        /// </summary>
        private bool m_isHighlighted;

        #endregion
    }
} // Namespace
