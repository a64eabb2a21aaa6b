/*
 * Wraps a skill id string; plain strings convert to it implicitly.
 */
namespace Assets.Scripts.UI.Types
{
	public class UISkillId : UIStringType
	{
		public static implicit operator UISkillId(string _value)
		{
			return new UISkillId(_value);
		}

		public UISkillId(string _id)
			: base(_id)
		{
		}
	}
}
