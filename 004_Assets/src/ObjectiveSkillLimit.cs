/*
 * Fails the objective when the player's use count of one skill rises above a configured limit or,
 * with Invert, while the count is below it. OnActivate resolves the skill name from the data into
 * SkillType. Each active frame then reads, from the mission result, the usage count of the
 * player's buffed version of that skill into Value, which raises ValueChanged when it changes. The
 * objective starts fulfilled, and in this class it completes only on failure. GetStringMapper
 * exposes the count and limit to description texts, and the fail message inserts the skill's
 * localized name.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI.LogicInterface;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;


/// <summary>
/// Objective: Limit the usage of a skill
/// </summary>
public class ObjectiveSkillLimit : ObjectiveBase<ObjectiveSkillLimitData>, IObjectiveValue
{
    /// <summary>
    /// Mirrors Data.SkillName, which OnPostRead copies here after the data is read.
    /// </summary>
    [Skill]
    public string Skill;

    /// <summary>
    /// Assigned in OnActivate, so ShowFailMessage and FrameUpdateImpl depend on activation having
    /// happened first.
    /// </summary>
    private Enum<SkillTypes> SkillType;

    public event ValueChangedDelegate ValueChanged;

    /// <summary>
    /// Backing field for Value. It is reset to 0 on activation without raising ValueChanged.
    /// </summary>
    private int m_value;

    private ObjectiveSkillLimit() {}

    protected override void ShowFailMessage()
    {
        base.ShowFailMessage();
        // The failwarning_noskill key is filled with the localized name from the skill's
        // definition, so the message can name the skill.
        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7743, ETextAnnotationMode.MessageOpen, -1, new StringMapper()
        {
            { "failwarning_noskill", LocalizationManager.Instance.Get( (StringId) Helpers.GetDefinition( SkillType ).NameLocaKey.Key )},
        });
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        // Starts shown as fulfilled, since the objective can only turn into a failure.
        get { return Mission.EProgressState.Fulfilled; }
    }

    protected override bool InitialVisualSummaryState
    {
        get { return true; }
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Mission.EObjectiveResult.Undefined; }
    }

    public override void OnActivate()
    {
        base.OnActivate();
        SkillType = new Enum<SkillTypes>( Data.SkillName );

        m_value = 0;
    }

    public override void FrameUpdateImpl()
    {
        if( !IsActive )
        {
            return;
        }

        // Only do updates if player is available:
        if( LogicMain.PlayerEntity == null )
        {
            return;
        }

        // The count is looked up by the type name of the buffed skill definition, not by
        // Data.SkillName directly.
        Value = LogicMain.MissionResult.GetSkillUsageCount( LogicMain.PlayerEntity.Skills.GetBuffedSkillDefinition( SkillType ).Type.Name );
        // With Invert the limit is a minimum: for Limit 3, a Value of 2 fails.
        if (Data.Invert)
        {
            if (Value < Data.Limit)
            {
                VisualTrackerState = Mission.EProgressState.Failed;
                Result             = Mission.EObjectiveResult.Failed;

                VisualSummaryState = false;
                Complete();
            }
        }
        else if (Value > Data.Limit)
        {
            // Without Invert the limit is a maximum: for Limit 3, a Value of 4 fails and exactly 3
            // is allowed.
            VisualTrackerState = Mission.EProgressState.Failed;
            Result             = Mission.EObjectiveResult.Failed;

            VisualSummaryState = false;
            Complete();
        }
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Ugly workaround:
        Skill = Data.SkillName;
    }

    public override StringMapper GetStringMapper()
    {
        var stringMapper = base.GetStringMapper();
        // For Limit 3, the entries are limit+1 = 4 and limit-1 = 2, so texts can quote
        // neighbouring counts.
        stringMapper.Add("current", Value);
        stringMapper.Add("limit", Data.Limit);
        // Increase limit by 1:
        stringMapper.Add("limit+1", Data.Limit + 1);
        // Decrease limit by 1:
        stringMapper.Add("limit-1", Data.Limit - 1);
        // New style number values:
        stringMapper.Add("count", Data.Limit);
        return stringMapper;
    }

    protected virtual void OnValueChanged()
    {
        // The delegate is copied to a local before the null check, so the check and the call use
        // the same handler.
        var handler = ValueChanged;
        if (handler != null)
            handler();
    }

    public int Value
    {
        get { return m_value; }
        protected set
        {
            // Unchanged values return early, so ValueChanged fires only on real changes.
            if (m_value == value)
            {
                return;
            }
            m_value = value;
            OnValueChanged();
        }
    }
}
