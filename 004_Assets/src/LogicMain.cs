/*
 * Static entry point for mission logic that owns the turn handler, entity manager, job executor,
 * combat controller and global time scale. A mission runs OnMissionLoad, then OnMissionLoaded,
 * which sets IsRunning, then UpdateFrame every frame, then OnMissionUnloaded. Unloading clears
 * IsRunning and swaps in a fresh turn handler, entity manager and executor. Both load calls refuse
 * to run while IsRunning is set, and UpdateFrame and unload do nothing unless it is set. The rest
 * of the logic reads time, turn, randomness and game data through its static properties.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Crowd;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.CharacterPooling;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Network.Missions;
using SharedBaseLib.System;
using SolraDor.Debug;
using SolraDor.Utils;
using AcierProtocol;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;
using MissionInfo = Assets.Scripts.Mission.MissionInfo;
using Helpers = Assets.Scripts.Engine.Helpers;
using MissionResult = Assets.Scripts.Mission.Logic.Components.MissionResult;

public static class LogicMain
{
    public const float TurnDuration = 0.1f;
    /// <summary>
    /// The cast truncates: 1/0.1 gives 10 turns per second, but a duration of 0.3 would give 3, not
    /// 3.33.
    /// </summary>
    public const int TurnsPerSecond = (int) (1.0f/TurnDuration);

    public static bool IsRunning { get; private set; }
    public static EMissionType MissionType { get; private set; }
    public static MissionInfo MissionInfo { get; private set; }

    public static int CurrentTurn { get { return m_turnHandler.CurrentTurn; } }
    public static float LastTurnTime { get { return m_turnHandler.LastTurnTime; } }
    public static float CurrentTime { get { return Timer.Instance.time; } }
    public static float FrameTime { get { return Timer.Instance.deltaTime; } }
    /// <summary>
    /// Also true while m_IsLoading is set, so code running during crowd spawning and
    /// OnMissionLoaded counts as inside an update.
    /// </summary>
    public static bool IsInUpdate { get { return m_turnHandler.IsInUpdate || m_IsLoading; } }
    public static bool IsInTurnUpdate { get { return m_turnHandler.IsInTurnUpdate || m_IsLoading; } }

    public static GameObject Player { get; private set; }
    public static PlayerCharacter PlayerEntity { get; private set; }

    public static GameObject Hireling { get; private set; }

    public static EntityManager EntityManager { get { return m_entityManager; } }
    public static GameStats GameStats { get { return m_gameLogic.GameStats; } }
    public static GameData.IGameDefinition GameDefinition { get { return m_gameLogic.GameDefinition.Definition; } }
    public static MissionResult MissionResult { get { return m_gameLogic.MissionResult; } }
    public static ICharacterManager CharacterManager { get { return MissionManager.Instance.CharacterManager; } }
    public static LogicInterface LogicInterface { get { return m_gameLogic.LogicInterface; } }
    public static EntityTracking EntityTracking { get { return m_gameLogic.EntityTracking; } }

    /// <summary>
    /// GameLogic and the global time scale persist across missions; the turn handler, entity
    /// manager and executor are rebuilt at unload.
    /// </summary>
    private static readonly GameLogic m_gameLogic = new GameLogic();
    private static TurnHandler m_turnHandler = new TurnHandler(TurnDuration);
    private static EntityManager m_entityManager = new EntityManager();
    private static LogicExecutor m_logicExecutor = new LogicExecutor();
    private static GlobalTimeScale m_globalTimeScale = new GlobalTimeScale(1f);
    private static CombatController m_CombatController = null;
    private static bool m_IsLoading = false;

    public static float GlobalTimeScale
    {
        get
        {
            return m_globalTimeScale.TimeScale;
        }
        set
        {
            m_globalTimeScale.TimeScale = value;
        }
    }
    
    public static void OnMissionLoad(EMissionType _missionType)
    {
        if (!Assets.Scripts.Engine.Helpers.Verify(!IsRunning, "Calling OnMissionLoad although logic is already running! Tell the mission logic departement!"))
        {
            return;
        }
        Profiling.Start("LogicMain::OnMissionLoad");

        Singleton<EffectManager>.Instance.BeginUsingEffects();
        Profiling.Start("AvatarData");
        AvatarData.Instance.PrepareMission();
        Profiling.Stop();

        MissionType = _missionType;
        MissionInfo = new MissionInfo();
        // The seed is real time truncated to a whole number: a realTime of 123.7 seeds 123.
        Random = new Random32((uint) Timer.Instance.realTime);

        EntityManager.OnMissionLoad();

        m_gameLogic.GameDefinition.Definition = GameData.Instance.Definition;
        EntityManager.RegisterEntity(m_gameLogic);

        Profiling.Start("CombatController");
        CombatController.Initialize();
        // Cached here for OnMissionLoaded, UpdateFrame and OnMissionUnloaded, so OnMissionLoad
        // must run before any of them.
        m_CombatController = CombatController.Instance;
        Profiling.Stop();

        Profiling.Start("SelectionManager");
        SelectionManager.Initialize();
        Profiling.Stop();

        Profiling.Start("Hireling");
        AvatarData.IAvatarDefinition hirelingDefinition = AvatarData.Instance.GetHirelingDefinition();
        if (hirelingDefinition != null)
        {
            Hireling = SpawnHelper.CreateHireling(hirelingDefinition);
        }
        Profiling.Stop();

        // Set before the crowd is spawned and cleared only in OnMissionLoaded, so IsInUpdate and
        // IsInTurnUpdate read true across that span.
        m_IsLoading = true;
        Profiling.Start("Crowd");
        Crowd.Instance.ClearCrowd();
        MissionDescExt missionInfo = Main.Instance.SceneLoader.CurrentMissionDescription;
        // A density of zero or below only clears the crowd and spawns nothing.
        if (missionInfo.CrowdDensity > 0)
        {
            Crowd.Instance.CrowdDensity = missionInfo.CrowdDensity;
            Crowd.Instance.MaxCrowdEntities = missionInfo.MaxCrowdEntities;
            Crowd.Instance.SetQuality(Crowd.CrowdQuality);
            Crowd.Instance.Initialize();
            Crowd.Instance.SpawnCrowd(Crowd.Instance.DesiredSpawnCount);
        }
        Profiling.Stop();

        Profiling.Stop();
    }

    public static void OnMissionLoaded()
    {
        if (!Assets.Scripts.Engine.Helpers.Verify(!IsRunning, "Calling OnMissionLoaded although logic is already running! Tell the mission logic departement!"))
        {
            return;
        }
        Profiling.Start("LogicMain::OnMissionLoaded");

        m_CombatController.LoadMission();

        // The vision update and GameLogic activation happen only for normal missions; other
        // mission types skip them.
        if (MissionType == EMissionType.MissionNormal)
        {
            // Initialize GameLogic
            PlayerHelper.UpdateVision();
            m_gameLogic.OnActivate();
        }

        HotspotService.Initialize();

        m_IsLoading = false;
        // IsRunning is set here, not in OnMissionLoad, so UpdateFrame stays idle until loading has
        // finished.
        IsRunning = true;

        EntityManager.DoHouseKeeping();

        TimeScaleManager.RegisterMultiplier(m_globalTimeScale);

        Profiling.Stop();
    }

    public static void OnMissionUnloaded()
    {
        if (!IsRunning)
        {
            return;
        }

        // Undoes the registration made in OnMissionLoaded, before anything else is torn down.
        TimeScaleManager.UnregisterMultiplier(m_globalTimeScale);

        IsRunning = false;

        m_CombatController.UnloadMission();
        m_CombatController.Release();
        m_CombatController = null;
        MissionType = EMissionType.None;

        // ATTENTION, don't change this order. We destroy/release some wrappers on destroying some entities,
        // which in turn will unregister from the entity manager. So we have to unregister entities and call housekeeping
        // afterwards - but shared ptrs and delegates might still be flying around.
        EntityManager.UnregisterEntities();
        EntityManager.DoHouseKeeping();

        HotspotService.Shutdown();

        SelectionManager.Shutdown();

        Player = null;
        PlayerEntity = null;

        // Random stays null until the next OnMissionLoad.
        Random = null;

        // Reinit TurnHandler so we clear all of its Entities
        m_turnHandler = new TurnHandler(TurnDuration);

        // Replace the EntityManager to clear everything up
        m_entityManager = new EntityManager();

        // Replace the LogicExecutor
        m_logicExecutor = new LogicExecutor();

        // Release if crowd is still there
        if(Crowd.Instance != null)
        {
            Crowd.Instance.Release();
        }
    }

    public static void InitPlayer(GameObject _go)
    {
        Player = _go;
        // Player must carry an EntityWrapperComponent that wraps a PlayerCharacter. Both
        // references are cleared on unload.
        PlayerEntity = Player.GetComponent<EntityWrapperComponent>().GetEntity<PlayerCharacter>();
    }

    public static void UpdateFrame(float _timeDelta)
    {
        if(!IsRunning)
        {
            return;
        }
        Profiling.Start("LogicMain::UpdateFrame()");

        // Turns run first, then entity housekeeping, then the combat controller's frame update.
        m_turnHandler.Execute();
        EntityManager.DoHouseKeeping();
        m_CombatController.FrameUpdate();

        Profiling.Stop();
    }

    public static void Initialize()
    {
    }

    public static SharedBaseLib.System.Random32 Random { get; private set; }

    public static void AddJob(ILogicExecutorJob _job)
    {
        // Jobs go to whichever executor is current. Unloading replaces it, so jobs queued but not
        // yet due are dropped along with the old one.
        m_logicExecutor.AddJob(_job);
    }

    public static LogicExecutor LogicExecutor { get { return m_logicExecutor; } }
}
