/*
 * Reveals scene fade objects one after another on a timed schedule while the objective is active,
 * playing an optional sound for each, and fulfils the objective once every scheduled entry has
 * fired. A static registry maps each AnimusObjectFade in the scene to its UniqueID. It is built by
 * scanning the scene the first time OnPostRead runs, and dropped when the mission unloads.
 * OnPostRead turns the data's ID lists into StaticEffects and HideObjects, OnActivate rewinds all
 * of them to their start state, and FrameUpdateImpl accumulates frame time to fire the entries in
 * list order.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Mission.Data;

public class ObjectiveEffectSpawner : ObjectiveBase<ObjectiveEffectSpawnerData>
{
	protected override Mission.EProgressState InitialVisualTrackerState
	{
		get
		{
			return Mission.EProgressState.InProgress;
		}
	}

	protected override bool InitialVisualSummaryState
	{
		get
		{
			return true;
		}
	}

	protected override Mission.EObjectiveResult InitialResult
	{
		get
		{
			return Mission.EObjectiveResult.Undefined;
		}
	}

	public override void OnPostRead(MissionBaseData _nodeData)
	{
		base.OnPostRead(_nodeData);
		// The registry must be filled before the lookups below, so the first instance to be read
		// triggers the scene scan.
		if (!ObjectiveEffectSpawner.s_isInitialized)
		{
			ObjectiveEffectSpawner.InitStatic();
		}
		// Both lists are rebuilt from scratch on every read, so reading again never adds entries
		// twice.
		this.StaticEffects.Clear();
		this.HideObjects.Clear();
		using (List<ObjectiveEffectSpawnerData.ObjectDelay>.Enumerator enumerator = this.Data.UniqueIds.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ObjectiveEffectSpawnerData.ObjectDelay objectDelay = enumerator.Current;
				// An ID missing from the registry still gets an entry with a null Effect, so its
				// delay and sound keep their place in the sequence.
				this.StaticEffects.Add(new ObjectiveEffectSpawner.StaticDelayData
				{
					Delay = objectDelay.DelayMs,
					SoundType = objectDelay.SoundType,
					Effect = (ObjectiveEffectSpawner.s_effects.ContainsKey(objectDelay.ID) ? ObjectiveEffectSpawner.s_effects[objectDelay.ID] : null)
				});
			}
		}
		// Unlike the schedule above, hide IDs that are not found in the registry are skipped
		// entirely.
		using (List<int>.Enumerator enumerator2 = this.Data.HideObjectIds.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				int uniqueId = enumerator2.Current;
				if (ObjectiveEffectSpawner.s_effects.ContainsKey(uniqueId))
				{
					this.HideObjects.Add(ObjectiveEffectSpawner.s_effects[uniqueId]);
				}
			}
		}
	}

	/// <summary>
	/// The flag is set and the unload handler subscribed before the scan, and OnMissionStateChanged
	/// undoes all three steps. The next mission therefore rescans its own scene.
	/// </summary>
	private static void InitStatic()
	{
		ObjectiveEffectSpawner.s_isInitialized = true;
		Singleton<MissionManager>.Instance.OnMissionStateChanged += ObjectiveEffectSpawner.OnMissionStateChanged;
		AnimusObjectFade[] objectFades = UnityEngine.Object.FindObjectsOfType<AnimusObjectFade>();
		for (int i = 0; i < objectFades.Length; i++)
		{
			ObjectiveEffectSpawner.s_effects[objectFades[i].UniqueID] = objectFades[i];
		}
	}

	/// <summary>
	/// Runs for every mission state change, but acts only on Unloading. At that point it empties
	/// the registry and unsubscribes itself, so a later OnPostRead sees s_isInitialized false and
	/// builds the registry again.
	/// </summary>
	private static void OnMissionStateChanged(Mission.EMissionState _state)
	{
		if (!ObjectiveEffectSpawner.s_isInitialized)
		{
			return;
		}
		if (_state == Mission.EMissionState.Unloading)
		{
			ObjectiveEffectSpawner.s_effects.Clear();
			Singleton<MissionManager>.Instance.OnMissionStateChanged -= ObjectiveEffectSpawner.OnMissionStateChanged;
			ObjectiveEffectSpawner.s_isInitialized = false;
		}
	}

	public override void OnActivate()
	{
		base.OnActivate();
		// Resetting the index and the timer lets a reactivated objective replay the whole sequence
		// from the first entry.
		this.m_staticSpawnIndex = 0;
		this.m_staticSpawnTimeDeltaSec = 0f;
		foreach (ObjectiveEffectSpawner.StaticDelayData staticDelayData in this.StaticEffects)
		{
			if (staticDelayData.Effect != null)
			{
				staticDelayData.Effect.ToStart();
			}
		}
		foreach (AnimusObjectFade animusObjectFade in this.HideObjects)
		{
			if (animusObjectFade != null)
			{
				animusObjectFade.ToStart();
			}
		}
	}

	/// <summary>
	/// With no scheduled entries, the objective only runs the base update and never fulfils itself
	/// here.
	/// </summary>
	public override void FrameUpdateImpl()
	{
		if (this.StaticEffects.Count == 0)
		{
			base.FrameUpdateImpl();
		}
		else
		{
			// At most one entry fires per frame. Subtracting the delay, instead of zeroing the
			// timer, carries leftover time forward. For example, with delays of 500 and 300 ms, a
			// timer of 0.52 s fires the first entry and keeps 0.02 s toward the 0.3 s needed for
			// the second.
			this.m_staticSpawnTimeDeltaSec += LogicMain.FrameTime;
			ObjectiveEffectSpawner.StaticDelayData staticDelayData = this.StaticEffects[this.m_staticSpawnIndex];
			if (this.StaticEffects.Count > this.m_staticSpawnIndex && this.m_staticSpawnTimeDeltaSec >= (float)staticDelayData.Delay / 1000f)
			{
				this.m_staticSpawnTimeDeltaSec -= (float)staticDelayData.Delay / 1000f;
				if (staticDelayData.Effect != null)
				{
					staticDelayData.Effect.FadeIn();
				}
				ObjectiveEffectSpawner.PlaySound(staticDelayData);
				this.m_staticSpawnIndex++;
			}
			// Reaching the end of the list marks the objective fulfilled and completes it.
			if (this.m_staticSpawnIndex >= this.StaticEffects.Count)
			{
				this.Result = Mission.EObjectiveResult.Fulfilled;
				base.VisualTrackerState = Mission.EProgressState.Fulfilled;
				base.Complete();
			}
			base.FrameUpdateImpl();
		}
	}

	/// <summary>
	/// Sound types other than the two handled here play nothing.
	/// </summary>
	private static void PlaySound(ObjectiveEffectSpawner.StaticDelayData _staticDelayData)
	{
		switch (_staticDelayData.SoundType)
		{
		case EEffectSpawnerSoundType.Object_EEffectSpawnerSoundType:
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_animus_tutorial_item_appear);
			break;
		case EEffectSpawnerSoundType.Ground_EEffectSpawnerSoundType:
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_animus_tutorial_ground_appear);
			break;
		}
	}

	/// <summary>
	/// One entry per data ID, in data order. Each entry's Delay is in milliseconds, measured from
	/// the previous entry firing (or from activation for the first entry).
	/// </summary>
	public List<ObjectiveEffectSpawner.StaticDelayData> StaticEffects = new List<ObjectiveEffectSpawner.StaticDelayData>();

	/// <summary>
	/// Fade objects that are only rewound on activation and are never faded in by this class.
	/// </summary>
	public List<AnimusObjectFade> HideObjects = new List<AnimusObjectFade>();

	private static bool s_isInitialized;

	private int m_staticSpawnIndex;

	private float m_staticSpawnTimeDeltaSec;

	/// <summary>
	/// Shared by all instances and keyed by AnimusObjectFade.UniqueID. It is valid only while
	/// s_isInitialized is true.
	/// </summary>
	private static BBDictionary<int, AnimusObjectFade> s_effects = new BBDictionary<int, AnimusObjectFade>();

	[Serializable]
	public class StaticDelayData
	{

		public int Delay;

		public AnimusObjectFade Effect;

		public EEffectSpawnerSoundType SoundType;

		private EEffectSpawnerSoundType m_soundType;
	}
}
