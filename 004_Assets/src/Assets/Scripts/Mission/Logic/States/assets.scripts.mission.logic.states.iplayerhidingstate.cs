/*
 * Declares FindNewTarget and ReachedTarget, the calls a greedy-area effect instance takes, each
 * with a GreedyConditionState payload.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.Core;


namespace Assets.Scripts.Mission.Logic.States
{
	public interface IGreedyAreaEffectInstance
	{
		void FindNewTarget(GreedyConditionState.Payload _payload);

		void ReachedTarget(GreedyConditionState.Payload _payload);
	}
}
