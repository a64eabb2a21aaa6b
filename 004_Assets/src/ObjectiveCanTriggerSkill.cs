/*
 * Objective that completes as soon as the logic interface reports that the configured skill can be
 * triggered on the selected entity. The skill type is parsed from the data's skill name, is
 * Invalid when that name is empty, and is parsed again after reading.
 */
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions.Mission.Data;


public class ObjectiveCanTriggerSkill : ObjectiveBase<ObjectiveCanTriggerSkillData>
{
	[Skill]
	public string Skill;
	private Enum<SkillTypes> m_skillType;

	private ObjectiveCanTriggerSkill()
	{
		m_skillType = string.IsNullOrEmpty(Data.SkillName) ? Enum<SkillTypes>.Invalid : new Enum<SkillTypes>(Data.SkillName);
	}

	protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.InProgress; } }
	protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }
	protected override bool InitialVisualSummaryState { get { return false; } }

	public override void FrameUpdateImpl()
	{
		if (!IsActive)
		{
			return;
		}
		if (LogicMain.PlayerEntity == null)
		{
			return;
		}

		ESkillAvailabilityFlags eMissingRequirements;
		// Polled every active frame while a player entity exists; the first true result fulfills
		// all three states and completes the objective.
		if (LogicMain.LogicInterface.CanBeTriggeredOnSelectedEntity(m_skillType, out eMissingRequirements))
		{
			VisualTrackerState = Mission.EProgressState.Fulfilled;
			Result = Mission.EObjectiveResult.Fulfilled;
			VisualSummaryState = true;

			Complete();
		}
	}

	public override void OnPostRead(MissionBaseData _nodeData)
	{
		base.OnPostRead(_nodeData);
		// Skill mirrors the data's name before the type is rebuilt from it.
		Skill = Data.SkillName;

		m_skillType = string.IsNullOrEmpty(Skill) ? Enum<SkillTypes>.Invalid : new Enum<SkillTypes>(Skill);
	}
}
