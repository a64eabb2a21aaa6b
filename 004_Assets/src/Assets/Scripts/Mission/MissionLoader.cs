/*
 * Loads the current mission into the scene as the scene loader reports its steps. At the
 * CameraCreated step, the loaded mission data becomes a GameObject tree under a shared root. Every
 * mission behaviour in that tree then gets OnReadCompleted and, after that, OnDeserialized. A
 * MissionPhase is then built from the resulting MissionRoot, and a failure at this step quits the
 * application. At AllDone, listeners of OnMissionLoaded are told the mission is ready unless the
 * build disables logic start. Destroy tears down the behaviour tree service, the phase and the
 * whole root.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission.AI.System;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using SerializedNode = Assets.Scripts.Network.Missions.Mission.Serialization.SerializedNode;
using SerializedNodeComponent = Assets.Scripts.Network.Missions.Mission.Serialization.SerializedNodeComponent;
using Assets.Scripts.UI.Utils;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission
{
	public class MissionLoader
	{
		public delegate void MissionChangedDelegate(MissionLoader _sender);

		/// <summary>
		/// Set from the MissionRoot component on the built tree's top object, only after every
		/// behaviour deserialized successfully; Destroy clears it.
		/// </summary>
		public MissionRoot MissionMain { get; private set; }

		/// <summary>
		/// Created by InitializeMission from MissionMain, so it exists only after a successful
		/// deserialization.
		/// </summary>
		public MissionPhase State { get; private set; }

		/// <summary>
		/// Parent of the built mission tree; created on first load, reused while set, and cleared
		/// by Destroy.
		/// </summary>
		public GameObject Root { get; private set; }

		public event MissionChangedDelegate OnMissionLoaded;

		/// <summary>
		/// Only the CameraCreated and AllDone steps do work; any other step only opens and closes
		/// the profiling sample.
		/// </summary>
		public void OnSceneLoaderStep(SceneLoader.ELoadingStep _step)
		{
			bool quit = false;
			Profiling.Start("MissionLoader::OnSceneLoaderStep");
			switch (_step)
			{
			case SceneLoader.ELoadingStep.CameraCreated:
				// InitializeMission runs only on success, because MissionPhase is built from
				// MissionMain, which is assigned only at the end of a successful deserialization.
				if (!DeserializeCurrentMission())
				{
					quit = true;
				}
				else
				{
					InitializeMission();
				}
				break;
			case SceneLoader.ELoadingStep.AllDone:
				// When the build definition disables logic start, the mission stays loaded but no
				// listener is notified.
				if (!Main.Instance.BuildDefinition.DontStartLogic)
				{
					InvokeOnMissionLoaded();
				}
				// With low-quality asset bundles, a logo object is found by name and destroyed if
				// the scene has one.
				if (Main.Instance.Startup.Quality == EQualityAssetBundle.Low)
				{
					GameObject gameObject = GameObject.Find("TurbulentLogo");
					if (gameObject != null)
					{
						GameObject.Destroy(gameObject);
					}
				}
				break;
			}
			Profiling.Stop();
			// Quitting is deferred to here so the profiling sample opened above is closed first.
			if (quit)
			{
				UIUtil.QuitApplication();
			}
		}

		/// <summary>
		/// Turns _root into a move-to-bench tap trigger running from _start's transform to _end's,
		/// and gives it a BoxCollider.
		/// </summary>
		public void AddTappedMesh(GameObject _root, GameObject _start, GameObject _end)
		{
			_root.AddComponentIfNotExist<BoxCollider>();
			TappedMesh tappedMesh = _root.AddComponentIfNotExist<TappedMesh>();
			tappedMesh.Type = TappedMesh.eTriggerType.MoveToBench;
			tappedMesh.Data.mStart = _start.transform;
			tappedMesh.Data.mEnd = _end.transform;
		}

		/// <summary>
		/// Returns false without touching the scene when the loader holds no mission data. It also
		/// returns false, with the tree already built, when any behaviour rejects OnDeserialized. A
		/// true result means MissionMain is set and carries an ObjectiveStayAlive.
		/// </summary>
		private bool DeserializeCurrentMission()
		{
			MissionLoaderProvider.ResultData loadedMissionData = Main.Instance.SceneLoader.LoadedMissionData;
			if (loadedMissionData == null)
			{
				return false;
			}
			Profiling.Start("MissionLoader::DeserializeCurrentMission");
			if (Root == null)
			{
				Root = new GameObject("MissionRoot");
			}
			SetupEnvironment();
			// The upscaler is attached to the main camera only outside VR and is sized from the
			// camera's current pixel width and height.
			if (Main.Instance.Startup.QualitySettings.downScaling && !Main.Instance.VrEnabled)
			{
				global::UnityEngine.Camera main = global::UnityEngine.Camera.main;
				RenderingUpscaler renderingUpscaler = main.gameObject.AddComponent<RenderingUpscaler>();
				renderingUpscaler.SetupLowResRenderTarget(main.pixelWidth, main.pixelHeight);
			}
			SerializedNode missionNode = loadedMissionData.MissionNode;
			bool isEliteMission = loadedMissionData.IsEliteMission;
			// The elite flag is passed down so that elite-only objectives are dropped when
			// building a normal mission.
			GameObject result = BuildTreeInternal(missionNode, Root, isEliteMission);
			// Goals are handed over after the tree is built but before the read-completed pass.
			if (loadedMissionData.MissionGoals != null)
			{
				MissionMetaDataManager.Instance.SetMissionGoals(loadedMissionData.MissionGoals, loadedMissionData.IsEliteMission);
			}
			BuildTreeReadCompleted(result);
			MissionMonoBehaviour[] componentsInChildren = result.GetComponentsInChildren<MissionMonoBehaviour>();
			// The behaviour tree service is initialized after the read-completed pass and before
			// any OnDeserialized call.
			Singleton<BehaviorTreeService>.Initialize();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				// The first behaviour that fails ends the loop, so later behaviours are never
				// deserialized. The profiling sample is closed and dumped on this early path as
				// well.
				if (!componentsInChildren[i].OnDeserialized())
				{
					Profiling.Stop();
					Profiling.DumpLastFrame();
					return false;
				}
			}
			MissionMain = result.GetComponent<MissionRoot>();
			// An ObjectiveStayAlive is added to the root only when the tree did not already put
			// one there.
			if (MissionMain.gameObject.GetComponent<ObjectiveStayAlive>() == null)
			{
				MissionMain.gameObject.AddComponent<ObjectiveStayAlive>();
			}
			Profiling.Stop();
			Profiling.DumpLastFrame();
			return true;
		}

		/// <summary>
		/// Builds a subtree under _root and runs the read-completed pass on it. It skips the
		/// behaviour-tree setup, the OnDeserialized pass and the goal handling that a full mission
		/// load does.
		/// </summary>
		public static void BuildTree(SerializedNode _serializedNode, GameObject _root, bool _isElite)
		{
			GameObject result = BuildTreeInternal(_serializedNode, _root, _isElite);
			BuildTreeReadCompleted(result);
		}

		private static void BuildTreeReadCompleted(GameObject result)
		{
			Profiling.Start("MissionLoader::BuildTreeReadCompleted");
			MissionMonoBehaviour[] componentsInChildren = result.GetComponentsInChildren<MissionMonoBehaviour>();
			foreach (MissionMonoBehaviour missionMonoBehaviour in componentsInChildren)
			{
				missionMonoBehaviour.OnReadCompleted();
			}
			Profiling.Stop();
		}

		/// <summary>
		/// Mirrors serialized nodes into GameObjects depth first: the node's object, then its
		/// components in serialized order, then each child built fully before the next one.
		/// Position and angles are set before parenting, and assigning transform.parent keeps the
		/// world pose, so the serialized values act as world coordinates.
		/// </summary>
		private static GameObject BuildTreeInternal(SerializedNode _serializedNode, GameObject _root, bool _isElite)
		{
			Profiling.Start("MissionLoader::BuildTreeInternal");
			Profiling.Start("Creating GO");
			GameObject gameObject = new GameObject(_serializedNode.Name);
			gameObject.transform.position = new Vector3(_serializedNode.PositionX, _serializedNode.PositionY, _serializedNode.PositionZ);
			gameObject.transform.eulerAngles = new Vector3(_serializedNode.EulerAnglesX, _serializedNode.EulerAnglesY, _serializedNode.EulerAnglesZ);
			gameObject.transform.parent = _root.transform;
			Profiling.Stop();
			int count = _serializedNode.Components.Count;
			for (int i = 0; i < count; i++)
			{
				SerializedNodeComponent serializedNodeComponent = _serializedNode.Components[i];
				ObjectiveBaseData objectiveBaseData = serializedNodeComponent.NodeData as ObjectiveBaseData;
				// Elite objectives are skipped on a normal mission; non-objective data and elite
				// missions keep every component.
				if (objectiveBaseData != null && objectiveBaseData.IsEliteObjective && !_isElite)
				{
					continue;
				}
				Profiling.Start("Add Cmp: {0}", float.MaxValue, serializedNodeComponent.ComponentType);
				// The component type is resolved from its serialized type name and must implement
				// IMissionBase for the cast. OnPostRead then receives that component's own node
				// data.
				Assets.Scripts.Mission.Mission.Interfaces.IMissionBase missionBase = (Assets.Scripts.Mission.Mission.Interfaces.IMissionBase)gameObject.AddComponent(System.Type.GetType(serializedNodeComponent.ComponentType));
				Profiling.Stop();
				Profiling.Start("PostRead: {0}", float.MaxValue, serializedNodeComponent.ComponentType);
				missionBase.OnPostRead(serializedNodeComponent.NodeData);
				Profiling.Stop();
			}
			// The outer sample closes before recursing, so each child opens its own top-level
			// sample instead of nesting.
			Profiling.Stop();
			count = _serializedNode.Children.Count;
			for (int j = 0; j < count; j++)
			{
				SerializedNode serializedNode = _serializedNode.Children[j];
				BuildTreeInternal(serializedNode, gameObject, _isElite);
			}
			return gameObject;
		}

		private void InitializeMission()
		{
			Profiling.Start("m_missionLoader::InitializeMission()");
			State = new MissionPhase(MissionMain);
			Profiling.Stop();
		}

		private void InvokeOnMissionLoaded()
		{
			Profiling.Start("MissionLoader::InvokeOnMissionLoaded");
			// The event is copied to a local before the null check, so the call uses one snapshot
			// of the subscribers.
			MissionChangedDelegate onMissionLoaded = this.OnMissionLoaded;
			if (onMissionLoaded != null)
			{
				onMissionLoaded(this);
			}
			Profiling.Stop();
		}

		/// <summary>
		/// Places a Bench prefab under _bench at the Icon child's position. Both the original and
		/// the instance become move-to-bench triggers from the Direction child to the SitPlace B
		/// child.
		/// </summary>
		private void SetupBench(GameObject _bench)
		{
			if (_bench == null)
			{
				return;
			}
			GameObject icon = _bench.FindChildByName("Icon");
			GameObject direction = _bench.FindChildByName("Direction");
			GameObject sitPlace = _bench.FindChildByName("SitPlace B");
			GameObject benchInstance = Helpers.Instantiate("Bench", false);
			AddTappedMesh(_bench, direction, sitPlace);
			benchInstance.transform.parent = _bench.transform;
			benchInstance.transform.position = icon.transform.position;
			AddTappedMesh(benchInstance, direction, sitPlace);
			benchInstance.layer = global::SharedBaseLib.System.Layers.InteractorsLayer;
			benchInstance.tag = "Interactable";
		}

		private void SetupEnvironment()
		{
			SetupInteractors();
		}

		private void SetupInteractors()
		{
		}

		/// <summary>
		/// Requires State, which means a successful load must have happened. The behaviour tree
		/// service shuts down before the phase and the scene objects are removed.
		/// </summary>
		public void Destroy()
		{
			Singleton<BehaviorTreeService>.Shutdown();
			State.Destroy();
			State = null;
			// Destroying Root removes the whole mission tree beneath it, and the next load creates
			// a fresh root.
			UnityEngine.Object.Destroy(Root);
			MissionMain = null;
			Root = null;
		}
	}
}
