/*
 * Creates one instance of each NPC action group from the same NpcTreeHolder, exposes each through
 * a read-only property, and also keeps them in an array so that Prepare can hand runtime data to
 * every group in a single call.
 */
using Assets.Scripts.Mission.AI.NpcBehavior;

namespace Assets.Scripts.Mission.AI.Actions
{
	public class ActionsContainer
	{
		/// <summary>
		/// Holds the same instances that the properties return, so preparing through this array
		/// prepares exactly the objects that callers use.
		/// </summary>
		private readonly NpcBehaviorComponent[] m_allActionConditions;

		public ActionsContainer(NpcTreeHolder _npcTreeHolder)
		{
			ChaseActions = new ChaseActions(_npcTreeHolder);
			RangedCombatActions = new RangedCombatActions(_npcTreeHolder);
			MissionActions = new MissionActions(_npcTreeHolder);
			PatrolActions = new PatrolActions(_npcTreeHolder);
			ReactOnTargetActions = new ReactOnTargetActions(_npcTreeHolder);
			SidetrackedActions = new SidetrackedActions(_npcTreeHolder);
			FleeActions = new FleeActions(_npcTreeHolder);
			CourtesanActions = new CourtesanActions(_npcTreeHolder);
			MiscActions = new MiscActions(_npcTreeHolder);

			// This is filled only after every property has been assigned; building it earlier
			// would store null references.
			m_allActionConditions = new NpcBehaviorComponent[]
				{
					ChaseActions,
					RangedCombatActions,
					MissionActions,
					PatrolActions,
					ReactOnTargetActions,
					SidetrackedActions,
					FleeActions,
					CourtesanActions,
					MiscActions
				};
		}

		public ChaseActions ChaseActions { get; private set; }
		public RangedCombatActions RangedCombatActions { get; private set; }
		public PatrolActions PatrolActions { get; private set; }
		public SidetrackedActions SidetrackedActions { get; private set; }
		public MissionActions MissionActions { get; private set; }
		public ReactOnTargetActions ReactOnTargetActions { get; private set; }
		public FleeActions FleeActions { get; private set; }
		public CourtesanActions CourtesanActions { get; private set; }
		public MiscActions MiscActions { get; private set; }

		public void Prepare(NpcRuntimeData _runtimeData)
		{
			// Groups are prepared in array order, from ChaseActions first to MiscActions last.
			for (int i = 0, length = m_allActionConditions.Length; i < length; i++)
			{
				NpcBehaviorComponent actionCondition = m_allActionConditions[i];
				actionCondition.Prepare(_runtimeData);
			}
		}
	}
}
