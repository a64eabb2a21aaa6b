/*
 * Skill payload that carries an EntityId and can be compared for equality with other skill
 * payloads.
 */
using System;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEntityIdSkillPayload : ISkillPayload, IEquatable<ISkillPayload>
	{
		EntityId Id { get; }
	}
}
