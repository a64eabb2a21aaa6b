using System;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Crowd;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Motion
{
	/// <summary>Characters on the game's humanoid prefab (agent, animator with the bundle's controller, the animation layer) and the entity wrapper.</summary>
	[Collection("Engine")]
	public class MotionTests : HumanoidScene
	{
		[Fact]
		public void TheSceneLoadPreloadsTheHumanoidWhoseAnimatorStartsInTheStateGraphsIdle()
		{
			GameObject go = Body(new PlayerCharacter(), Vector3.zero);
			Frames(1);
			var controller = go.GetComponent<AnimationController>();
			Assert.True(controller.StateMachine.GetCurrentStateMachine().CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_HighLowProfileWait));
			Assert.Equal(Assets.Scripts.Animation.AnimationStateHashes.State_HighProfile_Idle_Footl.NameHash, controller.StateMachine.GetCurrentState());
			// Parameters the game has not set yet read as the controller's defaults.
			Assert.Equal(Assets.Scripts.Animation.ReactionType.Invalid, controller.Animator.GetCurrentReactionType());
		}

		[Fact]
		public void AHumanoidBuiltFromItsDefinitionWearsItsAnimatorPrefabOnItsBody()
		{
			var def = Main.Instance.GameDB.GetItem<HumanoidDef>(Main.Instance.GameDB.FindGameIdFromGuid("15c667c9-4ec9-4044-84c7-965cf31ba7d7"));
			GameObject go = Singleton<Humanoids.HumanoidFactory>.Instance.CreateHumanoidFromDefinition(def, false, null, "Npc");
			Frames(1);
			Assert.NotNull(go.GetComponent<NavMeshAgent>());
			Assert.Equal(HumanoidDef.ECharType.Male, go.GetComponent<EffectController>().CharType);
			Assert.True(go.GetComponent<AnimationController>().StateMachine.GetCurrentStateMachine().CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_HighLowProfileWait));
		}

		/// <summary>A player body, one frame old, given the move task to 5 m along x.</summary>
		private static AnimationController WalkFiveMetres(out GameObject _go)
		{
			_go = Body(new PlayerCharacter(), Vector3.zero);
			Frames(1);
			var controller = _go.GetComponent<AnimationController>();
			var path = new NavMeshPath();
			NavMesh.CalculatePath(Vector3.zero, new Vector3(5f, 0f, 0f), NavMesh.AllAreas, path);
			controller.TaskManager.CreateAnimationTaskPlayerMoveTo(path, 1f);
			return controller;
		}

		[Fact]
		public void PlayerMoveTaskTakesTheCharacterToItsDestination()
		{
			GameObject go;
			var controller = WalkFiveMetres(out go);
			Assert.Equal(AnimationTaskType.PlayerMoveTo, controller.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base));
			Frames(300);
			Assert.True(Vector3.Distance(go.transform.position, new Vector3(5f, 0f, 0f)) < 1f, go.transform.position.ToString());
			Assert.Equal(0, controller.TaskManager.GetTaskCount(AnimationTaskManager.ELayer.Base));
		}

		[Fact]
		public void CrowdNpcWalksFromOneNodeOfItsGraphToTheNext()
		{
			new GameObject("Rendering").AddComponent<Rendering>();
			var from = new CrowdGraph.CrowdNode { CenterPosition = Vector3.zero, Radius = 2f, Neighbors = { 1 }, Flows = { new CrowdGraph.CrowdNode.Flow { Direction = Vector3.right, NormalizedWeight = 1 } } };
			var to = new CrowdGraph.CrowdNode { CenterPosition = new Vector3(10f, 0f, 0f), Radius = 2f, Neighbors = { 0 }, Flows = { new CrowdGraph.CrowdNode.Flow { Direction = Vector3.left, NormalizedWeight = 1 } } };
			CrowdGraph.Instance.CrowdNodes.AddRange(new[] { from, to });
			Crowd.Instance.Initialize();
			// What the crowd manager takes from the camera each frame while a mission runs.
			Crowd.Instance.LastCameraFrustum = GeometryUtility.CalculateFrustumPlanes(new GameObject("Camera").AddComponent<Camera>());
			GameObject go = HumanoidData.GetInfo(HumanoidDef.ECharType.Male).GetPrefab();
			var npc = go.AddComponent<CrowdBehavior>();
			npc.BehaviorTreeXMLPath = "AI/BehaviorTrees/Crowd/CrowdBehavior";
			Frames(1);
			npc.Enable();
			bool randomize = CrowdSettings.RandomizeOnWarp;
			CrowdSettings.RandomizeOnWarp = false;
			try { npc.Warp(Crowd.Instance.CrowdNodes[0], from.Flows[0], from.CenterPosition); }
			finally { CrowdSettings.RandomizeOnWarp = randomize; }
			Assert.True(Until(() => Vector3.Distance(go.transform.position, to.CenterPosition) < to.Radius, 300), go.transform.position.ToString());
			// There it takes the node as its own and sets off for the next.
			Assert.True(Until(() => npc.CrowdFollowCrowdGraph.NodeData.Node == to, 30));
		}

		/// <summary>
		/// A stealth kill as PlayerMain starts it (the victim's task, then the killer's): the killer steps behind its victim and
		/// asks for the kill, its kill clip's event starts the victim's reaction, both tasks end when their animations do.
		/// </summary>
		[Fact]
		public void StealthKillFiresTheReactionEventAndTheVictimDiesAsTheKillerFinishes()
		{
			// The mission's combat controller: its settings ease the dying body onto the nav mesh.
			new GameObject("Combat").AddComponent<Assets.Scripts.Mission.Logic.CombatController>();
			var killer = Body(new PlayerCharacter(), Vector3.zero);
			var victim = Body(new PlayerCharacter(), new Vector3(0f, 0f, 3f));
			Frames(1);
			var victimController = victim.GetComponent<AnimationController>();
			victimController.TaskManager.CreateAnimationTaskAssassinateStealthTarget(killer.GetComponent<EntityWrapperComponent>().GetEntity<Character>(), victimController.Character);
			var controller = killer.GetComponent<AnimationController>();
			controller.TaskManager.CreateAnimationTaskAssassinateStealthInstigator(killer, victim);

			Assert.True(Until(() => controller.Animator.GetCurrentActionType() == Assets.Scripts.Animation.ActionType.AssassinateStealth, 60));
			Assert.Equal(new Vector3(0.1f, 0f, 2.2f), killer.transform.position);
			Assert.True(Vector3.Dot(killer.transform.forward, (victim.transform.position - killer.transform.position).normalized) > 0.99f);

			Assert.True(Until(() => victimController.StateMachine.GetCurrentStateMachineHash() == Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth.NameHash, 90));
			Assert.Equal(AnimationTaskType.AssassinateStealthInstigator, controller.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base));
			bool done = Until(() => controller.TaskManager.GetTaskCount(AnimationTaskManager.ELayer.Base) == 0 && victimController.TaskManager.GetTaskCount(AnimationTaskManager.ELayer.Base) == 0, 150);
			Assert.True(done);
			// The victim stays in its death.
			Assert.Equal(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth.NameHash, victimController.StateMachine.GetCurrentStateMachineHash());
			Assert.True(controller.StateMachine.GetCurrentStateMachine().CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_HighLowProfileWait));
		}

		[Fact]
		public void SmokeBombThrowRunsOnTheUpperBodyWhileTheCharacterWalksAndEnds()
		{
			GameObject go;
			var controller = WalkFiveMetres(out go);
			controller.TaskManager.CreateAnimationTaskThrowSmokeBomb();
			Frames(2);
			Assert.Equal(AnimationTaskType.ThrowSmokeBomb, controller.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.UpperBody));
			Assert.Equal(Assets.Scripts.Animation.ActionTypeUpperBody.ThrowSmokeBomb, controller.Animator.GetCurrentActionTypeUpperBody());
			Assert.Equal(AnimationTaskType.PlayerMoveTo, controller.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base));
			// The throw ends as its upper-body state is left.
			Assert.True(Until(() => controller.TaskManager.GetTaskCount(AnimationTaskManager.ELayer.UpperBody) == 0, 90));
			Assert.Equal(0f, controller.Animator.GetLayerWeight(1));
		}

		[Fact]
		public void StrafeDirectionChangedAndChangedBackBeforeTheUpdateWritesTheLastOne()
		{
			var go = Body(new PlayerCharacter(), Vector3.zero);
			Frames(1);
			var controller = go.GetComponent<AnimationController>();
			controller.TaskManager.CreateAnimationTaskStrafeZ(0.5f, EntityId.InvalidId);
			controller.TaskManager.CreateAnimationTaskStrafeX(1f, EntityId.InvalidId);
			controller.TaskManager.CreateAnimationTaskStrafeX(0f, EntityId.InvalidId);
			Frames(1);
			Assert.Equal(0f, controller.Animator.GetFloat(AnimatorParameters.StrafeDirectionX));
			Assert.Equal(0.5f, controller.Animator.GetFloat(AnimatorParameters.StrafeDirectionZ));
		}

		[Fact]
		public void BillboardDisabledAndEnabledAgainKeepsFacingItsTarget()
		{
			Transform target = new GameObject("Target").transform;
			target.position = new Vector3(5f, 0f, 0f);
			Billboard board = new GameObject("Billboard").AddComponent<Billboard>();
			board.Target = target;
			Assert.True(Until(() => Vector3.Dot(board.transform.forward, Vector3.right) > 0.99f, 10));
			board.enabled = false;
			Frames(1);
			board.enabled = true;
			target.position = new Vector3(0f, 0f, -5f);
			Assert.True(Until(() => Vector3.Dot(board.transform.forward, Vector3.back) > 0.99f, 10), board.transform.forward.ToString());
		}
	
		[Fact]
		public void AnimationEventOfTheClipReachesTheGameOnceWhenItsTimeIsPassed()
		{
			var go = Body(new PlayerCharacter(), Vector3.zero);
			Frames(1);
			var controller = go.GetComponent<AnimationController>();
			controller.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Movement);
			Frames(10);
			Assert.False(controller.GetRightFoot());
			Frames(10);
			Assert.True(controller.GetRightFoot());
			controller.SetRightFoot(false);
			Frames(10);
			Assert.False(controller.GetRightFoot());
		}
	}
}
