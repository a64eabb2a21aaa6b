/*
 * Holds an NPC's knowledge components. Each Create method builds its component at most once and
 * appends it to a shared list, and a component that is never created stays null. Prepare walks
 * that list in creation order and hands the runtime data to each created component.
 */
using Assets.Scripts.Mission.AI.NpcBehavior;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.Knowledge
{
	public class CharacterKnowledgeContainer
	{
		/// <summary>
		/// Holds only components that were actually created, in the order their Create methods
		/// first ran.
		/// </summary>
		private readonly BBList<NpcBehaviorComponent> m_allKnowledge;

		public TargetKnowledge TargetKnowledge { get; private set; }

		public CombatKnowledge CombatKnowledge { get; private set; }

		public CommonKnowledge CommonKnowledge { get; private set; }

		public BBList<NpcBehaviorComponent> AllKnowledge { get { return m_allKnowledge; } }
		

		public CharacterKnowledgeContainer()
		{
			m_allKnowledge = new BBList<NpcBehaviorComponent>();
		}


		public void CreateCommonKnowledge(NpcTreeHolder _npcTreeHolder)
		{
			if (CommonKnowledge == null)
			{
				CommonKnowledge = new CommonKnowledge(_npcTreeHolder);
				m_allKnowledge.Add(CommonKnowledge);
			}
		}


		public void CreateCombatKnowledge(NpcTreeHolder _npcTreeHolder)
		{
			if (CombatKnowledge == null)
			{
				CombatKnowledge = new CombatKnowledge(_npcTreeHolder);
				m_allKnowledge.Add(CombatKnowledge);
			}
		}


		public void CreateTargetKnowledge(NpcTreeHolder _npcTreeHolder)
		{
			if (TargetKnowledge == null)
			{
				TargetKnowledge = new TargetKnowledge(_npcTreeHolder);
				m_allKnowledge.Add(TargetKnowledge);
			}
		}


		/// <summary>
		/// Only components created before this call receive the runtime data.
		/// </summary>
		public void Prepare(NpcRuntimeData _runtimeData)
		{
			foreach (NpcBehaviorComponent know in m_allKnowledge)
			{
				know.Prepare(_runtimeData);
			}
		}
	}
}
