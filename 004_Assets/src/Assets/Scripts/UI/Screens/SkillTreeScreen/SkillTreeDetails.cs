/*
 * Runs the skill tree screen by creating a SkillTreeData when the screen activates, refreshing it,
 * and handing it to six sub-handlers on the next frame. The same data object is shared by every
 * handler until deactivation, which clears it and sets it to null. Player actions open popups:
 * resetting points, training a skill, unlocking a tier or passive skill, and picking a second
 * class. Each cost popup has one buy button per resource, sorted by type, and each button goes
 * through UIBuyHelper.DetermineAllowPurches and then a blocked network request to the
 * ProfileManager. Each callback returns early on error; otherwise it updates the data or shows an
 * on-screen message. The tutorial override properties replace the normal costs and training only
 * while the skill-points tutorial category is active.
 */
namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    using SolraDor.Utils;
    using AcierProtocol;
    using SkillClass = AcierProtocol.AssassinSkillInTraining.SkillClass;
    using AvatarClass = AcierProtocol.AvatarClassDefinitions.AvatarClass;
    using EClassTypeId = AcierProtocol.Assassin.EClassTypeId;
    using Assets.Scripts.UI.Behaviours.Buttons;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.Network;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.Screens.Popup;
    using static Assets.Scripts.UI.Screens.Popup.ChooseSecondClass.ChooseSecondClassContent;
    using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
    using static Assets.Scripts.UI.Screens.Popup.SkillPopup.SkillPopupContent;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Types;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Extensions;
    using SharedBaseLib.Core;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using MissionSkillData = Assets.Scripts.Mission.Definitions.SkillData;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.Mission.HUD;
    using Assets.Scripts.Audio;
    using Assets.Scripts.UI.Helpers;

    /// <summary>
    /// Screen child that owns the shared SkillTreeData and connects the handler components, the
    /// popups and the profile requests.
    /// </summary>
    public class SkillTreeDetails : UIScreenChild
    {
        [SerializeField] private SkillPointsHandler m_pointsHandler;
        [SerializeField] private TrainButtonHandler m_trainButtonHandler;
        [SerializeField] private TabHandler m_tabHandler;
        [SerializeField] private Panelhandler m_panelHandler;
        [SerializeField] private SkillTreeHandler m_treeHandler;
        [SerializeField] private SecondClassHandler m_classHandler;
        [SerializeField] private Color m_MaxLevelColor;
        [SerializeField] private Color m_NextLevelColor;
        [SerializeField] private Color m_ValueColor;
        [SerializeField] private UIExtendedButton m_buyButton;

        /// <summary>
        /// Created in OnScreenActivate and nulled in OnScreenDeActivate, so every member that reads
        /// it without a check is only valid while the screen is active.
        /// </summary>
        private SkillTreeData m_data;
        
        /// <summary>
        /// Signature of a tutorial hook that Train calls in place of the network training request,
        /// receiving the current data.
        /// </summary>
        public delegate void TrainOkInternal(SkillTreeData _data);

        public delegate void InstantTrainOkInternal(SkillTreeData _data);

        /// <summary>
        /// Matches both ProfileManager.TrainAssassin and TrainAssassinDuringTutorial, so
        /// TrainSelectedSkill can take either as a method group.
        /// </summary>
        public delegate void TrainAssassin(string _assassinId, SkillClass _skillTierClass, int _tierId, AcierProtocol.AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, LORNEREX.Mobile.Net.IAsyncCallbackScheduler _scheduler = null);

        private TrainingCost m_trainCostOverride;
      
        private TrainOkInternal m_trainOkInternalOverride;
        
        private InstantTrainOkInternal m_instantTrainOkInternalOverride;
        
        private UIPopupResourcesContent.ResourceConfiguration m_instantTrainResourceConfigOverride;

        /// <summary>
        /// Set on activation and cleared by the first Update that sees it with non-null data, so
        /// ActivateScreen runs once per activation, one frame later.
        /// </summary>
        private bool m_activateScreenOnUpdate;

        /// <summary>
        /// Asks the tutorial manager on every read, so the override getters below react at once
        /// when the category starts or ends.
        /// </summary>
        private static bool IsSkillPointsTutorialActive { get { return SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25SkillPoints); } }

        /// <summary>
        /// The setter always stores the value, but the getter returns it only while the tutorial is
        /// active and returns null otherwise. Because of this, OnTrain falls back to m_data.GetCost
        /// outside the tutorial, even when an override is set.
        /// </summary>
        public TrainingCost TrainCostOverride { get { return IsSkillPointsTutorialActive ? m_trainCostOverride : null; } set { m_trainCostOverride = value; } }

        public TrainOkInternal TrainOkInternalOverride { get { return IsSkillPointsTutorialActive ? m_trainOkInternalOverride : null; } set { m_trainOkInternalOverride = value; } }

        public InstantTrainOkInternal InstantTrainOkInternalOverride { get { return IsSkillPointsTutorialActive ? m_instantTrainOkInternalOverride : null; } set { m_instantTrainOkInternalOverride = value; } }

        public UIPopupResourcesContent.ResourceConfiguration InstantTrainResourceConfigOverride { get { return IsSkillPointsTutorialActive ? m_instantTrainResourceConfigOverride : null; } set { m_instantTrainResourceConfigOverride = value; } }

        /// <summary>
        /// Hides the close button of the train popup during the tutorial, so the player cannot
        /// dismiss it.
        /// </summary>
        public bool ShowCloseButtonForTrainAndInstantPopup { get { return !IsSkillPointsTutorialActive; } }

        /// <summary>
        /// Passes straight through to m_data, so it must only be used between activation and
        /// deactivation.
        /// </summary>
        public bool UseProfileFacadeMock { get { return m_data.UseProfileFacadeMock; } set { m_data.UseProfileFacadeMock = value; } }

        /// <summary>
        /// Executed by SetSecondClassAfterConfirmation only after the server accepts the second
        /// class.
        /// </summary>
        public List<EventDelegate> onChooseClass = new List<EventDelegate>();

        /// <summary>
        /// Public entry for outside code to refresh the shared data. It is the same call that
        /// ReloadScreen makes.
        /// </summary>
        public void ForceUpdateData()
        {
            m_data.Update();
        }

        /// <summary>
        /// Builds a per-assassin key by appending the id, so the id "a1" gives "LastSkillTraina1".
        /// </summary>
        public static string GetSkillTrackName(string _assassinId)
        {
            return string.Format("LastSkillTrain{0}", _assassinId);
        }

        /// <summary>
        /// Registers the activate and deactivate hooks once for the lifetime of the screen. The
        /// tree handler gets its one-time InitScreen here, while its per-activation Init happens in
        /// ActivateScreen.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            m_treeHandler.InitScreen();
        }

        /// <summary>
        /// The null check guards the unsubscription for the case where the screen reference is gone
        /// by the time this runs.
        /// </summary>
        protected override void OnScreenDestroy()
        {
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            }
        }

        /// <summary>
        /// Order matters here: the data must exist before ReloadScreen calls Update on it and
        /// before EnableListeners subscribes to m_data.onClassSelectionChanged. Handlers are not
        /// initialised here; Update does that on the next frame through the flag.
        /// </summary>
        private void OnScreenActivate()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinDataChanged.Add(OnAssassinDataChanged);
            // A new data object is built on every activation and carries the inspector colours for
            // the handlers to use.
            m_data = new SkillTreeData { NextLevelColor = m_NextLevelColor, MaxLevelColor = m_MaxLevelColor, ValueColor = m_ValueColor };
            m_activateScreenOnUpdate = true;
            ReloadScreen();
            EnableListeners();
        }

        /// <summary>
        /// Reverses activation. DisableListeners must run before m_data is nulled, because it
        /// removes a handler from m_data.onClassSelectionChanged. Clearing the flag stops a pending
        /// ActivateScreen from running on stale data.
        /// </summary>
        private void OnScreenDeActivate()
        {
            StopAllCoroutines();
            DisableListeners();
            m_data.Clear();
            m_data = null;
            m_activateScreenOnUpdate = false;
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinDataChanged.Remove(OnAssassinDataChanged);
            PurgeScreen();
        }

        /// <summary>
        /// Unity per-frame callback. It does the deferred ActivateScreen at most once per
        /// activation. The m_data check skips the call if deactivation already happened.
        /// </summary>
        private void Update()
        {
            if (m_activateScreenOnUpdate && m_data != null)
            {
                m_activateScreenOnUpdate = false;
                ActivateScreen(m_data);
            }
        }

        /// <summary>
        /// Shows a confirmation popup that has one confirm button. Confirming hides the popup and
        /// then starts the network reset, while the close button only hides the popup.
        /// </summary>
        private void OnResetPoints()
        {
            var _buttonsConfig = new[]
            {
                new PopUpButtonConfiguration
                {
                    Label = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeMenuButtonConfirm),
                    OnButtonPressed = (_) =>
                    {
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                        ResetPoints();
                    },
                    SoundIntent = EButtonIntent.Accept
                }
            };

            var _popupOptions = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeSkilltreeResetTitle),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
                Buttons = _buttonsConfig,
                Data = new ErrorData { Description = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeSkilltreeResetSubtitle) },
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(_popupOptions);
        }

        /// <summary>
        /// Opens the train popup for the selected skill. A skill at level 0 reads its level-1
        /// definition, while the cost is for the next level: Level 0 gives definition 1 and cost
        /// for level 1, and Level 3 gives definition 3 and cost for level 4. A tutorial cost
        /// override replaces the computed cost.
        /// </summary>
        public void OnTrain()
        {
            var _skillData = m_data.SelectedSkillData;
            MissionSkillData.ISkillDefinition _skillDef = SolraDor.Utils.Singleton<MissionSkillData>.Instance.GetDefinition(m_data.SelectedSkill, _skillData.Level > 0 ? _skillData.Level : 1);
            var _cost = TrainCostOverride != null ? TrainCostOverride : m_data.GetCost(_skillData.SkillId, _skillData.Level + 1, m_data.Assassin);
            ShowTrainPopup(_skillDef, _skillData, _cost);
        }

        /// <summary>
        /// Builds the text and one buy button per cost resource. Every button ends in Train, which
        /// trains whatever skill is selected at that moment.
        /// </summary>
        private void ShowTrainPopup(MissionSkillData.ISkillDefinition _skillDef, SkillData _skillData, TrainingCost _cost)
        {
            var _mapper = new StringMapper
            {
                {"skill_name", LocalizationManager.Instance.Get(_skillDef.NameLocaKey.Key) },
                {"rank", _skillData.Level },
                {"next_rank", _skillData.Level + 1 }
            };

            // Default description. It is swapped below when a passive's partner is still
            // untrained.
            var _desc = StringId.UiScreenSkilltreeSkilltreeTrainsubtitle;

            // For a passive skill, if both passives of its tier are still at level 0, the
            // description also names the other passive. For example, training passive one while
            // both are at 0 puts passive two's name into lock_name.
            if (!_skillData.Active)
            {
                AvatarClass.AvatarTier _tier = m_data.GetTierById(_skillData.TierId);
                var _firstPassive = m_data.GetSkill(_tier.passiveSkillOne.guid);
                var _seconPassive = m_data.GetSkill(_tier.passiveSkillTwo.guid);

                if (_firstPassive.Level == 0 && _seconPassive.Level == 0)
                {
                    // Picks whichever passive is not the one being trained.
                    var _lockedSkill = _firstPassive.SkillId == _skillData.SkillId ? _seconPassive : _firstPassive;
                    var _lockedSkillDef = SolraDor.Utils.Singleton<MissionSkillData>.Instance.GetDefinition(_lockedSkill.SkillId.Value, 1); 
                    _mapper["lock_name"] = LocalizationManager.Instance.Get(_lockedSkillDef.NameLocaKey.Key);
                    _desc = StringId.UiScreenSkilltreeSkilltreeTrainSkillanddependencysubtitle;
                }
            }

            var _up = Singleton<StateManager>.Instance.ProfileManager.Profile;
            var _resources = _cost.Resources;
            // Sorts the cost's own array in place, so buttons and resource rows share one order by
            // type.
            Array.Sort(_resources, UIUtil.SortResourcesByType);
            List<UIPopupResourcesContent.ResourceConfiguration> _resourceConfigs = new List<UIPopupResourcesContent.ResourceConfiguration>(_resources.Length);
            var _buttons = new PopUpButtonConfiguration[_resources.Length];

            // _resConfig is declared inside the loop, so each button's closure keeps its own
            // resource. Button i therefore checks and spends resource i.
            for (var _i = 0; _i < _resources.Length; ++_i)
            {
                var _resConfig = new UIPopupResourcesContent.ResourceConfiguration {HasEnoughResources = _up.HasEnoughResources(_resources[_i]), Resource = _resources[_i] };

                var _resourceButton = UIBuyHelper.CreateResourceCostButton(_resConfig, StringId.UiScreenSkilltreeMenuButtonConfirm,
                   () =>
                   {
                       // Train only runs if the purchase is allowed for that resource.
                       UIBuyHelper.DetermineAllowPurches(_resConfig.Resource, Train);
                   });
                _resourceButton.SoundIntent = EButtonIntent.Buy;
                _buttons[_i] = _resourceButton;

                _resourceConfigs.Add(_resConfig);
            }

            var _options = new PopUpConfiguration
            {
                ShowCloseButton = ShowCloseButtonForTrainAndInstantPopup,
                OnCloseButtonClicked = () => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupTitle),
                Buttons = _buttons,
                Data = new SkillPopupData
                {
                    Description = LocalizationManager.Instance.Get(_desc, _mapper),
                    ResourcesCost = _resourceConfigs,
                    ResourceSymbolAdditive = true,
                    SkillData = new[] { _skillData }
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(_options);
        }

        /// <summary>
        /// Toggles between the class chooser and the tree. If a secondary class is already set, the
        /// tree is shown and the preview is hidden; if it is Empty, the chooser is shown. The
        /// points handler is refreshed afterwards to match.
        /// </summary>
        private void OnSelectSecondClass()
        {
            bool _shouldShowSecondClassPerview = m_data.SecondaryClass != EClassTypeId.Empty;
            m_data.IsSecondClassPreviewShown = !_shouldShowSecondClassPerview;
            m_classHandler.Visible = !_shouldShowSecondClassPerview;
            m_treeHandler.Visible = _shouldShowSecondClassPerview;
            m_pointsHandler.UpdateHandler();
        }

        /// <summary>
        /// Shows the second-class unlock popup for the previewed class. It returns without showing
        /// anything if the profile has no unlock cost or no class is being previewed.
        /// </summary>
        private void OnSecondClassSelected()
        {
            var _up = Singleton<StateManager>.Instance.ProfileManager.Profile;
            var _cost = _up.GetSecondClassUnlockCost();
            var _buttons = new List<PopUpButtonConfiguration>();

            if (_cost == null || m_data.PreviewClass == EClassTypeId.Empty)
            {
                return;
            }

            var _resources = _cost.costOptions.resources;
            Array.Sort(_resources, UIUtil.SortResourcesByType);
            var _resourceConfigs = new List<UIPopupResourcesContent.ResourceConfiguration>(_resources.Length);
            // The class description list is indexed by the enum's integer value of the previewed
            // class.
            ClassDescription _newClass = SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)m_data.PreviewClass];
            var _alignTarget = UIPopup.EContentAlignTarget.CloseButtonOverlay;

            for (var _i = 0; _i < _resources.Length; ++_i)
            {
                var _enough = _up.HasEnoughResources(_resources[_i]);

                var _resConfig = new UIPopupResourcesContent.ResourceConfiguration
                {
                    HasEnoughResources = _enough,
                    Resource = _resources[_i]
                };

                // As in the other cost popups, each closure keeps its own resource. The chosen
                // resource type is passed on, so the server charges that currency.
                var _resourceButton = UIBuyHelper.CreateResourceCostButton(_resConfig, StringId.UiScreenSkilltreeMenuConfirmTitle,
                    () =>
                    {
                        UIBuyHelper.DetermineAllowPurches(_resConfig.Resource, () =>
                        {
                            SetSecondClassAfterConfirmation(_resConfig.Resource.type);
                        });
                    });
                _resourceButton.SoundIntent = EButtonIntent.Buy;
                _buttons.Add(_resourceButton);

                _resourceConfigs.Add(_resConfig);
            }

            var _options = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () =>
                {
                    Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    // Closing this popup also plays the back/cancel sound, unlike the other cost
                    // popups here.
                    AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
                },
                Aligntarget = _alignTarget,
                Heading = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupUnlockclasspopupSelecttitle, new StringMapper() { { "class_name", LocalizationManager.Instance.Get(_newClass.NameId) } }),
                Buttons = _buttons.ToArray(),
                Data = new ChooseSecondClassData
                {
                    Description = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupUnlockclasspopupSelectsubtitle),
                    ClassDescription = _newClass,
                    ResourcesCost = _resourceConfigs
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(_options);
        }

        /// <summary>
        /// Sends the second-class request for the previewed class, paid with the given resource
        /// type. On error the callback returns and leaves the popup open. On success it hides the
        /// preview and chooser, fires onChooseClass, and then closes the popup.
        /// </summary>
        private void SetSecondClassAfterConfirmation(EResourceType _resourceType)
        {
            AsyncCallback _callback = (_ar) =>
            {
                if (_ar.IsError())
                {
                    return;
                }

                m_data.IsSecondClassPreviewShown = false;
                m_classHandler.Visible = false;
                EventDelegate.Execute(onChooseClass);
                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
            };

            UINetworkAdaptor.BlockedNetworkRequest(
                _asyncCallback => { Singleton<StateManager>.Instance.ProfileManager.SetExtendedClass(m_data.Assassin.id, m_data.PreviewClass, _resourceType, _asyncCallback); },
            null, _callback);
        }

        /// <summary>
        /// Subscribed on activation and removed on deactivation. Any change to assassin data
        /// refreshes the shared data.
        /// </summary>
        private void OnAssassinDataChanged(params object[] _params)
        {
            ReloadScreen();
        }

        /// <summary>
        /// Unity callback. When the app resumes (_pauseStatus is false) while the screen is active,
        /// the data is refreshed, and the null check skips this when inactive.
        /// </summary>
        private void OnApplicationPause(bool _pauseStatus)
        {
            if (_pauseStatus == false && m_data != null)
            {
                ReloadScreen();
            }
        }

        /// <summary>
        /// Runs when the data reports a class selection change. It returns to the tree view and
        /// clears the selected skill, so no stale skill from the other class stays selected.
        /// </summary>
        private void OnClassSelectionChange()
        {
            m_classHandler.Visible = false;
            m_treeHandler.Visible = true;
            m_data.IsSecondClassPreviewShown = false;
            m_data.SelectedSkill = null;
        }

        /// <summary>
        /// Shows the tier unlock popup. The assassin id, tier id and skill class come from the
        /// active primary or secondary selection and are fixed when the popup opens. Every button
        /// unlocks that same tier, whichever resource it pays with.
        /// </summary>
        private void OnUnlockTier(int _tierIndex)
        {
            var _assassin = m_data.Assassin.id;
            var _tier = m_data.GetAvatarTierByIndex(_tierIndex);
            var _type = m_data.PrimarySelected ? SkillClass.Primary : SkillClass.Secondary;
            var _up = Singleton<StateManager>.Instance.ProfileManager.Profile;
            var _resources = _tier.tierPayUnlockCosts.resources;
            Array.Sort(_resources, UIUtil.SortResourcesByType);
            var _buttons = new PopUpButtonConfiguration[_resources.Length];
            var _resourceConfigs = new List<UIPopupResourcesContent.ResourceConfiguration>(_resources.Length);

            for (var _i = 0; _i < _resources.Length; ++_i)
            {
                var _resConfig = new UIPopupResourcesContent.ResourceConfiguration { HasEnoughResources = _up.HasEnoughResources(_resources[_i]), Resource = _resources[_i] };

                var _resourceButton = UIBuyHelper.CreateResourceCostButton(_resConfig, StringId.UiScreenSkilltreeMenuButtonConfirm,
                    () => { UIBuyHelper.DetermineAllowPurches(_resConfig.Resource, 
                        () => { UnlockTierAsync(_assassin, _tier.id, _type); }); } );

                _resourceButton.SoundIntent = EButtonIntent.Buy;
                _buttons[_i] = _resourceButton;
                _resourceConfigs.Add(_resConfig);
            }

            var _options = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupTitleNextpassive),
                Buttons = _buttons,
                Data = new SkillPopupData
                {
                    Description = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupContentNextpassive),
                    ResourcesCost = _resourceConfigs,
                    SkillData = m_data.GetSkills(m_data.PrimarySelected, _tierIndex),
                    ResourceSymbolAdditive = false
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(_options);
        }

        /// <summary>
        /// Shows the popup for paying to unlock the selected skill. The cost comes from its tier's
        /// second-passive unlock cost, and the class comes from the assassin, not the active tab.
        /// Its definition uses the same level-0-to-level-1 rule as OnTrain.
        /// </summary>
        private void OnUnlockSkill()
        {
            var _skillData = m_data.SelectedSkillData;
            MissionSkillData.ISkillDefinition _skillDef = SolraDor.Utils.Singleton<MissionSkillData>.Instance.GetDefinition(m_data.SelectedSkill, _skillData.Level > 0 ? _skillData.Level : 1);
            var _tier = m_data.GetTierById(_skillData.TierId);
            var _assassin = m_data.Assassin.id;
            var _tierId = _skillData.TierId;
            var _classType = m_data.Assassin.GetSkillClass(_skillData.SkillId);
            var _up = Singleton<StateManager>.Instance.ProfileManager.Profile;
            var _resources = _tier.secondPassivePayUnlockCosts.resources;
            Array.Sort(_resources, UIUtil.SortResourcesByType);
            var _buttons = new PopUpButtonConfiguration[_resources.Length];
            var _resourceConfigs = new List<UIPopupResourcesContent.ResourceConfiguration>(_resources.Length);

            for (var _i = 0; _i < _resources.Length; ++_i)
            {
                var _resConfig = new UIPopupResourcesContent.ResourceConfiguration { HasEnoughResources = _up.HasEnoughResources(_resources[_i]), Resource = _resources[_i] };

                var _resourceButton = UIBuyHelper.CreateResourceCostButton(_resConfig, StringId.UiScreenSkilltreeMenuButtonConfirm,
                   () => { UIBuyHelper.DetermineAllowPurches(_resConfig.Resource, 
                       () => { UnlockSkillAsync(_assassin, _tierId, _classType);});});

                _resourceButton.SoundIntent = EButtonIntent.Buy;
                _buttons[_i] = _resourceButton;
                _resourceConfigs.Add(_resConfig);
            }

            var _options = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(_skillDef.NameLocaKey.Key),
                Buttons = _buttons,
                Data = new SkillPopupData
                {
                    Description = LocalizationManager.Instance.Get(StringId.UiScreenSkilltreePopupContentNextbuffskill),
                    ResourcesCost = _resourceConfigs,
                    SkillData = new[] { _skillData },
                    ResourceSymbolAdditive = true
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(_options);
        }

        /// <summary>
        /// Subscribes the screen's handlers to the sub-handler and data events. It needs a non-null
        /// m_data and is undone one-for-one by DisableListeners.
        /// </summary>
        private void EnableListeners()
        {
            EventDelegate.Add(m_pointsHandler.onResetPoints, OnResetPoints);
            EventDelegate.Add(m_trainButtonHandler.onTrain, OnTrain);
            EventDelegate.Add(m_tabHandler.onSelectSecondClass, OnSelectSecondClass);
            EventDelegate.Add(m_buyButton.onClick, OnSecondClassSelected);
            EventDelegate.Add(m_data.onClassSelectionChanged, OnClassSelectionChange);
            EventDelegate.Add(m_trainButtonHandler.onUnlockSkill, OnUnlockSkill);
            // A single delegate assignment, not a list, so it replaces any handler that was set
            // before.
            m_treeHandler.OnUnlockHandler = OnUnlockTier;
        }

        private void DisableListeners()
        {
            EventDelegate.Remove(m_pointsHandler.onResetPoints, OnResetPoints);
            EventDelegate.Remove(m_trainButtonHandler.onTrain, OnTrain);
            EventDelegate.Remove(m_tabHandler.onSelectSecondClass, OnSelectSecondClass);
            EventDelegate.Remove(m_buyButton.onClick, OnSecondClassSelected);
            EventDelegate.Remove(m_data.onClassSelectionChanged, OnClassSelectionChange);
            EventDelegate.Remove(m_trainButtonHandler.onUnlockSkill, OnUnlockSkill);
            m_treeHandler.OnUnlockHandler = null;
        }

        /// <summary>
        /// Only refreshes the data; handler Init calls happen in ActivateScreen and in the reset
        /// callback.
        /// </summary>
        private void ReloadScreen()
        {
            m_data.Update();
        }

        /// <summary>
        /// The tab handler is initialised first and receives this screen, and the panel handler is
        /// given that tab handler.
        /// </summary>
        private void ActivateScreen(SkillTreeData _data)
        {
            m_tabHandler.Init(_data, this);
            m_pointsHandler.Init(_data);
            m_trainButtonHandler.Init(_data);
            m_panelHandler.Init(_data, m_tabHandler);
            m_treeHandler.Init(_data);
            m_classHandler.Init(_data);
        }

        /// <summary>
        /// Clears every handler that ActivateScreen initialised. It runs on deactivation after
        /// m_data is already null.
        /// </summary>
        private void PurgeScreen()
        {
            m_pointsHandler.Clear();
            m_trainButtonHandler.Clear();
            m_tabHandler.Clear();
            m_panelHandler.Clear();
            m_treeHandler.Clear();
            m_classHandler.Clear();
        }

        /// <summary>
        /// Reached after a purchase is allowed. During the tutorial an override hook, if set,
        /// replaces the network call; otherwise the normal request runs and OnTrainStarted handles
        /// the result.
        /// </summary>
        private void Train()
        {
            if (TrainOkInternalOverride != null)
            {
                TrainOkInternalOverride(m_data);
            }
            else
            {
                TrainSelectedSkill(Singleton<StateManager>.Instance.ProfileManager.TrainAssassin, OnTrainStarted);
            }
        }

        /// <summary>
        /// Tutorial path that uses the tutorial training request. The caller's callback replaces
        /// OnTrainStarted, so SelectedSkillTrained is not called here.
        /// </summary>
        public void TrainAssassinDuringTutorial(AsyncCallback _onTrainFinished)
        {
            TrainSelectedSkill(Singleton<StateManager>.Instance.ProfileManager.TrainAssassinDuringTutorial, _onTrainFinished);
        }

        /// <summary>
        /// Reads the skill's class, tier and type from the skill selected when the request is made,
        /// not when the popup opened. The request is then wrapped in a blocking network call that
        /// invokes _onTrain when it finishes.
        /// </summary>
        private void TrainSelectedSkill(TrainAssassin _trainFuntion, AsyncCallback _onTrain)
        {
            var _assassinId = m_data.Assassin.id;
            var _skillTierClass = m_data.Assassin.GetSkillClass(m_data.SelectedSkill);
            var _tierid = m_data.Assassin.GetTierId(m_data.SelectedSkill);
            var _tierSkillType = m_data.Assassin.GetSkillType(m_data.SelectedSkill);
            UINetworkAdaptor.BlockedNetworkRequest(_result => { _trainFuntion(_assassinId, _skillTierClass, _tierid, _tierSkillType, _result); }, null, _onTrain);
        }

        /// <summary>
        /// Returns on error. On success it tells the data that the selected skill has started
        /// training.
        /// </summary>
        private void OnTrainStarted(IAsyncResult _ar)
        {
            if (_ar.IsError())
            {
                return;
            }

            m_data.SelectedSkillTrained();
        }

        /// <summary>
        /// Resets the skill tree of the profile's current assassin. The primary or secondary class
        /// is taken from the active tab at request time.
        /// </summary>
        private void ResetPoints()
        {
            UINetworkAdaptor.BlockedNetworkRequest(_asyncResult =>
            {
                Singleton<StateManager>.Instance.ProfileManager.ResetSkillTree(Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId, 
                    m_tabHandler.PrimaryTabIsActive ? SkillClass.Primary : SkillClass.Secondary, _asyncResult);
            }, null, OnResetSkillPointsCallback);
        }
        
        /// <summary>
        /// Blocking request that unlocks the given tier, with OnUnlockTierCallback handling the
        /// result.
        /// </summary>
        private void UnlockTierAsync(UIAssasinId _assassin, int _tierId, SkillClass _class)
        {
            UINetworkAdaptor.BlockedNetworkRequest(_asyncResult =>
            {
                Singleton<StateManager>.Instance.ProfileManager.UnlockTier(_assassin, _tierId, _class, _asyncResult);
            }, null, OnUnlockTierCallback);
        }

        /// <summary>
        /// Blocking request that unlocks the tier's passive skill for the given class, with
        /// OUnlockPassiveSkillCallback handling the result.
        /// </summary>
        private void UnlockSkillAsync(UIAssasinId _assassin, int _tierId, SkillClass _class)
        {
            UINetworkAdaptor.BlockedNetworkRequest(_asyncResult =>
            {
                Singleton<StateManager>.Instance.ProfileManager.UnlockPassiveSkill(_assassin, _tierId, _class, _asyncResult);
            }, null, OUnlockPassiveSkillCallback);
        }

        /// <summary>
        /// Casts the result to the typed response. On an exception it does nothing; on success it
        /// shows a confirmation message without touching the handlers.
        /// </summary>
        private void OUnlockPassiveSkillCallback(IAsyncResult _ar)
        {
            var _data = (Assets.Scripts.Network.AsyncDataResult<UnlockPassiveSkillResponse>) _ar;

            if (_data.Exception != null)
            {
                return;
            }

            var _onScreenMessage = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>();
            _onScreenMessage.ShowMessage(LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeSkilltreeUnlockpassiveSkill));
        }

        private void OnUnlockTierCallback(IAsyncResult _ar)
        {
            // The cast assumes the request that produced this result returns UnlockTierResponse,
            // as UnlockTierAsync does.
            var _data = (Assets.Scripts.Network.AsyncDataResult<UnlockTierResponse>)_ar;

            if (_data.Exception != null)
            {
                return;
            }

            var _onScreenMessage = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>();
            _onScreenMessage.ShowMessage(LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeSkilltreeUnlockpassiveskills));
        }

        /// <summary>
        /// On success it re-initialises the tree and points handlers with the current data, so the
        /// reset points show at once, and then shows the reset message. On an exception the screen
        /// is left as it was.
        /// </summary>
        private void OnResetSkillPointsCallback(IAsyncResult _ar)
        {
            var _data = (Assets.Scripts.Network.AsyncDataResult<ResetSkillTreeResponse>)_ar;

            if (_data.Exception != null)
            {
                return;
            }

            m_treeHandler.Init(m_data);
            m_pointsHandler.Init(m_data);
            var _onScreenMessage = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>();
            _onScreenMessage.ShowMessage(LocalizationManager.Instance.Get(StringId.UiScreenSkilltreeSkilltreeResetAlarm));
        }
    }
}
