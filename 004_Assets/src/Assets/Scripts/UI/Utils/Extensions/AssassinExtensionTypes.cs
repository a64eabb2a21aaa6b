/*
 * Plain data holders for assassin UI values. SkillData describes one skill slot built by
 * GetSkills, TrainingCost is filled by GetTrainingTimeSeconds and its module adjustment, and
 * AssassinSummary is filled by GetSummary.
 */
using AcierProtocol;
using Assets.Scripts.UI.Types;

namespace Assets.Scripts.UI.Utils.Extensions
{
	public class SkillData
	{
		public Assassin.EClassTypeId AvatarType;

		public int Level;

		public AssassinSkillInTraining.SkillType SkillType;

		public bool Locked;

		public UISkillId SkillId;

		public int TierId;

		/// <summary>
		/// True only when SkillType is Active; it is derived, not stored.
		/// </summary>
		public bool Active
		{
			get
			{
				return SkillType == AssassinSkillInTraining.SkillType.Active;
			}
		}
	}

	public class TrainingCost
	{
		public Resource[] Resources;

		/// <summary>
		/// This is -1 when no training time entry matches the spent skill points; otherwise it is
		/// the time in seconds, possibly reduced by a module.
		/// </summary>
		public long Seconds;

		public float SpeedUpPart;

		/// <summary>
		/// Holds the module's raw percent effect value, not the derived 1 + percent / 100 factor.
		/// </summary>
		public float ModuleFactor;

		/// <summary>
		/// Remaining module time in seconds, or long.MaxValue for a mission-based module.
		/// </summary>
		public long ModuleDuration;

		public long NormalDuration;
	}

	public sealed class AssassinSummary
	{
		public float Health;

		public float Damage;

		public float Armour;

		public int Power;
	}
}
