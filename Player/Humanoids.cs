// The game's humanoid prefabs (the AnimatorDefs' animator prefabs in the animators bundle, GameDB/Animators.xml) and the body the HumanoidDefs name, as the host gives them: what the prefabs hold, built in code (prefabs are not written as files).
using System.Collections.Generic;
using Database;
using UnityEngine;

namespace Player
{
	public static class Humanoids
	{
		/// <summary>The animators bundle's controller (Bundles/animators/humanoid.controller); the female bodies play it through an override of that name.</summary>
		public const string Controller = "humanoid";

		/// <summary>Gives the engine each AnimatorDef's prefab under its path in the bundle, and the body the HumanoidDefs name.</summary>
		public static void Add()
		{
			Prefab("Player", HumanoidDef.ECharType.Player);
			Prefab("PlayerAnimus", HumanoidDef.ECharType.Player);
			Prefab("Courtesan", HumanoidDef.ECharType.Courtesan, true);
			Prefab("Doctor", HumanoidDef.ECharType.Doctor);
			Prefab("Enemy", HumanoidDef.ECharType.Enemy);
			Prefab("Female", HumanoidDef.ECharType.Female, true);
			Prefab("Male", HumanoidDef.ECharType.Male);
			Prefab("NoncombatNpc", HumanoidDef.ECharType.Male);
			// The humanoids' body (HumanoidDef.Body; its meshes are art, blank here): the rig, with the Animator that the animator
			// prefab's settings are copied onto when a humanoid is built.
			EngineHost.Prefabs["Character/Bodies/Body"] = () =>
			{
				GameObject body = EngineHost.Prefab("Body");
				body.AddComponent<Animator>();
				Lod(body, "Body_LOD0");
				GameObject head = EngineHost.Prefab("Head");	// the rig's head bone, where the head's parts hang
				head.transform.parent = body.transform;
				head.transform.localPosition = new Vector3(0f, 1.7f, 0f);
				return body;
			};
			// The heads' base mesh (HeadDef.BaseHead, blank art): its renderer, which the factory merges into the body's.
			EngineHost.Prefabs["Character/Heads/Head"] = () =>
			{
				GameObject head = EngineHost.Prefab("Head");
				Lod(head, "Head_LOD0");
				return head;
			};
		}

		/// <summary>A level of detail's skinned renderer, with a blank mesh and material.</summary>
		static void Lod(GameObject _parent, string _name)
		{
			var lod = EngineHost.Prefab(_name).AddComponent<SkinnedMeshRenderer>();
			lod.transform.parent = _parent.transform;
			lod.sharedMesh = new Mesh { name = _name };
			lod.sharedMaterial = new Material((Shader)null) { name = _name };
		}

		static void Prefab(string _name, HumanoidDef.ECharType _type, bool _female = false)
		{
			EngineHost.Prefabs["Assets/RuntimeAssets/Character/Animators/Animator_" + _name + ".prefab"] = () => Create("Animator_" + _name, _type, _female);
		}

		/// <summary>
		/// A humanoid as the prefab holds it: its collider, body and agent, the Animator with its controller (named; the bundle that
		/// holds the prefab gives its content), the event tables of its clips, the animation layer, its effects and its voice.
		/// </summary>
		public static GameObject Create(string _name, HumanoidDef.ECharType _type, bool _female = false)
		{
			GameObject go = EngineHost.Prefab(_name);
			var capsule = go.AddComponent<CapsuleCollider>();
			capsule.height = 1.8f;
			capsule.radius = 0.3f;
			capsule.center = new Vector3(0f, 0.9f, 0f);
			go.AddComponent<Rigidbody>().isKinematic = true;
			var agent = go.AddComponent<NavMeshAgent>();
			agent.radius = 0.3f;
			agent.height = 1.8f;
			agent.speed = 3.5f;
			agent.angularSpeed = 360f;
			var controller = new RuntimeAnimatorController { name = Controller };
			go.AddComponent<Animator>().runtimeAnimatorController = _female ? new AnimatorOverrideController { name = Controller + "_female", runtimeAnimatorController = controller } : controller;
			var table = new AnimatorData();
			Scenes.Link(table, "m_motionData", new List<AnimatorData.MotionData>
			{
				// The walk cycle: the right foot takes the lead halfway.
				new AnimatorData.MotionData("walk_run_blendtreee_footl") { m_events = { new AnimatorData.Event(0.5f, AnimatorEventType.SwitchToRightFoot, 1, null) } },
				// A melee attack: the blade lands on its Hit event.
				new AnimatorData.MotionData("attack_melee") { m_events = { new AnimatorData.Event(0.4f, AnimatorEventType.Hit, 1, null) } },
				// The smoke bomb's throw: the bomb leaves the hand (its effects start).
				new AnimatorData.MotionData("ThrowSmokeBomb") { m_events = { new AnimatorData.Event(0.4f, AnimatorEventType.ReactionStart, 1, null) } },
				// The stealth kill: the victim's reaction starts as the blade goes in.
				new AnimatorData.MotionData("AssassinationStealth") { m_events = { new AnimatorData.Event(0.3f, AnimatorEventType.ReactionStart, 1, null), new AnimatorData.Event(0.9f, AnimatorEventType.CameraEnd, 2, null) } },
			});
			var index = new AnimatorDataIndex();
			Scenes.Link(index, "m_data", new List<AnimatorData> { table });
			Scenes.Link(go.AddComponent<AnimatorDataController>(), "m_dataIndex", index);
			go.AddComponent<AnimationController>();
			go.AddComponent<EffectController>().CharType = _type;
			go.AddComponent<AudioSource>();
			return go;
		}
	}
}
