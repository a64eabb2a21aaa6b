/*
 * Builds a patrol entity for a mission formation and plays an ambient sound that depends on how
 * close the player is. OnPreActivate makes a child "Patrol" GameObject and builds a Patrol entity
 * on it from the PatrolData definition for Data.Type. It stores the entity's id in EntityID, adds
 * a tappable icon to patrols that hide the player or free captives, and gives each waypoint a
 * reference back to this formation. A coroutine loads the patrol's audio prefab; for two patrol
 * types it then creates a sound handle and a watchdog that starts and stops playback as the player
 * comes and goes. OnActivate sets up captives, OnDeactivate unregisters the entity and unloads the
 * sound, and waypoint load or unload events reload the patrol route.
 */
using System.Collections;
using Assets.Scripts.Audio;
using static Assets.Scripts.Mission.Definitions.PatrolData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.Patrol;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.PlayerHelper;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Ingame;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

public class MissionNpcFormation : MissionFormationBase<MissionNpcFormationData>
{
    public override EntityId EntityID { get; protected set; }

    public override EMapIconType MapIcon { get { return m_mapIconType; } }

    private EMapIconType m_mapIconType;
    private IAudioHandle m_soundHandle;
    private Patrol m_patrolEntity;
    private AudioSource m_audioSource;

    public void SetMapIconType(EMapIconType _mapIconType)
    {
        m_mapIconType = _mapIconType;
    }

    public override void OnPreActivate()
    {
        GameObject entityGo = new GameObject("Patrol");
        entityGo.transform.parent = transform;

        base.OnPreActivate();

        // Create the patrol entity
        EntityWrapperComponent entityWrapper = entityGo.AddComponent<EntityWrapperComponent>();
        IPatrolDefinition patrolDef = Singleton<PatrolData>.Instance.GetDefinition(Data.Type);
        m_patrolEntity = Helpers.CreateRegisterAttachEntity<Patrol>(patrolDef, entityWrapper, transform);
        // OnActivate, OnDeactivate and the waypoint handlers all look up the patrol through this
        // id rather than through m_patrolEntity.
        EntityID = m_patrolEntity.Id;

        // This must run after m_patrolEntity is assigned, because the coroutine parents the audio
        // prefab instance under the entity's GameObject.
        StartCoroutine(PreparePatrolSound(patrolDef.AudioSourcePrefab, Data.Type));

        // Capture specific settings
        m_mapIconType = Data.MapIcon;

        Assets.Scripts.Mission.Helpers.SetTransformAndActivate(entityGo, transform.position, transform.rotation);

        // Only patrols whose interaction reason is hiding in the patrol or freeing captured NPCs
        // get a tappable approach icon. The icon is a haystack unless the type is a courtesan
        // hiding spot or captured NPCs.
        if (m_patrolEntity.PatrolDefinition.Definition.InteractionReason == EInteractionReason.HidingInPatrol ||
            m_patrolEntity.PatrolDefinition.Definition.InteractionReason == EInteractionReason.FreeCapturedNpcs)
        {
            IconMaterial material = IconMaterial.InteractHaystack;

            switch (Data.Type)
            {
                case EPatrolType.CourtesanHidingSpot:
                    material = IconMaterial.InteractCourtesans;
                    break;

                case EPatrolType.CapturedNpcs:
                    material = IconMaterial.InteractFreeCaptured;
                    break;
            }

            AddApproachIcon(m_patrolEntity, material);
        }

        // Give the patrol reference to the waypoint.
        foreach (MissionWaypoint wp in Waypoints)
        {
            wp.MissionNpcFormation = this;
        }
    }

    private IEnumerator PreparePatrolSound(UnityResource _resouce, EPatrolType _type)
    {
        // The loader's enumerator is stepped by hand, waiting one frame per step, so the load runs
        // inside this component's coroutine.
        IEnumerator ite = _resouce.PrepareAsync();
        while (ite.MoveNext())
        {
            yield return 0;
        }

        // If the resource resolved to no object, no sound is set up and m_soundHandle stays null.
        if (_resouce.WrappedObjectIsNull())
        {
            yield break;
        }

        GameObject prefab = _resouce.GetObject<GameObject>();
        GameObject instance = Instantiate(prefab) as GameObject;
        // The instance sits at the patrol entity's local origin, so its AudioSource moves with the
        // patrol.
        instance.transform.parent = m_patrolEntity.GameObject.transform;
        instance.transform.localPosition = Vector3.zero;
        LoadSound(_type, instance);
    }

    private void LoadSound(EPatrolType _type, GameObject _instance)
    {
        m_audioSource = _instance.GetComponent<AudioSource>();

        GameID gameId = null;
        // Only singing monks and courtesan hiding spots have a sound. Every other type leaves
        // gameId null, so it gets neither a handle nor a watchdog.
        switch (_type)
        {
            case EPatrolType.EPT_SingingMonks:
                gameId = Singleton<AudioGameIds>.Instance.ac_vo_monks_singing;
                break;

            case EPatrolType.CourtesanHidingSpot:
                gameId = Singleton<AudioGameIds>.Instance.ac_vo_courtesans_laughter;
                break;
        }

        if (gameId != null)
        {
            m_soundHandle = AudioManager.Instance.CreateHandle(gameId, ELoadStrategy.LoadNext,
                EStoppedFinishedStrategy.UnloadCurrent);
            StartCoroutine(SoundDistanceWatchdog());
        }
    }

    private IEnumerator SoundDistanceWatchdog()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        float lastDistance = float.MaxValue;
        // The range is squared so it can be compared with sqrMagnitude without taking a square
        // root. For example, a maxDistance of 20 gives 400, and a player 15 units away gives 225,
        // which counts as in range.
        float audioSourceDistance = m_audioSource.maxDistance*m_audioSource.maxDistance;

        // The loop ends once UnloadSounds sets the handle to null.
        while (m_soundHandle != null)
        {
            yield return wait;

            if (LogicMain.Player == null)
                continue; // We haven't created the player yet. Wait.

            float currentDistance = (LogicMain.Player.transform.position - transform.position).sqrMagnitude;

            // Sound starts only when the player moves closer and is within range, and stops only
            // when the player moves away and is out of range. If the distance is unchanged between
            // ticks, nothing happens. On the first tick lastDistance is float.MaxValue, so a
            // player already in range counts as approaching.
            if (currentDistance < lastDistance && currentDistance <= audioSourceDistance)
            {
                PlaySound();
            }

            if (currentDistance > lastDistance && currentDistance > audioSourceDistance)
            {
                StopSound();
            }
            
            lastDistance = currentDistance;
        }
    }

    private void PlaySound()
    {
        // This guard keeps a playing sound from being restarted and from gaining a second finish
        // subscription.
        if (m_soundHandle == null || m_soundHandle.IsPlaying)
        {
            return;
        }

        m_soundHandle.Load();
        // Each one-shot play subscribes to the finish event, so that every time the clip ends the
        // next play is scheduled.
        m_soundHandle.OnFinishedEvent.Add(PlaySoundDelayed);
        m_soundHandle.Play(false, m_audioSource);
    }

    private void PlayLoopingSound()
    {
        if (m_soundHandle == null || m_soundHandle.IsPlaying)
        {
            return;
        }

        m_soundHandle.Load();
        m_soundHandle.Play(true, m_audioSource);
    }

    private void PlaySoundDelayed(object[] _params)
    {
        // The handler removes itself before rescheduling so that subscriptions don't pile up.
        // Singing monks then switch to a looping play, which never subscribes again, so their
        // one-shot cycle ends there.
        if (m_soundHandle == null || m_soundHandle.OnFinishedEvent == null)
        {
            return;
        }

        m_soundHandle.OnFinishedEvent.Remove(PlaySoundDelayed);

        if (Data.Type == EPatrolType.EPT_SingingMonks)
        {
            PlayLoopingSound();
            return;
        }

        StartCoroutine(PlaySoundDelayed());
    }

    private IEnumerator PlaySoundDelayed()
    {
        // With int arguments Random.Range excludes the upper bound, so the pause is 1 or 2
        // seconds.
        yield return new WaitForSeconds(Random.Range(1, 3));
        PlaySound();
    }

    private void StopSound()
    {
        if (m_soundHandle == null || !m_soundHandle.IsPlaying)
        {
            return;
        }

        // The finish handler is detached before stopping, so a stopped sound is not rescheduled
        // through PlaySoundDelayed.
        m_soundHandle.OnFinishedEvent.Remove(PlaySoundDelayed);
        m_soundHandle.Stop();
    }

    public override void OnActivate()
    {
        Patrol entity = EntityID.GetEntity<Patrol>();

        // For captured NPCs with a positive radius, the captive component is reused or added, and
        // initialised with the entity spawned by the MissionNpcSpawn on the same GameObject. The
        // formation is then marked active. The entity's own OnActivate runs in every case.
        if (Data.Type == EPatrolType.CapturedNpcs)
        {
            if (Data.Radius > 0)
            {
                MissionNpcSpawn spawn = gameObject.GetComponent<MissionNpcSpawn>();
                GameEntity capturedEntity = spawn.GameEntity;
                Captive captive = entity.CaptiveComponent ?? entity.AddCaptiveComponent();
                captive.Init(capturedEntity.Id, Data.Radius, 1);

                IsActive = true;
            }
        }

        entity.OnActivate();
    }

    public override void OnDeactivate()
    {
        // UnloadSounds nulls the handle, which also ends the distance watchdog loop.
        if (EntityID.IsValid)
        {
            Patrol entity = EntityID.GetEntity<Patrol>();

            LogicMain.EntityManager.UnregisterEntity(entity);
            UnloadSounds();
        }

        base.OnDeactivate();
    }

    private void OnEntityUnregistered(IEntity _sender)
    {
        StopSound();
    }

    private void OnEntityRegistered(IEntity _sender)
    {
        PlaySound();
    }

    private void UnloadSounds()
    {
        if (m_soundHandle != null)
        {
            m_soundHandle.Unload();
            m_soundHandle = null;
        }
    }

    public override void OnWaypointLoaded(MissionWaypointData _waypoint)
    {
        if (EntityID.IsValid)
        {
            Patrol entity = EntityID.GetEntity<Patrol>();
            BBList<Waypoint> waypoints = entity.PatrolComponent.CurrentRoute;
            int idx = waypoints.FindIndex(wp => wp.ID == _waypoint.ID);

            // A loaded waypoint that is already on the current route causes no reload. An unknown
            // one reloads the main route with that waypoint's iteration settings.
            if (idx == -1) // ID not in array.
            {
                entity.PatrolComponent.TriggerReloadMainRoute(_waypoint.ActivationIterationType,
                    _waypoint.ActivationIterationStartType);
            }
        }
    }

    public override void OnWaypointUnload(MissionWaypointData _waypoint)
    {
        if (EntityID.IsValid)
        {
            Patrol entity = EntityID.GetEntity<Patrol>();
            // Any unloaded waypoint triggers a reload with the default settings.
            entity.PatrolComponent.TriggerReloadMainRoute();
        }
    }

    private static void AddApproachIcon(Patrol _patrolEntity, IconMaterial _material)
    {
        var approachIcon = new ApproachEntityIcon();
        _patrolEntity.HeadIcon.IconAttachment = approachIcon;

        approachIcon.Visible = true;
        approachIcon.Offset3D = Constants.PatrolIconOffset;
        approachIcon.SetIcon(_material, (int)Constants.EntityIconPriorities.ApproachIcon);
        // Tapping the icon hands the icon's entity id to the assassin interaction.
        approachIcon.SetInteractable(true,
            _patrolIcon => PlayerHelper.AssassinInteraction.TapEntity(_patrolIcon.EntityId));
    }
}
