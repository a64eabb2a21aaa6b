/*
 * Per-member record for a formation, holding the entity id, an idle flag, a target approacher and
 * the turn in which the member was last added.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Motion;

namespace Assets.Scripts.Mission.AI.Formations {
	public class MemberInfo {
		public bool m_idling;
		public EntityId m_id = EntityId.InvalidId;
		public readonly TargetApproacher m_targetApproacher = new TargetApproacher();

		public int AddTurn { get; private set; }

		public void Init(EntityId _id) {
			this.m_id = _id;
			this.m_targetApproacher.Reset();
		}

		public void UpdateAddTurn() {
			this.AddTurn = LogicMain.CurrentTurn;
		}
	}
}
