/*
 * Runs a loot objective in which some targets are mimics that count against the player instead of
 * toward completion. OnActivate counts the non-mimic targets. It enables interaction on every
 * entity that was offered for registration and sets whether those entities need a lock pick. Each
 * active frame, UpdateDeliveredResult drains the entities whose interaction has triggered, adding
 * relevant ones to Value and the rest to MimicCount, and the objective completes once Value
 * reaches the number of relevant entities. While eagle eye is in use, entities in line of sight
 * are marked identified, which can gate their map positions. On challenge success, the chest found
 * by GetChallengeLootChest is rewarded and reported.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;
using Helpers = Assets.Scripts.Engine.Helpers;

public class ObjectiveLoot : ObjectiveTarget<ObjectiveLootData>
{
    private int m_mimicCount;
    private int m_relevantTargetCount;
    private int m_totalCount;

    /// <summary>
    /// Holds every entity offered to IsEntityToBeRegistered, mimics included. Entries are removed
    /// once their interaction has been counted, so each entity is counted at most once.
    /// </summary>
    private BBList<EntityId> m_allEntities = new BBList<EntityId>();
    /// <summary>
    /// Entities seen in line of sight during eagle eye, plus invalid ids, so that neither is
    /// checked again.
    /// </summary>
    private readonly HashSet<EntityId> m_identifiedEntities = new HashSet<EntityId>();

    private ObjectiveLoot()
    {
    }


    protected override bool InitialVisualSummaryState { get { return false; } }

    protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }

    protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }

    /// <summary>
    /// Changing the value shows the wrong-chest message; assigning the same value does nothing.
    /// </summary>
    private int MimicCount
    {
        get { return m_mimicCount; }
        set
        {
            if (m_mimicCount == value) return;
            m_mimicCount = value;
            ShowMimicMessage();
        }
    }

    public override void OnActivate()
    {
        // Cleared before base activation, so the list only holds entities registered from this
        // activation on.
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_allEntities);
        base.OnActivate();
        m_relevantTargetCount = 0;
        m_identifiedEntities.Clear();
        m_mimicCount = 0;
        m_relevantTargetCount = 0;
        m_totalCount = 0;
        // Targets that are not spawn objects count as relevant. For example, 5 targets with 2
        // mimic spawn objects give 3.
        for (int i = 0; i < Targets.Count; i++)
        {
            var loot = Targets[i] as MissionSpawnObject;
            if (loot == null || !loot.Data.IsMimic)
                ++m_relevantTargetCount;
        }

        UpdateDescription();
        ActivateInteraction();

        //To display the "lock pick" icon
        var goalData = MissionMetaDataManager.Instance.GetChallengeDescription(Data.ID);
        // The lock-pick icon is only shown with networking enabled and when the profile's mission
        // token lists a goal loot whose id matches this objective's challenge description.
        if (goalData != null && Main.Instance.IsNetworkEnabled)
        {
            var goalId = goalData.Id;
            var goals = StateManager.Instance.ProfileManager.MissionToken.missionGoalLoots;
            foreach (var alreadyOpened in goals)
            {
                if (alreadyOpened.missionGoalId == goalId)
                {
                    UpdateRelevantHeaderIcon(IconMaterial.InteractLockpick);
                }
            }
        }
    }

    private void ActivateInteraction()
    {
        // Stays false unless the same goal-loot match used in OnActivate is found.
        bool requiresLockPick = false;

        var goalData = MissionMetaDataManager.Instance.GetChallengeDescription(Data.ID);
        if (goalData != null && Main.Instance.IsNetworkEnabled)
        {
            var goalId = goalData.Id;
            var goals = StateManager.Instance.ProfileManager.MissionToken.missionGoalLoots;
            foreach (var alreadyOpened in goals)
            {
                if (alreadyOpened.missionGoalId == goalId)
                {
                    requiresLockPick = true;
                    break;
                }
            }
        }

        // Every recorded entity, mimic or not, is enabled and gets the same lock-pick requirement,
        // so mimics look the same as real chests.
        for (int i = 0; i < m_allEntities.Count; ++i)
        {
            EntityId entityId = m_allEntities[i];
            InteractableMissionObject interactable = entityId.GetEntity<InteractableMissionObject>();
            if (interactable != null)
            {
                interactable.InteractableObjectStateMachines.ObjectInteraction.ScheduleStateChange(Assets.Scripts.Mission.Logic.StateMachines.EStateType.Object_Enabled);
                interactable.InteractableObjectStateMachines.ObjectInteraction.RequiresLockPick = requiresLockPick;
            }
        }
    }

    // When LockPick feature is activated -> updates the RelevantEntities' icons ; otherwise does nothing
    private void UpdateRelevantHeaderIcon(IconMaterial _materialType)
    {
        for (int i = 0; i < RelevantEntities.Count; ++i)
        {
            var entityId = RelevantEntities[i];
            var interactable = entityId.GetEntity<InteractableObject>();

            // Only chest-category entities get the icon; other relevant entities keep theirs.
            if (interactable.InteractableObjectDefinition.Definition.SubCategory == EObjectSubCategory.Chest)
                interactable.HeadIcon.IconAttachment.SetIcon(_materialType);
        }
    }

    public override string ToString()
    {
        // With 5 targets of which 3 are relevant, this prints "Real: 3, Fakes: 2" followed by the
        // base text.
        return string.Format("Real: {0}, Fakes: {1}\r\n{2}", m_relevantTargetCount, Targets.Count - m_relevantTargetCount, base.ToString());
    }

    public override void FrameUpdateImpl()
    {
        if (!IsActive) return;
        UpdateTargetPositions();
        UpdateDeliveredResult();
        if (PlayerHelper.IsUsingEagleEye)
            DetectTargets();

        // Completion needs Value to reach the count of registered relevant entities, so an
        // objective with none completes on its first active frame.
        if (Value < RelevantEntities.Count) return;

        VisualTrackerState = Mission.EProgressState.Fulfilled;
        VisualSummaryState = true;
        Result = Mission.EObjectiveResult.Fulfilled;
        Complete(); //"The Mission" Complete : transiting to the next stage
    }

    public InteractableObject GetInteractableObjectChallengeLootChest()
    {
        // Calls GetChallengeLootChest and drops the matching goal loot.
        MissionGoalLoot _goalLoot = null;
        return GetChallengeLootChest(ref _goalLoot);
    }

    /// <summary>
    /// Returns the first chest-category relevant entity, but only if the challenge's goal id
    /// appears among the mission token's goal loots, and passes that goal loot back through the ref
    /// argument. Unlike the activation path, networking is not checked here.
    /// </summary>
    public InteractableObject GetChallengeLootChest(ref MissionGoalLoot _goalLoot)
    {
        var goalData = MissionMetaDataManager.Instance.GetChallengeDescription(Data.ID);
        if (goalData == null)
            return null;

        var goalId = goalData.Id;
        var goals = StateManager.Instance.ProfileManager.MissionToken.missionGoalLoots;
        foreach (var alreadyOpened in goals)
        {
            if (alreadyOpened.missionGoalId == goalId)
            {
                for (int i = 0; i < RelevantEntities.Count; ++i)
                {
                    InteractableObject interactable = RelevantEntities[i].GetEntity<InteractableObject>();
                    if (interactable.InteractableObjectDefinition.Definition.SubCategory == EObjectSubCategory.Chest)
                    {
                        _goalLoot = alreadyOpened;
                        return interactable;
                    }
                }
                // Only the first matching goal loot is considered; if no chest is found for it,
                // the result is null.
                break;
            }
        }
        return null;
    }


    public override Assets.Scripts.UI.Localization.StringMapper GetStringMapper()
    {
        var mapper = base.GetStringMapper();
        // Replaces the base "count" with the non-mimic target count so the description ignores
        // mimics.
        mapper.Remove("count");
        mapper.Add("count", m_relevantTargetCount);
        return mapper;
    }

    protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        // Every entity is recorded for interaction and trigger tracking, but only non-mimic ones
        // are registered as relevant.
        m_allEntities.Add(_entity.Id);
        var spawnObject = _missionEntity as MissionSpawnObject;
        return (spawnObject == null || !spawnObject.Data.IsMimic);
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        // The success sound is always played from the first target, whichever target was looted.
        if (Targets.Count > 0)
            Targets[0].PlaySuccessfullInteractionSound();

        UpdateDescription();
    }

    private void ShowMimicMessage()
    {
        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.WrongChest);
    }

    protected override void ChallengeSuccessChanged(bool _success)
    {
        base.ChallengeSuccessChanged(_success);

        if (_success)
        {
            MissionGoalLoot _goalLoot = null;
            InteractableObject _interactable = GetChallengeLootChest(ref _goalLoot);
            if (_interactable != null)
            {
                // Rewarding - The Treasure Chest has been open!
                LogicMain.MissionResult.IncreaseTreasureChestsOpenedInMission();
                // The number of lock picks consumed comes from the current heroic mission rank's
                // mapping.
                LogicMain.MissionResult.IncreaseConsumedLockPicks(Assets.Scripts.UI.State.StateManager.Instance.MissionSelectionManager.HeroicMissionRank.GetHeroicRankMapping().requiredLockPicks);

                // Send update
                LogicMain.LogicInterface.Combat_MissionGoalLoot(_interactable, _goalLoot);
            }
        }
    }

    private void UpdateDeliveredResult()
    {
        // Counts are gathered in locals and assigned once, so the mimic setter shows the
        // wrong-chest message at most once per frame even if several mimics triggered.
        var value = Value;
        var mimicCount = MimicCount;
        // Iterates backwards because triggered entries are removed from the list during the loop.
        for (int i = m_allEntities.Count - 1; i >= 0; --i)
        {
            var entityId = m_allEntities[i];
            var entity = entityId.GameEntity;
            if (!entity.EntityStats.Get_bool(EStatType.Interaction_Triggered))
                continue;

            // Patrol entities always count as relevant; other entities count as relevant only if
            // their relevance stat is set.
            bool isRelevant = entity is Patrol || entity.EntityStats.Get_bool(EStatType.Interaction_IsRelevant);

            // An entity that is no longer in the list is skipped, so it is not counted twice.
            if (!m_allEntities.Remove(entityId))
                continue;

            if (isRelevant)
                ++value;
            else
                ++mimicCount;

            entityId.GameEntity.Highlight.Deactivate();
        }
        MimicCount = mimicCount;
        Value = value;
        // For example, after 3 real chests and 1 mimic have been opened, TotalCount becomes 4, and
        // each change plays an interaction sound.
        TotalCount = mimicCount + value;
    }

    public int TotalCount
    {
        get { return m_totalCount; }
        set
        {
            if (m_totalCount == value) return;
            m_totalCount = value;
            UpdateTotalCount();
        }
    }

    private void UpdateTotalCount()
    {
        if (Targets.Count > 0)
            Targets[0].PlayInteractionSound();
    }

    private void UpdateTargetPositions()
    {
        // Rebuilt every frame, and left empty when the objective has no map icon.
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);
        if (ObjectiveData.MapIcon == EMapIconType.Invalid_EMapIconType)
            return;
        for (int i = 0; i < Targets.Count; i++)
        {
            var target = Targets[i];
            GameEntity entity = target.GameEntity;

            var triggered = entity.EntityStats.Get_bool(EStatType.Interaction_Triggered);
            // Targets that have already been triggered no longer show on the map.
            if (triggered)
                continue;

            // When identity activates the map icon, only targets identified through DetectTargets
            // get a position.
            if (!Data.IdentityActivatesMapIcon || m_identifiedEntities.Contains(entity.Id))
                TargetPositions.Add(entity.Position);
        }
    }

    private void DetectTargets()
    {
        for (int i = 0; i < m_allEntities.Count; ++i)
        {
            EntityId entityId = m_allEntities[i];
            if (m_identifiedEntities.Contains(entityId))
                continue;

            // Invalid ids are marked identified so they are skipped on later frames.
            if (!entityId.IsValid)
            {
                m_identifiedEntities.Add(entityId);
                continue;
            }

            GameObjectEntity gameObjectEntity = entityId.GameObjectEntity;
            // An entity without an attached game object is skipped this frame and retried on later
            // frames.
            if (!gameObjectEntity.IsAttached)
                continue;

            GameObject gameObject = gameObjectEntity.GameObject;
            if (LogicMain.EntityTracking.IsInLineOfSight(gameObject, true, 0f))
                m_identifiedEntities.Add(entityId);
        }
    }
}
