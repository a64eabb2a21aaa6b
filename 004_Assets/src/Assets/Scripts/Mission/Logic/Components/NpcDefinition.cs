/*
 * Typed definition component for NPCs. On attach, it applies the definition's run speed override
 * to the game object's AnimationController. Definition must be set and an AnimationController must
 * be present before Attach, because Attach reads both directly.
 */
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic.Entities;
using AcierProtocol;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class NpcDefinition : CharacterDefinition
	{
		public NpcDefinition(IEntity _entity) : base(_entity)
		{
		}

		public new INpcDefinition Definition
		{
			get { return (INpcDefinition) base.Definition; }
			set { base.Definition = value; }
		}

		public override void Attach(EntityWrapperComponent _wrapperComponent)
		{
			base.Attach(_wrapperComponent);

			AnimationController animationController = GameEntity.GameObject.GetComponent<AnimationController>();
			animationController.OverrideSpeedFactor(EMovementSpeed.Run, Definition.RunSpeedOverwrite);
		}
	}
}
