/*
 * A plain data holder with two public string fields, a GUID and a name.
 */
using FensaZa.Communication;

namespace Assets.Scripts.Network.Model {
	public class SAvatarSkillDefinition {
		public string m_Guid;
		public string m_Name;
	}
}
