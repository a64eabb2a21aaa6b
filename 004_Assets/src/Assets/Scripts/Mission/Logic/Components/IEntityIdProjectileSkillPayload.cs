/*
 * Skill payload identified by an entity id that also exposes the Projectile it refers to.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEntityIdProjectileSkillPayload : ISkillPayload, IEntityIdSkillPayload, System.IEquatable<ISkillPayload>
	{
		Projectile Projectile { get; }
	}
}
