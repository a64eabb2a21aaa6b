/*
 * Common state machine for mission objectives. It tracks a result, a visual tracker state and a
 * summary flag, and turns localized descriptions into display text whose bracketed conditional
 * segments appear or vanish with the tracker state. Reading runs in two passes: OnPostRead
 * registers the node and resolves the raw description strings, then OnReadCompleted resolves the
 * success and fail nodes. Pre-activation resets state through StartMission, activation registers
 * with the mission result, and per-frame or per-turn work reaches subclasses only while the node
 * is active and the mission is in progress. Deactivation completes the objective, applies a
 * termination result if none was set, reports challenge success and unregisters.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor;

using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.Localization;

public abstract class ObjectiveBase<TData> : MissionBase<TData>, IMissionBase, IObjectiveBase
    where TData : ObjectiveBaseData, new()
{
    /// <summary>
    /// Localized message id shown when the objective goes inactive with a Fulfilled result; -1
    /// means no message is shown.
    /// </summary>
    private int m_phaseEndMessage = -1;
    private Mission.EObjectiveResult m_result;
    private readonly BBList<UnityEngine.Vector3> m_targetPositions = new BBList<UnityEngine.Vector3>();
    private StringMapper m_mapper; // =null;

    public MissionMonoBehaviour OnSuccess; // =null;
    public MissionMonoBehaviour OnFail; // =null;

    /// <summary>
    /// Matches tokens such as [InRange caption] or [!Failed caption]; it is built once per instance
    /// in the constructor.
    /// </summary>
    private readonly System.Text.RegularExpressions.Regex m_patternRegex;

    private string m_pattern;

    /// <summary>
    /// StartMission and Complete write this field directly to bypass the setter, which would
    /// otherwise report challenge progress.
    /// </summary>
    private bool m_visualSummaryState;
    private Mission.EProgressState m_visualTrackerState;

    protected abstract Mission.EProgressState InitialVisualTrackerState { get; }

    protected abstract bool InitialVisualSummaryState { get; }

    protected abstract Mission.EObjectiveResult InitialResult { get; }

    public ObjectiveBase()
    {
        ShowNotificationsOnShutdown = false;
        RawShortDescription = string.Empty;
        RawSecondaryDescription = string.Empty;
        RawDescription = string.Empty;
        VisualTrackerState = Mission.EProgressState.NotStarted;
        // The status alternatives are every EProgressState name plus the extra Multi, joined with
        // |. Caption takes everything up to the closing bracket, so a caption cannot contain ].
        var names = Enum.GetNames(typeof(Mission.EProgressState));
        Array.Resize(ref names, names.Length + 1);
        names[names.Length - 1] = "Multi";
        string statusName = string.Join("|", names);
        m_pattern = @"\[(?<Inverse>!?)(?<Status>" + statusName + @")(?<Caption>[^\]]+)\]";
        m_patternRegex = new Regex(m_pattern);
    }

    public event DescriptionChangedDelegate OnDescriptionChanged;
    public event StateChanged OnStateChanged;
   
    public string Description { get; protected set; }
    
    public ObjectiveBaseData ObjectiveData
    {
        get { return (ObjectiveBaseData) MissionData; }
    }

    public Mission.EProgressState VisualTrackerState
    {
        get { return m_visualTrackerState; }

        protected set
        {
            // Assigning the current state does nothing, so descriptions are recomputed only on a
            // real change.
            if (value == m_visualTrackerState)
            {
                return;
            }

            m_visualTrackerState = value;
            UpdateDescription();
        }
    }

    public bool VisualSummaryState
    {
        get { return m_visualSummaryState; }

        // A real change re-evaluates challenge success in non-silent mode. That can add or remove
        // the challenge in the mission result and send the one-time notification.
        protected set
        {
            if(m_visualSummaryState == value)
            {
                return;
            }

            m_visualSummaryState = value;
            UpdateChallengeSuccess(false);
        }
    }

    public override bool IsActive
    {
        get { return base.IsActive; }

        protected set
        {
            if(base.IsActive == value)
            {
                return;
            }

            // The phase completion message is sent before base.IsActive changes, and only when the
            // node leaves the active state with a Fulfilled result.
            if(!value)
            {
                // show phase success if completed 
                if(Result == Mission.EObjectiveResult.Fulfilled)
                    ShowPhaseCompletionMessage();
            }

            base.IsActive = value;
        }
    }

    public string RawDescription { get; private set; }

    public Mission.EObjectiveResult Result
    {
        get
        {
            return m_result;
        }

        protected set
        {
            if (m_result == value)
            {
                return;
            }

            bool allowFailMessage = true;

            // Once the mission has failed, a primary objective is forced to Failed whatever value
            // was assigned, and its own fail message is suppressed. The equality check above runs
            // first, so assigning the current value changes nothing even then.
            if(Data.IsPrimaryObjective && MissionManager.Instance.MissionState == Mission.EMissionState.Failed)
            {
                allowFailMessage = false;
                value = Mission.EObjectiveResult.Failed;
            }

            m_result = value;
            
            if(allowFailMessage && m_result == Mission.EObjectiveResult.Failed)
            {
                // Objectives with a hidden description show the fail message only when their data
                // opts in.
                if (!Data.HideDescription || Data.ShowFailMessageEvenIfHidden)
                {
                    ShowFailMessage();
                }
            }
            
            InvokeOnStateChanged();
        }
    }

    /// <summary>
    /// The base behaviour only clears the queued on-screen messages; overrides decide whether this
    /// runs at all.
    /// </summary>
    protected virtual void ShowFailMessage()
    {
        UiMain ui = UiMain.Instance;
        UIOnScreenMessage uiOnScreenMessage = ui.GetSubSystemByType<UIOnScreenMessage>();
        uiOnScreenMessage.ClearQueue();
    }

    public override void OnActivate()
    {
        base.OnActivate();
        LogicMain.MissionResult.RegisterObjective(this);
    }

    public string ShortDescription { get; private set; }

    public string SecondaryDescription { get; private set; }

    public override MissionBaseData MissionData
    {
        get { return Data; }

        protected set
        {
            base.MissionData = value;
        }
    }

    public virtual void FrameUpdateImpl()
    {
    }

    public virtual void TurnUpdateImpl()
    {
    }

    public override void OnPreActivate()
    {
        // State is reset before the base pre-activation, so the node starts from its initial
        // result and tracker state.
        StartMission(false);
        base.OnPreActivate();
    }

    public override void OnDeactivate()
    {
        // Captured first, because Complete sets IsActive to false.
        bool wasActive = IsActive;
        Complete();
        if (wasActive)
        {
            // Only an objective that was still active reports challenge success non-silently and
            // rearms the one-shot notification flag.
            UpdateChallengeSuccess(false);
            ShowNotificationsOnShutdown = false;
        }
        LogicMain.MissionResult.UnregisterObjective(this);
        base.OnDeactivate();
    }

    public string RawShortDescription { get; private set; }

    public string RawSecondaryDescription { get; private set; }

    /// <summary>
    /// On revive, StartMission(true) also reactivates the objective. The exception is an optional
    /// objective with a hidden description, which keeps its state.
    /// </summary>
    public virtual void PrepareRevive()
    {
        StartMission(true);
    }

    public void UpdateFrame()
    {
        if (!IsActive || MissionManager.Instance.MissionState != Mission.EMissionState.InProgress)
        {
            return;
        }

        FrameUpdateImpl();
    }

    public void UpdateTurn()
    {
        if (!IsActive || MissionManager.Instance.MissionState != Mission.EMissionState.InProgress)
        {
            return;
        }

        TurnUpdateImpl();
    }

    public void UpdateDescription()
    {
        Description = ChooseDescription();
        ShortDescription = ChooseShortDescription();
        SecondaryDescription = ChooseSecondaryShortDescription();
    }

    protected string ChooseDescription()
    {
        // The raw string is localized with this objective's mapper, and then the conditional
        // tokens are resolved. A null or empty result becomes an empty string.
        string toChooseFrom = LocalizationManager.Instance.Get(RawDescription, GetStringMapper());
        return  string.IsNullOrEmpty(toChooseFrom) == true ? string.Empty : SubstituteConditionalDescription(toChooseFrom);
    }

    protected string ChooseShortDescription()
    {
        string toChooseFrom = LocalizationManager.Instance.Get(RawShortDescription, GetStringMapper());
        // Unlike ChooseDescription, only null maps to an empty string here; an empty string still
        // goes through substitution, which returns it unchanged.
        return (toChooseFrom == null) ? string.Empty : SubstituteConditionalDescription(toChooseFrom);
    }

    protected string ChooseSecondaryShortDescription()
    {
        // A null raw secondary description yields null rather than an empty string.
        if (RawSecondaryDescription == null)
            return null;

        string toChooseFrom = LocalizationManager.Instance.Get(RawSecondaryDescription, GetStringMapper());
        return (toChooseFrom == null) ? string.Empty : SubstituteConditionalDescription(toChooseFrom);
    }

    private string SubstituteConditionalDescription(string _description)
    {
        // Each pass replaces only the leftmost remaining token, which is the i-th original match
        // because earlier ones are already gone. Example with tracker state InRange: "Stay
        // close[InRange near][!InRange far]" keeps " near" and drops the second token, giving
        // "Stay close near".
        MatchCollection matches = m_patternRegex.Matches(_description);
        if (matches.Count == 0)
        {
            return _description;
        }

        for (int i = 0; i < matches.Count; i++)
        {
            Match match = matches[i];
            bool inverse = match.Groups["Inverse"].Value == "!";
            string statusText = match.Groups["Status"].Value;
            bool toBeRemoved = IsConditionToBeRemoved(statusText, inverse);
            _description = m_patternRegex.Replace(_description, toBeRemoved ? string.Empty : "${Caption}", 1);
        }

        return _description;
    }

    /// <summary>
    /// NotStarted removes every token. A plain token stays only when the tracker state equals its
    /// status, and an inverted token stays only when the state differs. Multi tokens are removed in
    /// this implementation. Status names are parsed case-insensitively.
    /// </summary>
    protected virtual bool IsConditionToBeRemoved(string _statusText, bool _inverse)
    {
        bool toBeRemoved;
        if (_statusText != "Multi")
        {
            Mission.EProgressState conditionStatus = (Mission.EProgressState)Enum.Parse(typeof (Mission.EProgressState), _statusText, true);
            toBeRemoved = VisualTrackerState == Mission.EProgressState.NotStarted
                || (!_inverse && VisualTrackerState != conditionStatus)
                || (_inverse && VisualTrackerState == conditionStatus);
        }
        else
        {
            toBeRemoved = true;
        }

        return toBeRemoved;
    }

    /// <summary>
    /// Descriptions are refreshed even for an inactive objective, before the early return.
    /// </summary>
    protected virtual void Complete()
    {
        UpdateDescription();

        if (!IsActive)
        {
            return;
        }

        // Deactivation happens before any termination result is applied, so a result assigned
        // below does not trigger the phase completion message.
        IsActive = false;

        // Only an objective still at NotStarted takes the configured termination result. The
        // summary flag is then set from that result through the field, so no challenge update
        // happens here.
        if (Result == Mission.EObjectiveResult.NotStarted)
        {
            // let objectives define a custom result at the end
            Result = Mission.EObjectiveResultUtil.ToResult(Data.TerminationResult);
            m_visualSummaryState = (Result == Mission.EObjectiveResult.Fulfilled);
        }
    }

    protected virtual void ChallengeSuccessChanged(bool _success)
    {
    }

    /// <summary>
    /// Applies only to optional objectives with a hidden description that have challenge goal data.
    /// Summary success counts only while the mission has not failed: the challenge is then added to
    /// the mission result, otherwise it is removed, and the matching message id is chosen. Silent
    /// mode stops after updating the mission result.
    /// </summary>
    private void UpdateChallengeSuccess(bool _isSilentMode)
    {
        if(!Data.IsOptionalObjective || !Data.HideDescription)
        {
            return;
        }

        UIMissionGoals.GoalData goalData = MissionMetaDataManager.Instance.GetChallengeDescription(Data.ID);
        if (goalData == null)
        {
            return;
        }

        // Challenge preparation
        bool missionFailed = (MissionManager.Instance.MissionState == Mission.EMissionState.Failed);
        int challengeMessageId;
        if(VisualSummaryState && !missionFailed)
        {
            LogicMain.MissionResult.AddSucceededChallenge(goalData.Id);
            challengeMessageId = 5269;
        }
        else
        {
            LogicMain.MissionResult.RemoveSucceededChallenge(goalData.Id);
            challengeMessageId = 5270;
        }

        if (_isSilentMode)
        {
            return;
        }

        ChallengeSuccessChanged(VisualSummaryState);

        // Display message at the end of the mission
        if (!goalData.Hidden && !ShowNotificationsOnShutdown)
        {
            ShowNotificationsOnShutdown = true;
            StringMapper mapper = new StringMapper {{"challengeText", goalData.Name}};
            LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, challengeMessageId, InfoEvent.ETextAnnotationMode.MessageOpen, -1, mapper);
        }
    }
    
    private void ShowPhaseCompletionMessage()
    {
        if(m_phaseEndMessage != -1)
        {
            LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, m_phaseEndMessage, InfoEvent.ETextAnnotationMode.MessageOpen, -1, GetStringMapper());
        }
    }
    
    /// <summary>
    /// The same mapper instance is returned on every call, so overrides that add entries add them
    /// to this shared object.
    /// </summary>
    public virtual StringMapper GetStringMapper()
    {
        if (m_mapper == null)
        {
            m_mapper = new StringMapper();
        }
        return m_mapper;
    }
    
    protected virtual void InvokeOnStateChanged()
    {
        // Copying the delegate to a local before the null check keeps a concurrent unsubscribe
        // from nulling it between the check and the call.
        StateChanged handler = OnStateChanged;
        
        if (handler != null)
        {
            handler(this);
        }
    }

    protected virtual void StartMission(bool _isRevive)
    {
        // state initialization
        if(!Data.IsOptionalObjective || !Data.HideDescription || !_isRevive)
        {
            m_result = InitialResult;
            VisualTrackerState = InitialVisualTrackerState;
            m_visualSummaryState = InitialVisualSummaryState;

            if(_isRevive)
            {
                IsActive = true;
            }
        }

        // prepare data for notifications purpose
        if(!_isRevive)
        {
            // On first start the challenge result is primed silently, recording success or failure
            // without callbacks or messages.
            UpdateChallengeSuccess(true);
        }
        
        UpdateDescription();
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        Register(this);
        PrepareRawDescriptions();
        m_phaseEndMessage = Data.PhaseCompletedMessage;
    }

    public void PrepareRawDescriptions()
    {
        // Description fields that hold an integer are localization ids, and any other text is
        // shown with a NO LOCA: prefix. For example, "123" loads string 123, and "Reach the gate"
        // becomes "NO LOCA: Reach the gate".
        int descriptionIndex;
        if (int.TryParse(Data.Description, out descriptionIndex))
        {
            string loca = LocalizationManager.Instance.GetRaw((StringId) descriptionIndex);
            RawDescription = loca;
        }
        else
        {
            RawDescription = "NO LOCA: " + Data.Description;
        }

        int shortDescriptionIndex;
        if (int.TryParse(Data.ShortDescription, out shortDescriptionIndex))
        {
            string loca = LocalizationManager.Instance.GetRaw((StringId) shortDescriptionIndex);
            RawShortDescription = loca;
        }
        else
        {
            RawShortDescription = "NO LOCA: " + Data.ShortDescription;
        }

        // The secondary description stays empty for ids of zero or below and for a null or empty
        // field.
        RawSecondaryDescription = String.Empty;
        int secondaryDescriptionIndex;
        if (int.TryParse(Data.SecondaryDescription, out secondaryDescriptionIndex))
        {
            if (secondaryDescriptionIndex > 0)
            {
                string loca = LocalizationManager.Instance.GetRaw((StringId) secondaryDescriptionIndex);
                RawSecondaryDescription = loca;
            }
        }
        else
        {
            if (!String.IsNullOrEmpty(Data.SecondaryDescription))
            {
                RawSecondaryDescription = "NO LOCA: " + Data.SecondaryDescription;
            }
        }
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();
        
        OnSuccess = (MissionMonoBehaviour) GetMissionObject(ObjectiveData.OnSuccessId);
        OnFail = (MissionMonoBehaviour) GetMissionObject(ObjectiveData.OnFailId);
    }

    /// <summary>
    /// Builds one line per entity, joined by newlines; for example, two entities named A and B give
    /// "[0] A\n[1] B". Entries that are null or not a MissionMonoBehaviour render as "- null -".
    /// </summary>
    protected static string FormatEntityList(List<IMissionEntity> _missionEntities)
    {
        string result = string.Empty;

        if (_missionEntities == null)
        {
            return result;
        }

        for (int i = 0; i < _missionEntities.Count; ++i)
        {
            if (i > 0)
            {
                result += "\n";
            }

            string line = FormatEntity(_missionEntities[i] as MissionMonoBehaviour, i);
            result += line;
        }
        return result;
    }

    protected static string FormatEntity(MissionMonoBehaviour _missionEntity, int _index)
    {
        if(_missionEntity == null)
        {
            return "- null -";
        }
        return string.Format("[{0}] {1}", _index, _missionEntity.name);
    }

    public BBList<UnityEngine.Vector3> TargetPositions
    {
        get { return m_targetPositions; }
    }

    protected bool ShowNotificationsOnShutdown{ get; private set; }

    /// <summary>
    /// Ids equal to -2L are skipped unless _allowEmpty is set, in which case each adds a null
    /// entry; other ids that do not resolve to T are dropped. For example, [5, -2, 7] with 7
    /// unresolved gives [entity5] normally and [entity5, null] when empty entries are allowed.
    /// </summary>
    protected List<T> ReadMissionEntities<T>(IList<long> _targets, bool _allowEmpty = false)
        where T : class, IMissionBase
    {
        BBList<T> result = new BBList<T>(_targets.Count);
        for (int i = 0; i < _targets.Count; ++i)
        {
            long targetId = _targets[i];
            bool isPlaceHolder = targetId != -2L;

            if (!_allowEmpty && !isPlaceHolder)
            {
                continue;
            }

            T entity = null;
            if (isPlaceHolder)
            {
                entity = ReadMissionEntity<T>(targetId);
                if (entity == null)
                {
                    // this is necessary for dependencies to be accurately evaluated,
                    // for example to spawn the Sollux navigator at the right time.
                    continue;
                }
            }

            result.Add(entity);
        }

        return result;
    }

    /// <summary>
    /// Returns default for -2L or for objects that are not of type T. An NPC spawn additionally
    /// receives rolled name and portrait name ids from the mission goals when its type guid has a
    /// rolled name.
    /// </summary>
    protected T ReadMissionEntity<T>(long _id) where T : IMissionBase
    {
        if (_id == -2L)
        {
            return default(T);
        }

        var obj = GetMissionObject(_id);
        if (!(obj is T))
        {
            return default(T);
        }

        T result = (T) obj;

        if (result is MissionNpcSpawn)
        {
            MissionNpcSpawn missionNpcSpawn = (result as MissionNpcSpawn);
            string guid = missionNpcSpawn.Data.TypeGuid;
            if (MissionMetaDataManager.IsAvailable && MissionMetaDataManager.Instance.MissionGoals.RolledNames.ContainsKey(guid))
            {
                int loca = MissionMetaDataManager.Instance.MissionGoals.RolledNames[guid];
                missionNpcSpawn.RolledNameLocaId = loca;
                int portraitLoca = MissionMetaDataManager.Instance.MissionGoals.RolledPortraitNames[guid];
                missionNpcSpawn.RolledPortraitNameLocaId = portraitLoca;
            }
        }

        return result;
    }
}
