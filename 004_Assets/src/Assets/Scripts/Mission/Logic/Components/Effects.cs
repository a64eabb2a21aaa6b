/*
 * Forwards named effect events to an EffectController found on the entity's game object at attach
 * time. Attach relinks the controller's bones and resets it. Unregistering and detaching reset the
 * controller again and drop the reference, after which the three forwarding methods do nothing.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Engine;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class Effects : Component
	{
		private EffectController m_effectController;

		public Effects(IEntity _entity) : base(_entity)
		{
		}

		public override int Priority
		{
			get { return (int)LogicConstants.ComponentPriorities.Effect; }
		}

		public override void Attach(EntityWrapperComponent _wrapperComponent)
		{
			base.Attach(_wrapperComponent);

            m_effectController = GameEntity.GameObject.GetComponentLimitedRecursive<EffectController>(1, 0);
			// Unity's bool conversion is false when no controller was found and also when it has
			// been destroyed. An entity without effects therefore attaches without error, and the
			// triggers then become no-ops.
			if (m_effectController)
			{
				m_effectController.RelinkBones();
				m_effectController.Reset();
			}
		}

		public override void OnUnregistered()
		{
			if (m_effectController != null)
				m_effectController.Reset();

			m_effectController = null;

			base.OnUnregistered();
		}

		public override void Detach()
		{
			if (m_effectController != null)
				m_effectController.Reset();

			m_effectController = null;

			base.Detach();
		}

		public void OnEffectTrigger(string _name)
		{
			if (m_effectController)
				m_effectController.OnEffectTrigger(_name);
		}

		public void OnEffectOn(string _name)
		{
			if (m_effectController)
				m_effectController.OnEffectOn(_name);
		}

		public void OnEffectOff(string _name)
		{
			if (m_effectController)
				m_effectController.OnEffectOff(_name);
		}
	}
}
