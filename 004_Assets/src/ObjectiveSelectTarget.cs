/*
 * Tracks one enemy target that the player must select, or must keep selected once chosen, and
 * decides the objective from the selection state each frame. The target is the last entry in
 * RelevantEntities, which the base class fills and which is limited here to enemies.
 * FrameUpdateImpl first refreshes the map marker and Value through UpdateTargetPositions, which
 * fails the objective when the target is dead or not an enemy. It then does one of three things:
 * forces the selection onto a nearby target, fulfils on the first selection, or, with
 * FailOnUnselect, starts fulfilled and fails once a previously selected target loses focus.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using SolraDor.Utils;

/// <summary>
/// Objective: Select one out of multiple targets
/// </summary>
public class ObjectiveSelectTarget : ObjectiveTarget<ObjectiveSelectTargetData>
{
    /// <summary>
    /// Distance in world units below which the target is pushed into the selection. It is compared
    /// with the plain distance, not the squared one.
    /// </summary>
    private const float c_ForceSelectionRange = 15f;

    /// <summary>
    /// Set once the target has been focused. With FailOnUnselect, losing focus fails the objective
    /// only after this is true. It is reset on each activation.
    /// </summary>
    private bool m_hadTargetSelected;

    private ObjectiveSelectTarget() {}

    private EntityId TargetToSelect
    {
        get
        {
            // The last registered entity is used, so with several targets the most recently
            // registered one is the one to select. With none, InvalidId is returned.
            if (RelevantEntities.Count >= 1)
            {
                return RelevantEntities[RelevantEntities.Count-1];
            }

            return EntityId.InvalidId;
        }
    }

    /// <summary>
    /// With FailOnUnselect the objective starts out shown as fulfilled and in progress, since it
    /// can only be lost. Otherwise it starts undefined and not started.
    /// </summary>
    protected override bool InitialVisualSummaryState
    {
        get { return Data.FailOnUnselect; }
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Data.FailOnUnselect ? Mission.EObjectiveResult.Fulfilled : Mission.EObjectiveResult.Undefined; }
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get { return Data.FailOnUnselect ? Mission.EProgressState.InProgress : Mission.EProgressState.NotStarted; }
    }

    public override void OnActivate()
    {
        base.OnActivate();

        m_hadTargetSelected = false;
    }

    public override void FrameUpdateImpl()
    {
        // Runs before the IsActive check, so markers and Value are refreshed on every frame update
        // whether or not the objective is active.
        UpdateTargetPositions();

        if (IsActive)
        {
            // Get a convenient boolean:
            var isFocusedEntity = SelectionManager.Instance.SelectedEntityId == TargetToSelect;

            // Enforce selection as friend or enemy?
            if (Data.ForceSelection)
            {
                // A null result here means no EnemyCharacter was found for the target id, which
                // leads to the branch that clears an unrelated enemy selection.
                var enemy = TargetToSelect.TryGetEntity<EnemyCharacter>();
                if (enemy != null)
                {
                    // Target is not in a valid state -> don't enforce!
                    if (!enemy.GetDeadOrAboutToDie() && enemy.IsAttached)
                    {
                        // For example, an enemy 12 units from the player is forced into the
                        // selection, while one 15 or more units away is left alone.
                        var distance = (enemy.Position - LogicMain.PlayerEntity.Position).magnitude;
                        if (distance < c_ForceSelectionRange)
                        {
                            SelectionManager.Instance.Selection = enemy;

                            // Special case to enforce kill from hideout:
                            var kilHideout = PlayerHelper.Entity.GetActiveKillFromHideout();
                            if (kilHideout != null)
                            {
                                kilHideout.SelectedEnemy       = enemy;
                                kilHideout.AutoSelectionEnabled = false;
                            }
                        }
                    }

                    return;
                }
                else if (SelectionManager.Instance.Selection is EnemyCharacter)
                {
                    // Entity is an enemy, but not the target:
                    // Deselect the unrelated enemey, because the player may have selected it on accident
                    SelectionManager.Instance.Selection = null;
                }
            }
            else if (isFocusedEntity)
            {
                // Recorded before the FailOnUnselect check, so that in that mode a later frame
                // without focus can fail the objective.
                m_hadTargetSelected = true;
                
                // Without FailOnUnselect, the first frame with the target focused fulfils and
                // completes the objective.
                if (!Data.FailOnUnselect)
                {
                    VisualTrackerState = Mission.EProgressState.Fulfilled;
                    VisualSummaryState = true;
                    Result             = Mission.EObjectiveResult.Fulfilled;
                    Complete();
                }
            }
            else if (Data.FailOnUnselect && m_hadTargetSelected)
            {
                // Reached only when the target was focused on an earlier frame and is not focused
                // now. A target that was never selected leaves the objective fulfilled.
                VisualTrackerState = Mission.EProgressState.Failed;
                VisualSummaryState = false;
                Result             = Mission.EObjectiveResult.Failed;
                Complete();
            }
        }
    }

    /// <summary>
    /// Only EnemyCharacter entities enter RelevantEntities through registration, so TargetToSelect
    /// picks among enemies.
    /// </summary>
    protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        var enemy = _entity as EnemyCharacter;
        return enemy != null;
    }

    private void UpdateTargetPositions()
    {
        // Rebuilt from scratch on each call.
        TargetPositions.ClearIfNotEmpty();

        // With an invalid map icon the target is not checked at all, and the list stays empty.
        if (ObjectiveData.MapIcon != EMapIconType.Invalid_EMapIconType)
        {
            // Conditionally distinguish between active and inactive/removed enemies:
            if (TargetToSelect.IsValid)
            {
                var entity = TargetToSelect.GameEntity;
                var enemy  = entity.As<EnemyCharacter>();
                if (enemy != null && !enemy.GetIsDead())
                {
                    TargetPositions.Add(entity.Position);
                }
                else
                {
                    // A registered target that is dead, or is not an enemy, fails the objective.
                    Result             = Mission.EObjectiveResult.Failed;
                    VisualTrackerState = Mission.EProgressState.Failed;
                    VisualSummaryState = false;

                    Complete();
                }
            }
        }

        // Value counts targets without a marker. For example, 3 targets and a live target with a
        // marker give 2. With an invalid icon no markers are added, so Value equals the target
        // count.
        Value = Data.Targets.Count - TargetPositions.Count;
    }
}
