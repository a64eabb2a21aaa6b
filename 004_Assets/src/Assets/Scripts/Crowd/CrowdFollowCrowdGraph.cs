/*
 * Steers one crowd agent across a graph of crowd nodes by choosing a current node and flow,
 * planning a short chain of next nodes, and turning those into speed, velocity, rotation and
 * animator speed each frame. FollowCrowdGraphUpdate runs the steps in order: UpdateClosestNode,
 * then UpdateNodePath, then FollowCrowdGraph. NodeData, Flow, NodePath and FlowDirection are the
 * state carried between frames. UpdateClosestNode takes planned steps off the front of NodePath,
 * and UpdateNodePath trims and refills it at the back. FollowCrowdGraphInit clears this state so
 * the next update searches for the closest node again.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using static CrowdGraph;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	public class CrowdFollowCrowdGraph : MonoBehaviour
	{
		[HideInInspector]
		public CrowdBehavior CrowdBehavior;
		
		/// <summary>
		/// One planned step: the node to enter and the flow drawn for that node.
		/// </summary>
		public struct NodePathStep
		{
			public CrowdNode.Flow Flow;
			public Crowd.CrowdNodeData NodeData;
		}
		
		/// <summary>
		/// Index 0 is the next node to enter, and steps after it follow on from each other.
		/// </summary>
		public BBSimpleList<NodePathStep> NodePath = new BBSimpleList<NodePathStep>();
		
		public CrowdNode.Flow Flow;
		/// <summary>
		/// The blended heading from the last frame, used as the starting point for the next frame's
		/// blend.
		/// </summary>
		public Vector3 FlowDirection;

		/// <summary>
		/// Each of these is passed as the damping argument of Damping.Damp for one steering
		/// influence in FollowCrowdGraph.
		/// </summary>
		public static float FlowFollowDamping = 2f;
		public static float FlowAnticipationTime = 1f;
		public static float FlowCenterDamping = 1f;
		public static float FlowNextDamping = .6f;
		public static float EdgeAvoidDamping = .6f;
		public static float EdgeCenterDamping = 1.5f;
		public static float PushDirectionDamping = .4f;

		/// <summary>
		/// UpdateNodePath keeps planning until the path holds this many steps or no candidate
		/// remains.
		/// </summary>
		public static int NodePathLength = 4;
		/// <summary>
		/// A planned step is cut when its DynamicWeight falls below this fraction of the current
		/// node's; with a current weight of 2.0, a step at 1.8 is under 1.9 and is cut.
		/// </summary>
		public static float CutNodePathWeightFactor = .95f;
		/// <summary>
		/// A neighbour whose weight ratio is at most this much below the best so far can still win
		/// if its angle to the flow is smaller.
		/// </summary>
		public static float NodePathMaxWeightFactorDeltaIgnored = .1f;
		
		private Crowd.CrowdNodeData m_nodeData;
		public Crowd.CrowdNodeData NodeData {
			get { 
				return m_nodeData;
			}
			// Keeps the node's Behaviors list in step with the assignment: the agent is
			// swap-removed from the old node and added to the new one. The equality check stops
			// the agent being added twice, and assigning null only detaches it.
			set {
				if(m_nodeData == value) {
					return;
				}
				if(m_nodeData != null)
				{
					BBList<CrowdBehavior> neighbours = m_nodeData.Behaviors;
					neighbours.SwapRemove(CrowdBehavior);
				}
				m_nodeData = value;
				if(m_nodeData != null)
				{
					m_nodeData.Behaviors.Add(CrowdBehavior);
					if(CrowdAvoidance.EnableCrowdAvoidance) {
						CrowdBehavior.CrowdAvoidance.UpdateNodeCache();
					}
				}
			}
		}
		
		public void OnDrawGizmosSelected()
		{
			Vector3 position = CrowdBehavior.Position;
			NavMeshAgent agent = CrowdBehavior.Agent;
			
			var startPosition = position;
			for(var i = 0; i < NodePath.Count; i++) {
				var node = NodePath[i];
				var targetPosition = node.NodeData.Node.CenterPosition;
				startPosition = targetPosition;
			}
		}
		
		
		/// <summary>
		/// FlowDirection starts at the flow's own direction, or at zero when there is no flow.
		/// </summary>
		public void Reset(Crowd.CrowdNodeData node = null, CrowdNode.Flow flow = null) {
			NodeData = node;
			Flow = flow;
			NodePath.Clear();
			FlowDirection = Flow != null ? Flow.Direction : Vector3.zero;
		}
		
		public void FollowCrowdGraphInit()
		{
			var agent = CrowdBehavior.Agent;
			agent.ResetPath();
			
			// With NodeData null, the next UpdateClosestNode runs a full closest-node search.
			NodeData = null; // Next crowd node.

			Flow = null;
			CrowdBehavior.CrowdDetectIsStuck.Reset(CrowdBehavior.Position);
			CrowdBehavior.RandomizeAvoidancePriority();
			
			// Agent speed can be overwritten by slow downs, make sure it's cleared.
			agent.speed = CrowdBehavior.BaseSpeed;
		
			NodePath.Clear();
		}
		
		/// <summary>
		/// Returns false when no node could be found, and in that case the agent is not steered
		/// this frame.
		/// </summary>
		public bool FollowCrowdGraphUpdate()
		{
			// Lookup the closest node if it changed.
			UpdateClosestNode();
			
			// Exit if we have no node to follow.
			if(NodeData == null) {
				return false;
			}

			// Resolve the next nodes we need to go to.
			UpdateNodePath();
			
			FollowCrowdGraph();
			
			return true;
		}
		
		public void UpdateNodePath() {
			var nodePath = NodePath;
			if(NodeData == null || Flow == null) {
				return;
			}
				
			var nodes = Crowd.Instance.CrowdNodes;
			var currentNodeData = NodeData;
			var currentFlow = Flow;

			// Each step is compared with NodeData, because currentNodeData is not changed inside
			// this loop. The first step that fails cuts the path from there on.
			for(var i = 0; i < nodePath.Count; i++) {
				var pathNode = nodePath[i];
				if (pathNode.NodeData.Node.DynamicWeight < (currentNodeData.Node.DynamicWeight * CutNodePathWeightFactor) // Much less weight than previous step
				 || (!currentNodeData.Flee && pathNode.NodeData.Flee) 	) // Enter a fleeing zone
				{
					// Removing from the end keeps the earlier indices valid while the loop runs.
					for(var iRm = nodePath.Count - 1; iRm >= i; --iRm)
						nodePath.RemoveAt(iRm);
					break;
				}
			}
			
			// Planning resumes from the last kept step, so a path that was not cut is only
			// extended.
			if(nodePath.Count > 0)
			{
				var cur = nodePath[nodePath.Count - 1];
				currentNodeData = cur.NodeData;
				currentFlow = cur.Flow;
			}
				
			while(nodePath.Count < NodePathLength)
			{
				Crowd.CrowdNodeData bestNode = null;
				float bestWeight = 0;
				CrowdNode.Flow bestFlow = null;
				
				var neighbors = currentNodeData.Node.Neighbors;
				float minAlpha = float.MaxValue;
				for(var iN = 0; iN < neighbors.Count; ++iN) {
					var nodeId = neighbors[iN];
					var node = nodes[nodeId];
					// A neighbour is skipped when it is already a planned step, or when it equals
					// NodeData while at least one step is planned.
					bool nodeIdMatching = false; // Check for node ids that are already in the planned path to avoid a "path back" loop.
					for(var i = 0; i < nodePath.Count; i++ ) {
						var p = nodePath[i];
						if(node == p.NodeData || node == NodeData) {
							nodeIdMatching = true;
							break;
						}
					}

					if(nodeIdMatching)
						continue;

					// The ratio of the neighbour's weight to the current weight; a current weight
					// of 2 and a neighbour weight of 3 give 1.5. The floor on the divisor stops
					// division by zero.
					var nodeWeight = (node.Node.DynamicWeight / Math.Max(currentNodeData.Node.DynamicWeight, .0001f));
					var alpha = Mathf.Abs(Vector3.Angle(currentFlow.Direction, node.Node.CenterPosition - currentNodeData.Node.CenterPosition));
					// A higher ratio always wins. A lower ratio within the tolerance wins if its
					// angle is smaller. For example, with the best at 1.5 and 40°, a neighbour at
					// 1.45 and 10° takes over, bestWeight stays 1.5 and minAlpha becomes 10.
					if(nodeWeight > bestWeight
					   || bestWeight - nodeWeight <= NodePathMaxWeightFactorDeltaIgnored && alpha < minAlpha)
					{
						minAlpha = alpha;
						bestWeight = Mathf.Max(nodeWeight, bestWeight);
						bestNode = node;
					}
				}
				
				if(bestNode == null)
					break;
				
				var bestNeighbors = bestNode.Node.Neighbors;
				List<CrowdNode.Flow> flows = bestNode.Node.Flows;
				var flowWeights = CrowdStaticCache.FlowWeights;
				
				// FlowWeights is a shared static list, so it is cleared before it holds this
				// node's cumulative weights.
				flowWeights.Clear();
				double weightAccum = 0;
				for(var iF = 0; iF < flows.Count; ++iF)
				{
					var flow = flows[iF];
					if(flow.NormalizedWeight < double.Epsilon) {
						// A zero is stored so that the list stays index-aligned with flows.
						flowWeights.Add(0);
						continue;
					}
					
					Crowd.CrowdNodeData nextCenterNode = null;
					float closestFlowAngle = float.MaxValue;
					// The flow's destination is taken to be the neighbour whose direction from
					// bestNode is closest to the flow's direction.
					for(var iN = 0; iN < bestNeighbors.Count; ++iN) {
						var nodeId = bestNeighbors[iN];
						var node = nodes[nodeId];
						if(node == bestNode)
							continue;
						var alpha = Mathf.Abs(Vector3.Angle(flow.Direction, node.Node.CenterPosition - bestNode.Node.CenterPosition));
						if(alpha < closestFlowAngle)
						{
							closestFlowAngle = alpha;
							nextCenterNode = node;
						}
					}
					
					double nextWeight = nextCenterNode != null ? nextCenterNode.Node.DynamicWeight : 0;
					double currentWeight = bestNode.Node.DynamicWeight;
					
					double deltaWeight = (nextWeight - currentWeight);
					double weight = flow.NormalizedWeight;

					// Respond to the direction of the crowd.
					double angleWeight = 1 + Math.Max(Vector3.Dot(flow.Direction, currentFlow.Direction), 0) * CrowdSettings.DirectionResponse;

					// Respond to weights of the nodes.
					double dynamicWeightScale = 1 + Math.Max(0, deltaWeight) * CrowdSettings.DynamicWeightResponse;
					
					// Respond to general trends of the crowd nodes (weights).
					weight *= angleWeight * dynamicWeightScale;
					
					weightAccum += weight;

					flowWeights.Add(weightAccum);
				}
				
				// Extract random weighted based on the computed normalized weights.
				var rand = UnityEngine.Random.value * weightAccum;
				// The first flow whose running sum reaches the draw is chosen; a draw of 0.3
				// against 0.2 and 0.7 picks the second flow.
				for(var iF = 0; iF < flows.Count; ++iF)
				{
					if (rand <= flowWeights[iF])
					{
						if(bestFlow == null)
						{
							bestFlow = flows[iF];
							break;
						}
					}
				}
				
				// If no flow is chosen, planning stops and the path stays shorter than
				// NodePathLength.
				if(bestFlow == null)
					break;
				
				var elm = new NodePathStep();
				elm.Flow = bestFlow;
				elm.NodeData = bestNode;
				nodePath.Add(elm);
				// The next loop pass plans onward from the step just added.
				currentFlow = bestFlow;
				currentNodeData = bestNode;
			}
		}
		
		private void FollowCrowdGraph()
		{
			Crowd.CrowdNodeData nextNode = null;
			if(NodePath.Count > 0)
			{
				var n = NodePath[0];
				nextNode = n.NodeData;
			}
			
			// The node of the first planned step, or null when nothing is planned.
			var node = nextNode != null ? nextNode.Node : null;
				
			if(Flow != null && NodeData != null) 
			{
				var nodeData = NodeData;
				var nodeDataNode = nodeData.Node;
				var flow = Flow;
				var flowDirection = FlowDirection;
				var position = CrowdBehavior.Position;
				var agent = CrowdBehavior.Agent;
				var animator = CrowdBehavior.Animator;
				var dt = CrowdBehavior.LocalDt;

				Vector3 targetDirection = flowDirection;

				// fleeWeight is 1 on a fleeing node. Otherwise it grows with the distance of
				// DynamicWeight from 1; for example, weight 1.2 gives 0.2 times FleeResponse,
				// clamped to at most 1. Speed then moves toward a mix of BaseSpeed and FleeSpeed.
				if(dt > float.Epsilon) {
					float fleeWeight = nodeData.Flee ? 1 : Mathf.Clamp01(Mathf.Abs(1 - nodeDataNode.DynamicWeight) * CrowdSettings.FleeResponse);
					var targetSpeed = Mathf.Lerp(CrowdBehavior.BaseSpeed, CrowdSettings.FleeSpeed, fleeWeight);
					var newSpeed = Damping.Damp(agent.speed, targetSpeed, CrowdSettings.FleeDamping, 1, dt);
					if(Mathf.Abs(newSpeed - agent.speed) > .01f) {
						agent.speed = newSpeed;
					}
				}

				// Each Damp pulls the direction toward one influence, and each one works on the
				// result of the one before it, so changing the order changes the result.
				targetDirection = Damping.Damp(targetDirection, flow.Direction, FlowFollowDamping, 1, dt);

				if (node != null)
					targetDirection = Damping.Damp(targetDirection, (node.CenterPosition - nodeDataNode.CenterPosition).normalized, FlowNextDamping, 1, dt);

				if (CrowdBehavior.CrowdReactToPush.ReactionNoticeable)
				{
					targetDirection = Damping.Damp(targetDirection, CrowdBehavior.CrowdReactToPush.ReactionDirection, PushDirectionDamping, 1, dt);
				}

				var navMeshEdgeHit = CrowdBehavior.NavMeshEdgeHit;
				// At a nav mesh edge, the direction is first pushed along the edge normal and then
				// pulled toward the current node's centre.
				if(CrowdBehavior.HasNavMeshEdgeHit) {
					targetDirection = Damping.Damp(targetDirection, navMeshEdgeHit.normal, EdgeAvoidDamping, 1, dt);
					targetDirection = Damping.Damp(targetDirection, (nodeDataNode.CenterPosition - position).normalized, EdgeCenterDamping, 1, dt);
				}
				
				// Adjust to make sure the target velocity is centered on the node.
				float followForce = Vector3.Dot((position + targetDirection * FlowAnticipationTime) - nodeDataNode.CenterPosition, flowDirection);
				// followForce is the offset, along FlowDirection, of the position one
				// FlowAnticipationTime ahead from the node centre. Steering toward the centre plus
				// targetDirection times that offset pulls the agent back toward the node's centre
				// line.
				var insideCenterPos = nodeDataNode.CenterPosition + targetDirection * followForce;
				targetDirection = Damping.Damp(targetDirection, (insideCenterPos - position).normalized, FlowCenterDamping, 1, dt);

				targetDirection.y = 0;
				targetDirection.Normalize();

				// A vertical or zero direction becomes zero after flattening, so the current
				// facing is used to give LookRotation a valid vector.
				if(targetDirection.sqrMagnitude < float.Epsilon) {
					targetDirection = CrowdBehavior.Rotation * Vector3.forward;
				}
				
				FlowDirection = targetDirection;
				CrowdBehavior.TargetRotation = Quaternion.LookRotation(targetDirection);
				Vector3 vel = targetDirection * agent.speed;

				float velocityFactor = Damping.CalculateFactor(CrowdSettings.VelocityDamping, 1, dt);
				CrowdBehavior.TargetVelocity = Vector3.Lerp(CrowdBehavior.TargetVelocity, vel, velocityFactor);
				
				if(CrowdAvoidance.EnableCrowdAvoidance) {
					CrowdBehavior.CrowdAvoidance.ApplyAvoidance(ref CrowdBehavior.TargetVelocity, ref CrowdBehavior.TargetRotation, dt);

					FlowDirection = Vector3.Lerp(FlowDirection, CrowdBehavior.TargetVelocity.normalized,
						Damping.CalculateFactor(CrowdAvoidance.FeedbackDamping, 1, dt)); // Does not pertain directly to the resulting direction of the agent, only for next iteration on placement of other agents.

					// Speed eases toward the avoided velocity's magnitude, clamped between
					// MinSpeed and FleeSpeed.
					float dampedSpeed = Mathf.Lerp(
						agent.speed,
						Mathf.Clamp(CrowdBehavior.TargetVelocity.magnitude, CrowdSettings.MinSpeed, CrowdSettings.FleeSpeed),
						Damping.CalculateFactor(CrowdAvoidance.SpeedDamping, 1, dt));
					agent.speed = dampedSpeed;
				}
				
				Vector3 dampedVelocity = Vector3.Lerp(agent.velocity, CrowdBehavior.TargetVelocity, velocityFactor);
				// The velocity is written only when it changes noticeably.
				if((agent.velocity - dampedVelocity).sqrMagnitude > float.Epsilon) 
					agent.velocity = dampedVelocity;
				
				float prevSpeed = animator.GetCurrentSpeed();
				float targetSpeed1 = Mathf.Min(agent.velocity.magnitude, agent.speed) / 6.27f;
				float dampedAnimatorSpeed = Mathf.Lerp(prevSpeed, targetSpeed1, Damping.CalculateFactor(CrowdSettings.AnimatorSpeedDamping, 1, dt));
				// The animator is updated only when its speed changes by more than .0001.
				if(Mathf.Abs(prevSpeed - dampedAnimatorSpeed) > .0001f)
					animator.SetCurrentSpeed(dampedAnimatorSpeed);
			}
		}

		public void UpdateClosestNode()
		{
			var position = CrowdBehavior.Position;
			var nodes = Crowd.Instance.CrowdNodes;
			Crowd.CrowdNodeData newNode = NodeData;
			CrowdNode.Flow newFlow = null;
			
			// The old plan belonged to no node, so it is discarded with the fresh search.
			if(NodeData == null) {
				newNode = Crowd.Instance.GetClosestNode(position);
				NodePath.Clear();
			} else if(NodePath.Count > 0) {
				var n = NodePath[0];
				// The agent moves on to the first planned step when that step is already the
				// current node, or when the agent is nearer its centre than the current centre.
				// The step's flow is reused and the step is popped.
				if(n.NodeData == NodeData || (position - n.NodeData.Node.CenterPosition).magnitude < (position - NodeData.Node.CenterPosition).magnitude) {
					newNode = n.NodeData;
					newFlow = n.Flow;
					NodePath.RemoveAt(0);
				}
			}
			else {
				// Find closest node that is reachable.
				var curNode = NodeData.Node;
				float minDist = (position - curNode.CenterPosition).magnitude;
				var nodeNeighbors = curNode.Neighbors;
				for(int i = 0; i < nodeNeighbors.Count; ++i) {
					var curNeighbor = nodes[NodeData.Node.Neighbors[i]];
					var node = curNeighbor.Node;
					float dist = (position - node.CenterPosition).magnitude;
					NavMeshHit hit = new NavMeshHit();
					// A neighbour replaces the current node only when it is closer and the
					// SafeRaycast between the agent and its centre returns false.
					if(dist < minDist && !NavigationHelper.SafeRaycast(position, node.CenterPosition, ref hit, CrowdBehavior.Agent.areaMask)) {
						minDist = dist;
						newNode = curNeighbor;
					}
				}
			}
			
			// When no node is found, all state stays unchanged.
			if(newNode == null) {
				return;
			}

			// A new flow is drawn only when the node changed or no flow is set. A flow taken from
			// a planned step skips the draw.
			if (!Equals(newNode, NodeData) || Flow == null) {
				// Find random edge of closest node.
				if(newFlow == null) {
					var weights = CrowdStaticCache.FlowWeights;
					var node = newNode.Node;
					var flows = node.Flows;
					var curNeighbors = node.Neighbors;
					weights.Clear();
					double weightAccum = 0;
					// The draw works like the one in UpdateNodePath, except that the angle bonus
					// uses the agent's facing instead of the current flow, and zero-weight flows
					// are not skipped.
					for(var iF = 0; iF < flows.Count; ++iF)
					{
						var flow = flows[iF];
						CrowdNode nextCenterNode = null;
						float closestFlowAngle = float.MaxValue;
						for(var iN = 0; iN < curNeighbors.Count; ++iN) {
							var nodeId = curNeighbors[iN];
							var neighborNode = nodes[nodeId];
							if(neighborNode == newNode)
								continue;
							var neighborCenterPos = neighborNode.Node;
							var alpha = Mathf.Abs(Vector3.Angle(flow.Direction, neighborCenterPos.CenterPosition - node.CenterPosition));
							if(alpha < closestFlowAngle)
							{
								closestFlowAngle = alpha;
								nextCenterNode = neighborCenterPos;
							}
						}
						
						double nextWeight = nextCenterNode != null ? nextCenterNode.DynamicWeight : 0;
						double currentWeight = node.DynamicWeight;
						float angleWeight;
						double deltaWeight = (nextWeight - currentWeight);
						double weight = flow.NormalizedWeight;
						
						// Maximize the closeness of the flow with the user's direction.
						// We use a linear function to maximize.
						angleWeight = 1 + Math.Max(Vector3.Dot(flow.Direction, CrowdBehavior.Rotation*Vector3.forward), 0) * CrowdSettings.DirectionResponse;

						// Respond to weights of the nodes.
						double dynamicWeightScale = 1 + Math.Max(0, deltaWeight) * CrowdSettings.DynamicWeightResponse;
						// Respond to general trends of the crowd nodes (weights).
						weight *= angleWeight * dynamicWeightScale;
						weightAccum += weight;
						weights.Add(weightAccum);
					}
					
					// Extract random weighted based on the computed normalized weights.
					var rand = UnityEngine.Random.value * weightAccum;
					for(var iF = 0; iF < flows.Count; ++iF) 
					{
						if (rand <= weights[iF]) 
						{
							if(Flow == null)
							{
								newFlow = flows[iF];
								break;
							}
						}
					}
				}
				
				// Assigning through the property also moves the agent between the nodes' Behaviors
				// lists.
				NodeData = newNode;
				Flow = newFlow;
			}
		}
	}
}
