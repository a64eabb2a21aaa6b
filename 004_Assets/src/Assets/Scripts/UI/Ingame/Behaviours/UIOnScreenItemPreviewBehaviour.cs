/*
 * Shows one queued reward as a short on-screen popup. ShowMessage fills the count label, the name
 * label and the reward icon from a queue item, then SetVisibility(true) starts a coroutine. That
 * coroutine reveals the widget and plays its animation; once the animation stops, it raises Hidden
 * and deactivates the object. An entry with an Item takes its color from the item's display
 * quality, which blueprint and custom loot colors replace. An entry without one uses the queue
 * item's loot name, count, color and GameID. A context-menu command sends a debug entry through
 * the UIOnScreenItemPreview subsystem.
 */
using System;
using System.Collections;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    using Animation = UnityEngine.Animation;
    public class UIOnScreenItemPreviewBehaviour : UIBaseBehaviour
    {
        #region Events

        /// <summary>
        /// This class raises it only from OnShowPreview, after the animation has stopped and just
        /// before the GameObject is deactivated.
        /// </summary>
        public event Action Hidden;

        #endregion

        #region Unity Editor

        /// <summary>
        /// The animation played on each showing. Its GameObject also carries the UIWidget whose
        /// alpha is held at zero for the first frame.
        /// </summary>
        [SerializeField]
        private Animation m_animation;

        [SerializeField]
        private UIExtendedLabel m_countLabel;

        [SerializeField]
        private UIExtendedLabel m_nameLabel;

        /// <summary>
        /// This box is repositioned after each label update, so its layout matches the new label
        /// sizes.
        /// </summary>
        [SerializeField]
        private UIAlignmentBox m_labelAlignmentBox;

        /// <summary>
        /// It is initialized either from the item itself or from a GameID plus a quality color,
        /// depending on the queue entry.
        /// </summary>
        [SerializeField]
        private UIRewardItemController m_rewardController;

        #endregion

        #region Cheats

        /// <summary>
        /// This is a debug entry. It uses the first loot objective in the current phase whose
        /// GetChallengeLootChest returns non-null, and previews the loot written into lupdatedLoot.
        /// If there is none, it previews a made-up loot of 568 perfect-quality soft currency.
        /// Either way it goes through UIOnScreenItemPreview.CreateMessagesDebug.
        /// </summary>
        [ContextMenu("Show Debug preview")]
        public void ShowMessageDbug()
        {
            UIOnScreenItemPreview lUIOnScreenItemPreview = Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.GetSubSystemByType<UIOnScreenItemPreview>();			
            BBList<IMissionBase> lMissionEntries = Singleton<MissionManager>.Instance.Phase.MissionEntries;
            for (int i = 0, length = lMissionEntries.Count; i < length; ++i)
            {
                ObjectiveLoot lComponentObjectiveLoot = lMissionEntries[i] as ObjectiveLoot;
                if (lComponentObjectiveLoot == null)
                {
                    continue;
                }

                MissionGoalLoot lupdatedLoot = null;
                // The loot arrives through the ref argument. The non-null return only decides
                // whether to use it, and the method stops at the first match.
                if (lComponentObjectiveLoot.GetChallengeLootChest(ref lupdatedLoot) != null)
                {
                    lUIOnScreenItemPreview.CreateMessagesDebug(lupdatedLoot);
                    return;
                }

            }

            MissionGoalLoot lMissionGoalLoot = new MissionGoalLoot
            {
                elements = new InventoryElements(),
                resources = new []
                {
                    new ResourceFromTemplate()
                    {
                        quality = Quality.EQuality.Perfect,
                        resource = new Resource
                        {
                            amount = 568,
                            type = EResourceType.SoftCurrency
                        }
                    }
                }
            };
            lUIOnScreenItemPreview.CreateMessagesDebug(lMissionGoalLoot);
        }

        #endregion

        #region BaseScreenWidget members

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenPreview; }
        }

        /// <summary>
        /// Null entries are ignored and the current display is left unchanged. Otherwise the labels
        /// and icon are filled before the reveal starts.
        /// </summary>
        public void ShowMessage(UIOnScreenItemPreview.QueueItem _queueItem)
        {
            if (_queueItem == null)
            {
                return;
            }

            UpdateRewardNameAndController(_queueItem);

            SetVisibility(true);
        }

        private void UpdateRewardNameAndController(UIOnScreenItemPreview.QueueItem _queueItem)
        {
            if (_queueItem.Item != null)
            {
                Quality.EQuality lQuality = _queueItem.Item.GetItemDisplayQuality();
                global::Database.ColorDef lColorDef = UIItemUtil.GetColorDefForQuality(lQuality);
                // The blueprint glow color is checked before the custom loot color, and either one
                // replaces the quality color.
                if (_queueItem.Item.IsBlueprint())
                {
                    lColorDef = UIItemUtil.GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor);
                }
                else if (_queueItem.Item.IsCustomLoot())
                {
                    lColorDef = UIItemUtil.GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor);   
                }
            
                // The count shows only for stacks above one: stackSize 3 shows "3", while
                // stackSize 1 hides the label.
                bool isItemStacked = (_queueItem.Item.stackSize > 1);
                m_countLabel.gameObject.SetActive(isItemStacked);
                if (isItemStacked)
                {
                    m_countLabel.SetNumber(_queueItem.Item.stackSize);
                }
            
                m_nameLabel.text = _queueItem.Item.GetTitle();
                m_nameLabel.color = lColorDef.Color0;

                m_rewardController.Initialize(_queueItem.Item, true, true);
            }
            else
            {
                // Loot without an item always shows its count, even a count of 1, and tints both
                // labels with the loot quality color.
                m_countLabel.gameObject.SetActive(true);
                m_countLabel.color = _queueItem.LootQualityColor;
                m_countLabel.SetNumber(_queueItem.LootCount);
                m_nameLabel.color = _queueItem.LootQualityColor;
                m_nameLabel.text = _queueItem.LootName;
                m_rewardController.Initialize(_queueItem.GameID, _queueItem.LootQualityColor);
            }

            // Requesting a reposition after the text changes lets the alignment box lay out using
            // the new label widths.
            m_labelAlignmentBox.RepositionNow = true;
        }

        /// <summary>
        /// Only the showing case is handled here. Stopping earlier coroutines means a new entry
        /// restarts the animation from the beginning, instead of an older coroutine raising Hidden
        /// and deactivating the object partway through.
        /// </summary>
        public override void SetVisibility(bool _visible)
        {
            base.SetVisibility(_visible);
            if (_visible)
            {
                gameObject.SetActive(true);
                StopAllCoroutines();

                StartCoroutine(OnShowPreview(m_animation));
            }
        }

        /// <summary>
        /// It samples frame 0 and zeroes the widget alpha, then waits one end of frame so the
        /// sampled pose is applied before anything is drawn. It then restores the alpha and plays
        /// the first clip, polling at each end of frame until the clip stops.
        /// </summary>
        private IEnumerator OnShowPreview(Animation _animation)
        {
            _animation.gameObject.SetActive(true);
            _animation.SampleAnimation(0.0f);
            
            UIWidget widget = _animation.gameObject.GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = 0.0f;

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            yield return wait;
            
            if (widget != null)
                widget.alpha = 1.0f;

            _animation.PlayFirstClip();

            while (_animation.isPlaying)
            {
                yield return wait;
            }
            OnHidden();
            gameObject.SetActive(false);
        }

        protected virtual void OnHidden()
        {
            if (Hidden != null)
            {
                Hidden();
            }
        }

        #endregion

        #region Unity Callback

        private void Update()
        {
            if (m_animation.isPlaying)
                m_animation.UpdateAnimationSpeed(1.0f);

        }
        #endregion
    }
}
