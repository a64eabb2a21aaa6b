/*
 * Narrows the character definition component to the avatar definition type. The getter casts
 * whatever CharacterDefinition holds, so a non-avatar value stored through the base property
 * throws InvalidCastException when read here.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class AvatarDefinition : CharacterDefinition
	{
		public AvatarDefinition(IEntity _entity) : base(_entity)
		{
		}

		public new Assets.Scripts.Mission.Definitions.AvatarData.AvatarDefinition Definition
		{
			get { return (Assets.Scripts.Mission.Definitions.AvatarData.AvatarDefinition) base.Definition; }
			set { base.Definition = value; }
		}
	}
}
