/*
 * Tracks tutorial progress over a fixed, ordered list of categories and applies tutorial effects
 * to UI widgets during a mission. Categories are initialized from the saved profile, advanced step
 * by step, and finished asynchronously one after another; finishing a category re-selects the
 * first available step, runs the caller's callback and then raises OnCategoryFinished. Widgets
 * register themselves by full path, and UI events from the logic interface are queued by
 * OnTutorialUiEvent, then applied in UpdateFrame or AdjustVisibility once a widget with the
 * matching path exists. GotInput reports presses only while the system is activated and swallows
 * input for blocked widgets. OnMissionLoad subscribes to events and prunes destroyed widgets;
 * OnMissionUnload unsubscribes and clears the per-mission state.
 */
using AcierProtocol;
using Assets.Scripts.UI.Ingame;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial.Flow;
using SharedBaseLib.Core;
using System;
using System.Collections.Generic;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.UI.Utils;
using SharedBaseLib;
using SharedBaseLib.System;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Tutorial;

namespace Assets.Scripts.UI.Ingame.Implementation
{
    /// <summary>
    /// Holds the logic for one mission controls
    /// </summary>
    public class UITutorialManager : UISubSystem
    {
        #region Fields

        /// <summary>
        /// Last tutorial category that is a part of basic tutorial.
        /// </summary>
        private const ETutorialCategory LastBasicTutorialCategory = ETutorialCategory.TutCatGuideEraSelect;

        /// <summary>
        /// Highlight effect instances keyed by widget path, at most one per path; created on
        /// SetHighlight and destroyed on RemoveHighlight or on mission unload.
        /// </summary>
        private readonly BBDictionary<string, GameObject> m_ActiveHighlightFX = new BBDictionary<string, GameObject>();
        /// <summary>
        /// Registered tutorial widgets keyed by full path; registering a path again replaces the
        /// stored object. Entries whose object has been destroyed are pruned on mission load.
        /// </summary>
        private readonly BBDictionary<string, GameObject> m_TutorialWidgets = new BBDictionary<string, GameObject>();
        /// <summary>
        /// Last visibility applied by a show or hide event for each widget, which AdjustVisibility
        /// returns when no queued event matches. Cleared on mission unload.
        /// </summary>
        private readonly BBDictionary<GameObject, bool> m_TutorialWidgetsVisibility = new BBDictionary<GameObject, bool>();
        /// <summary>
        /// Widgets whose input GotInput rejects; filled by BlockWidget events and emptied by
        /// UnBlockWidget events.
        /// </summary>
        private readonly BBHashSet<GameObject> m_IgnoreInputWidgets = new BBHashSet<GameObject>();

        /// <summary>
        /// Widget-targeted events kept in arrival order until a widget with their path is
        /// registered and they are applied.
        /// </summary>
        private readonly BBList<TutorialUiEvent> m_WaitingEvents = new BBList<TutorialUiEvent>();

        /// <summary>
        /// Set by ActivateSystem and cleared by DeactivateSystem or mission unload; while false,
        /// GotInput neither reports presses nor blocks anything.
        /// </summary>
        private bool m_CheckInput;
        #endregion

        #region init
        /// <summary>
        /// Order matters: each category's position becomes its Index, IsACategoryActive scans from
        /// the first entry up to a given category, and the last entry is LastCategory, which
        /// decides overall tutorial state.
        /// </summary>
        private readonly TutorialCategory[] m_categories = new TutorialCategory[]
        {
            new TutorialCategory(ETutorialCategory.TutCatIntroMission),      // the intro mission is the 1st category
			new TutorialCategory(ETutorialCategory.TutCatAssassinCreation),
            new TutorialCategory(ETutorialCategory.TutCatGuideEraSelect),
            new TutorialCategory(ETutorialCategory.TutCatGuideShop),
            new TutorialCategory(ETutorialCategory.TutCatMs25MysteryBox),
            new TutorialCategory(ETutorialCategory.TutCatMs25Equip),
            new TutorialCategory(ETutorialCategory.TutCatMs25SkillPoints),
            new TutorialCategory(ETutorialCategory.TutCatMs25Forge),
            new TutorialCategory(ETutorialCategory.TutCatMs26Codex),
            new TutorialCategory(ETutorialCategory.TutCatMs26HeroicMode),
            new TutorialCategory(ETutorialCategory.TutCatMs26Contracts),
            new TutorialCategory(ETutorialCategory.TutCatMs26Modules),
            new TutorialCategory(ETutorialCategory.TutCatMs26QuestIntro),
            new TutorialCategory(ETutorialCategory.TutCatMs26QuestRewards),
            new TutorialCategory(ETutorialCategory.TutCatMs26Hirelings)
        };
        /// <summary>
        /// Categories that count as active as soon as the category directly before them is
        /// finished, even while they have no current flow; see IsACategoryActive.
        /// </summary>
        private readonly ETutorialCategory[] m_categoryWithDirectPredecessor = new ETutorialCategory[]
        {
            ETutorialCategory.TutCatAssassinCreation,
            ETutorialCategory.TutCatGuideEraSelect,
        };

        /// <summary>
        /// Gives each category its array position as Index, so Index can be used to address
        /// Categories, and starts with the first category as current.
        /// </summary>
        public UITutorialManager()
        {
            for (int i = 0; i < Categories.Length; i++)
            {
                Categories[i].Index = i;
            }

            CurrentCategory = Categories[0];
        }
        #endregion

        /// <summary>
        /// An eventhandler that informs Observers, that the tutorial of a certain category is finished
        /// </summary>
        public event Action<ETutorialCategory> OnCategoryFinished;

        public TutorialCategory CurrentCategory { get; private set; }

        /// <summary>
        /// Scans every category, in no dependent order, and returns true as soon as any of them
        /// reports an active step.
        /// </summary>
        public bool GetIsATutorialStepActive()
        {
            for (int i = 0; i < Categories.Length; ++i)
            {
                TutorialCategory category = Categories[i];
                if (category.GetIsStepActive())
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsTutorialActive
        {
            get
            {
                var lastCategory = LastCategory;
                // Runs the active scan over all categories, since the last category is the upper
                // bound; false when every category is finished.
                return lastCategory != null && IsACategoryActive(lastCategory.Category);
            }
        }

        public bool IsTutorialFinished
        {
            get
            {
                TutorialCategory category = LastCategory;
                // Only the last category's Finished flag decides; an empty category array counts
                // as finished.
                return category == null || category.Finished;
            }
        }

        /// <summary>
        /// Used by the messageboard widget.
        /// The FirstContactGuide category starts at the beginning of the first fight mission 
        /// and ends with the message about the power of the recruits. The flag is about 
        /// the period between these two points in time.
        /// </summary>
        public bool IsFirstContactGuideActive
        {
            // Uses the same scan as IsEraSelectOrBeforeActive: any category up to and including
            // TutCatGuideEraSelect can make this true.
            get { return IsACategoryActive(ETutorialCategory.TutCatGuideEraSelect); }
        }

        /// <summary>
        /// Used by the messageboard widget.
        /// The first two categories are about the simulation and the period before putting on
        /// the iAnimus for the first time. The flag covers these two categories.
        /// </summary>
        public bool IsEraSelectOrBeforeActive
        {
            get { return IsACategoryActive(ETutorialCategory.TutCatGuideEraSelect); }
        }

        /// <summary>
        /// Used by the messageboard widget.
        /// The shop tutorial has an own vocalization style.
        /// The GotoShop flow id is the start for the shop tutorial. This flag is about
        /// the period between the GotoShop flow id and the end of shop category.
        /// </summary>
        public bool IsShopGuideActive
        {
            // Looks only at the shop category's own step state, not at the categories before it.
            get { return GetCategory(ETutorialCategory.TutCatGuideShop).GetIsStepActive(); }
        }

        /// <summary>
        /// Used by the generic startup animation object.
        /// The assassin creation inside story mode 01 is used to build a mapping from a warrior class
        /// to the specific character model.
        /// </summary>
        public bool HasCompletedAssassinCreation
        {
            get
            {
                TutorialCategory category = GetCategory(ETutorialCategory.TutCatAssassinCreation);
                // A missing category counts as not completed.
                return category != null && category.Finished;
            }
        }

        /// <summary>
        /// Used by the buyable upgrade disk in hangar. It is the main widget that is shown by the forge category.
        /// </summary>
        public bool IsForgeActive
        {
            // True when any category up to and including the forge category is active by the rules
            // of IsACategoryActive, not only the forge category itself.
            get { return IsACategoryActive(ETutorialCategory.TutCatMs25Forge); }
        }

        public void PurgeTutorial()
        {
            for (int i = 0; i < Categories.Length; i++)
            {
                // What is cleared is decided by each category's Purge.
                Categories[i].Purge();
            }
        }

        /// <summary>
        /// Register a new child of type UITutorialID
        /// </summary>
        /// <param name="_id"></param>
        public void RegisterId(UITutorialId _id)
        {
            // Registering the same path again replaces the stored widget instead of letting Add
            // fail on a duplicate key.
            if (m_TutorialWidgets.ContainsKey(_id.FullPath))
            {
                m_TutorialWidgets[_id.FullPath] = _id.gameObject;
            }
            else
            {
                m_TutorialWidgets.Add(_id.FullPath, _id.gameObject);
            }
        }

        public void UnRegisterId(UITutorialId _id)
        {
            // Removes whatever object is stored under the path, even if a different widget
            // registered that path later.
            m_TutorialWidgets.Remove(_id.FullPath);
        }

        public void RegisterToCategory(ITutorialFlowable _tutorial)
        {
            // Flowables whose category has no entry in Categories are ignored.
            TutorialCategory _category = GetCategory(_tutorial.Category);
            if (_category != null)
            {
                _category.Add(_tutorial);
            }
        }

        public void UnRegisterFromCategory(ITutorialFlowable _tutorial)
        {
            TutorialCategory _category = GetCategory(_tutorial.Category);
            if (_category != null)
            {
                _category.Remove(_tutorial);
            }
        }

        public void InitFromProfile()
        {
            // Re-initializes every category from its saved profile status, leaving CurrentCategory
            // unchanged.
            var profile = Singleton<StateManager>.Instance.ProfileManager.Profile;

            for (int i = 0; i < Categories.Length; i++)
            {
                TutorialCategory category = Categories[i];
                InitCategoryFromProfile(profile, category);
            }
        }

        /// <summary>
        /// Sets the current flow to the first unfinished one, and its child to the first unfinished actual step
        /// Difference to InitFromProfile : Does not consider flows with steps finished before step 1
        /// </summary>
        public bool SetFirstAvailableStep()
        {
            // Walks categories in order, re-initializing each from the profile, and stops at the
            // first unfinished, entitled category that reaches a concrete step. If none does, the
            // first unfinished, entitled category that compares greater than CurrentCategory is
            // kept as a fallback. Categories after the stopping point are not re-initialized.
            var profile = Singleton<StateManager>.Instance.ProfileManager.Profile;

            bool _stepReached = false;
            TutorialCategory _startCategory = null;
            for (int i = 0; i < Categories.Length; i++)
            {
                TutorialCategory category = Categories[i];
                InitCategoryFromProfile(profile, category);

                // Finished categories and those whose required entitlements are not owned are
                // skipped.
                if (!category.Finished && TutorialHelper.OwningRequiredEntitlements(category.Category))
                {
                    _stepReached = category.SetFirstAvailableStep();
                    if (_stepReached)
                    {
                        _startCategory = category;
                        break;
                    }
                    else if (_startCategory == null && category > CurrentCategory)
                    {
                        _startCategory = category;
                    }
                }
            }

            if (_startCategory != null)
            {
                CurrentCategory = _startCategory;
                // A chosen category without a current flow is initialized without profile status.
                if (_startCategory.CurrentFlowId == STutorialFlowId.Invalid)
                {
                    _startCategory.Init(null);
                }
            }

            // True only when a concrete step was reached; CurrentCategory can still change through
            // the fallback when this is false.
            return _stepReached;
        }

        public void FinishTutorial()
        {
            // Starts the finishing chain at the first category.
            OnFinishTutorial(null, 0);
        }

        /// <summary>
        /// Finishes categories strictly one at a time in array order: the next index is handled
        /// only from the completion callback of the previous SetFinished. Categories whose finished
        /// entitlements are already owned are skipped synchronously. The chain ends once _i reaches
        /// Categories.Length, for example 15 with the current list.
        /// </summary>
        private void OnFinishTutorial(IAsyncResult _ac, int _i)
        {
            if (_i < Categories.Length)
            {
                TutorialCategory _category = Categories[_i];
                if (TutorialHelper.OwningFinishedEntitlements(_category.Category))
                {
                    OnFinishTutorial(null, _i + 1);
                }
                else
                {
                    _category.SetFinished((_asc) => { OnFinishTutorial(_asc, _i + 1); });
                }
            }
        }

        public bool NextStep(ETutorialCategory _category)
        {
            bool stepReached = false;

            TutorialCategory _owningCategory = GetCategory(_category);
            if (_owningCategory != null)
            {
                // Advances from the category's own current flow; an unknown category returns
                // false.
                stepReached = _owningCategory.NextStep(_owningCategory.CurrentFlowId);
                // When advancing leaves the category without a current flow, all categories are
                // re-scanned to pick the next available step.
                if (_owningCategory.CurrentFlowId == STutorialFlowId.Invalid)
                {
                    SetFirstAvailableStep();
                }
            }

            return stepReached;
        }

        /// <summary>
        /// Finishing is asynchronous; the caller's callback runs from OnSetFinished. For an unknown
        /// category nothing happens and the callback is never invoked.
        /// </summary>
        public void FinishCategory(ETutorialCategory _category, AsyncCallback _callback = null)
        {
            TutorialCategory _owningCategory = GetCategory(_category);
            if (_owningCategory != null)
            {
                _owningCategory.SetFinished((_ar) => { OnSetFinished(_ar, _callback, _category); });
            }
        }

        private void OnSetFinished(IAsyncResult _ar, AsyncCallback _callback, ETutorialCategory _category)
        {
            // The next step is selected first, so the caller's callback and the OnCategoryFinished
            // observers both see the updated CurrentCategory.
            SetFirstAvailableStep();

            if (_callback != null)
            {
                _callback(_ar);
            }
            if (OnCategoryFinished != null)
            {
                OnCategoryFinished(_category);
            }

            // Completion of the whole tutorial is logged only when the finished category is the
            // last entry in Categories.
            if (_category == LastCategory.Category)
            {
                MATManager.LogCompletedTutorial();
            }
        }

        /// <summary>
        /// Returns a pool of all available tutorial categories
        /// </summary>
        public TutorialCategory[] Categories
        {
            // Returns the same fixed array on every call; callers share and can modify its
            // elements.
            get { return m_categories; }
        }

        /// <summary>
        /// Returns the category object for the requested ID
        /// </summary>
        /// <param name="_category"></param>
        public TutorialCategory GetCategory(ETutorialCategory _category)
        {
            // Linear search by enum value; returns null when the value has no entry in Categories.
            TutorialCategory requestedCategory = null;
            for (int i = 0; i < Categories.Length; i++)
            {
                TutorialCategory category = Categories[i];
                if (category.Category == _category)
                {
                    requestedCategory = category;
                    break;
                }
            }
            return requestedCategory;
        }

        public TutorialCategory LastCategory
        {
            get
            {
                int lastIndex = Categories.Length;
                // Null only for an empty array; with the 15 current entries it returns index 14,
                // TutCatMs26Hirelings.
                return lastIndex <= 0 ? null : Categories[lastIndex - 1];
            }
        }

        /// <summary>
        /// Returns true if the basic tutorial was finished, meanning the "Completed main tutorial" category was activated
        /// </summary>
        public bool IsBasicTutorialFinished
        {
            get
            {
                TutorialCategory category = GetCategory(LastBasicTutorialCategory);
                // Checks LastBasicTutorialCategory, which is TutCatGuideEraSelect; a missing
                // category counts as finished.
                return category == null || category.Finished;
            }
        }


        #region Pad Input Passing

        public void GotInput(string _idFullPath)
        {
            // Unlike the other overload, forwards the path without checking that it is registered.
            if (m_CheckInput)
            {
                Singleton<UiMain>.Instance.LogicInterface.WidgetGotPressed(_idFullPath);
            }
        }

        /// <summary>
        /// Returns false to swallow input for a blocked widget; whenever input checking is off it
        /// returns true.
        /// </summary>
        public bool GotInput(GameObject go, string funcName, object obj)
        {
            if (m_CheckInput)
            {
                // Only a press release counts: an "OnPress" call whose argument is false.
                bool isOnPressed = funcName == "OnPress" && (bool)obj == false;
                var id = go.GetComponent<UITutorialId>();
                // Presses are reported only for widgets registered under their own UITutorialId
                // path.
                if (isOnPressed && id != null && m_TutorialWidgets.ContainsKey(id.FullPath))
                {
                    Singleton<UiMain>.Instance.LogicInterface.WidgetGotPressed(id.FullPath);
                }

                if (m_IgnoreInputWidgets.Contains(go))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Tap(TapEvent _gesture)
        {
            // Always returns false for tap gestures.
            return false;
        }

        /// <summary>
        /// Applies any queued show or hide events for this widget at once and removes them from the
        /// queue. Returns true if one was applied, even when it hid the widget; otherwise returns
        /// the last recorded visibility, or false if none is known or the object has no
        /// UITutorialId.
        /// </summary>
        public bool AdjustVisibility(GameObject _go)
        {
            bool wasProcessed = false;
            var id = _go.GetComponent<UITutorialId>();
            if (id == null) return false;

            // The index advances only when an event stays queued, because RemoveAt shifts the
            // later events down.
            for (int i = 0; i < m_WaitingEvents.Count; )
            {
                TutorialUiEvent evt = m_WaitingEvents[i];
                if (evt.Path == id.FullPath)
                {
                    switch (evt.Type)
                    {
                        case TutorialUiEvent.EType.ShowWidget:
                        case TutorialUiEvent.EType.HideWidget:
                            SynchronizeVisiblity(evt, _go);
                            m_WaitingEvents.RemoveAt(i);
                            wasProcessed = true;
                            break;
                        default:
                            ++i;
                            break;
                    }
                }
                else
                {
                    ++i;
                }
            }

            if (!wasProcessed && m_TutorialWidgetsVisibility.ContainsKey(_go))
            {
                return m_TutorialWidgetsVisibility[_go];
            }

            return wasProcessed;
        }
        #endregion

        /// <param name="_deltaTime"></param>
        public override void UpdateFrame(float _deltaTime)
        {
            // Outside a mission in progress, queued events keep waiting and highlights are not
            // updated.
            if (Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress) return;

            // Events whose path has no registered widget stay queued; every event with a
            // registered widget is removed after handling, whatever its type.
            for (int i = 0; i < m_WaitingEvents.Count;)
            {
                TutorialUiEvent evt = m_WaitingEvents[i];
                GameObject go = null;
                if (m_TutorialWidgets.TryGetValue(evt.Path, out go))
                {
                    switch (evt.Type)
                    {
                        case TutorialUiEvent.EType.ShowWidget:
                        case TutorialUiEvent.EType.HideWidget:
                            SynchronizeVisiblity(evt, go);
                            break;
                        case TutorialUiEvent.EType.BlockWidget:
                            m_IgnoreInputWidgets.Add(go);
                            break;
                        case TutorialUiEvent.EType.UnBlockWidget:
                            m_IgnoreInputWidgets.Remove(go);
                            break;
                        case TutorialUiEvent.EType.SetHighlight:
                            // A second SetHighlight for a path that already has a highlight is
                            // consumed without effect.
                            if (!m_ActiveHighlightFX.ContainsKey(evt.Path))
                            {
                                // The highlight prefab is loaded from Resources, instantiated on
                                // the UI 3D layer, parented to the widget and placed at its
                                // center.
                                var _prect = UnityEngine.Resources.Load("UI/Misc/ButtonHighlight");
                                var effectPrefab = UnityEngine.Object.Instantiate(_prect) as GameObject;
                                effectPrefab.SetLayerRecursively(Layers.UI3DLayer);
                                var uiWidget = go.GetComponent<UIWidget>();

                                effectPrefab.transform.parent = go.transform;
                                effectPrefab.transform.localPosition = global::Assets.Scripts.UI.Utils.UIUtil.GetWidgetCenter(uiWidget);
                                m_ActiveHighlightFX.Add(evt.Path, effectPrefab);
                            }
                            break;
                        case TutorialUiEvent.EType.RemoveHighlight:
                            GameObject effect = null;
                            if (m_ActiveHighlightFX.TryGetValue(evt.Path, out effect))
                            {
                                UnityEngine.Object.Destroy(effect);
                                m_ActiveHighlightFX.Remove(evt.Path);
                            }
                            break;
                    }
                    m_WaitingEvents.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }

            // Highlight particles are advanced by real delta time, including children and without
            // restarting, and each highlight is shown only while CheckIfHighlightIsVisible allows
            // it.
            foreach (KeyValuePair<string, GameObject> pair in m_ActiveHighlightFX)
            {
                var ps = pair.Value.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < ps.Length; ++i)
                {
                    ps[i].Simulate(Singleton<Timer>.Instance.realDeltaTime, true, false);
                }
                pair.Value.SetActive(CheckIfHighlightIsVisible(pair.Value));
            }
        }

        public override void OnMissionLoad()
        {
            // In StoryIntro missions no listener is added, so no events are queued and input
            // checking cannot be switched on.
            IsActive = Singleton<UiMain>.Instance.MissionType != EMissionType.StoryIntro;

            if (IsActive)
            {
                Singleton<UiMain>.Instance.LogicInterface.AddListener<TutorialUiEvent>(OnTutorialUiEvent);
            }

            // Widgets not in this dictionary are no actual tutorial widget and the tutorial system should not react to them.
            string[] idKeys = new string[m_TutorialWidgets.Keys.Count];
            // Keys are copied first because entries are removed during the loop; a destroyed Unity
            // object compares equal to null.
            m_TutorialWidgets.Keys.CopyTo(idKeys, 0);
            for (int i = 0; i < idKeys.Length; i++)
            {
                if (m_TutorialWidgets[idKeys[i]] == null)
                {
                    m_TutorialWidgets.Remove(idKeys[i]);
                }
            }
        }

        public override void OnMissionUnload()
        {
            // Unsubscribing and destroying highlights happen only when OnMissionLoad activated the
            // manager.
            if (IsActive)
            {
                Singleton<UiMain>.Instance.LogicInterface.RemoveListener<TutorialUiEvent>(OnTutorialUiEvent);
                foreach (KeyValuePair<string, GameObject> pair in m_ActiveHighlightFX)
                {
                    UnityEngine.Object.Destroy(pair.Value);
                }
                m_ActiveHighlightFX.Clear();

                IsActive = false;
            }

            // Per-mission state is cleared unconditionally; registered widgets are kept and pruned
            // on the next load.
            m_CheckInput = false;
            m_IgnoreInputWidgets.Clear();
            m_WaitingEvents.Clear();
            m_TutorialWidgetsVisibility.Clear();
        }

        /// <summary>
        /// The button to return to Animus and abort rest mode should be hidden during the basic tutorial.
        /// </summary>
        /// <returns>flag whether the button should be visible</returns>
        public bool IsSettingsReturnToAnimusButtonVisible()
        {
            TutorialCategory _category = GetCategory(ETutorialCategory.TutCatGuideEraSelect);
            // Hidden until the era select category is finished; a missing category counts as
            // visible.
            return _category == null || _category.Finished;
        }

        /// <summary>
        /// The debriefing confirmation button should be hidden during the basic tutorial.
        /// </summary>
        /// <returns>flag whether the button should be visible</returns>
        public bool IsDebriefingConfirmationVisible(bool _missionCompleted)
        {
            TutorialCategory _category = GetCategory(ETutorialCategory.TutCatGuideEraSelect);
            // Visible once era select is finished or the mission is completed; here a missing
            // category makes it visible only on completion.
            return (_category != null && _category.Finished) || _missionCompleted;
        }
        public bool IsTutorialCategoryActive(ETutorialCategory _category)
        {
            TutorialCategory tutorial = GetCategory(_category);
            // Looks only at this category's own step state, not at earlier categories.
            return tutorial != null && tutorial.GetIsStepActive();
        }
        
        #region DtManager

        public bool IsHirelingTutorialActive()
        {
            // Checks TutCatGuideEraSelect, not TutCatMs26Hirelings: true while that category
            // exists and is unfinished.
            TutorialCategory _category = GetCategory(ETutorialCategory.TutCatGuideEraSelect);
            return _category != null && !_category.Finished;
        }

        public bool IsShopTutorialBeyondGotoShop(ETutorialCategory _category, EFlowId _step)
        {
            TutorialCategory tutorial = GetCategory(_category);
            // Compares the current flow id and _step as integers, so it is true when the current
            // flow is at or numerically past _step.
            return tutorial != null && (int)tutorial.CurrentFlowId >= (int)_step;
        }

        public bool IsCategoryAtFlowId(ETutorialCategory _category, int _flowId)
        {
            TutorialCategory tutorial = GetCategory(_category);
            // Missing categories return false; the flow comparison is done by the category.
            return tutorial != null && tutorial.IsAtFlowId(_flowId);
        }

        private void OnTutorialUiEvent(TutorialUiEvent _event)
        {
            // Widget-targeted events are queued for UpdateFrame or AdjustVisibility, the activate
            // and deactivate events toggle input checking at once, and any other type is ignored.
            switch (_event.Type)
            {
                case TutorialUiEvent.EType.ShowWidget:
                case TutorialUiEvent.EType.HideWidget:
                case TutorialUiEvent.EType.SetHighlight:
                case TutorialUiEvent.EType.RemoveHighlight:
                case TutorialUiEvent.EType.BlockWidget:
                case TutorialUiEvent.EType.UnBlockWidget:
                    m_WaitingEvents.Add(_event);
                    break;
                case TutorialUiEvent.EType.ActivateSystem:
                    m_CheckInput = true;
                    break;
                case TutorialUiEvent.EType.DeactivateSystem:
                    m_CheckInput = false;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Privates
        /// <summary>
        /// Scans categories from the first up to the given one. A finished category is skipped; an
        /// unfinished one is active if it has a current flow, or if it is listed in
        /// m_categoryWithDirectPredecessor and the category directly before it is finished. An
        /// inactive unfinished category does not stop the scan. For example, with
        /// TutCatIntroMission finished and TutCatAssassinCreation without a flow, the scan returns
        /// true at index 1.
        /// </summary>
        private bool IsACategoryActive(ETutorialCategory _highestCategoryChecked)
        {
            bool isActive = false;
            bool canStillBeFirstActive = false;
            // Index equals array position, as set in the constructor, so the loop covers the given
            // category and every one before it.
            int maxIndex = GetCategory(_highestCategoryChecked).Index;
            for (int i = 0; i <= maxIndex; ++i)
            {
                TutorialCategory category = Categories[i];
                if (category.Finished)
                {
                    canStillBeFirstActive = true;
                }
                else if (category.CurrentFlowId != STutorialFlowId.Invalid || (canStillBeFirstActive && m_categoryWithDirectPredecessor.IndexOf(category.Category) >= 0))
                {
                    isActive = true;
                    break;
                }
                else
                {
                    canStillBeFirstActive = false;
                }
            }
            return isActive;
        }

        /// <summary>
        /// A highlight is visible when its parent widget's UITutorialId condition is fulfilled, or
        /// the parent has no such id, and only while no screen is open.
        /// </summary>
        private bool CheckIfHighlightIsVisible(GameObject _effect)
        {
            bool isVisible = true;
            var widget = _effect.transform.parent;
            if (widget != null)
            {
                var id = widget.GetComponent<UITutorialId>();
                if (id != null)
                {
                    isVisible = id.ConditionFulfilled;
                }
            }
            return isVisible && Singleton<UIScreenManager>.Instance.CurrentScreen == null;
        }

        /// <summary>
        /// ...The synchronization should be only done if the tutorialmanager is active
        /// For instance during the intro mission the tutorial instances 
        /// are not ignored - nevertheless this function should not remove
        /// the widgets from the visibility dictionary!
        /// </summary>
        /// <param name="evt"></param>
        /// <param name="go"></param>
        private void SynchronizeVisiblity(TutorialUiEvent evt, GameObject go)
        {
            // Any event other than ShowWidget, here HideWidget, hides the widget.
            bool isShowEvent = evt.Type == TutorialUiEvent.EType.ShowWidget;
            var tutoriId = go.GetComponent<UIBaseBehaviour>();

            // The visibility is recorded before it is applied, so AdjustVisibility can report it
            // later.
            if (!m_TutorialWidgetsVisibility.ContainsKey(go))
            {
                m_TutorialWidgetsVisibility.Add(go, isShowEvent);
            }
            else
            {
                m_TutorialWidgetsVisibility[go] = isShowEvent;
            }

            // A UIBaseBehaviour handles its own visibility; otherwise the whole GameObject is
            // activated or deactivated.
            if (tutoriId != null)
            {
                tutoriId.SetVisibility(isShowEvent);
            }
            else
            {
                go.SetActive(isShowEvent);
            }
        }

        private static void InitCategoryFromProfile(UserProfile _profile, TutorialCategory _category)
        {
            // The category is initialized with the status stored in the profile for its enum
            // value.
            var categoryStatus = TutorialHelper.GetProfileTutorialCategory(_profile, _category.Category);
            _category.Init(categoryStatus);
        }
        #endregion
    }
}
