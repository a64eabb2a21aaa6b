/*
 * Gives character definition components a typed view of the shared EntityDefinition slot. Reads
 * cast it to ICharacterDefinition and writes store it unchanged, so subclasses that hide
 * Definition still share one value.
 */
using static Assets.Scripts.Mission.Definitions.CharacterData;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Components
{
	public abstract class CharacterDefinition : Definition
	{
		protected CharacterDefinition(IEntity _entity) : base(_entity)
		{
		}

		public ICharacterDefinition Definition
		{
			get { return (ICharacterDefinition) EntityDefinition; }
			set { EntityDefinition = value; }
		}
	}
}
