/*
 * Contract for mission objectives: each carries a description, a short and a secondary
 * description, a result, a visual tracker state and target positions. Raw variants of the three
 * descriptions sit beside the formatted ones, along with a string mapper. Listeners learn of
 * description and state changes through two events. Per-frame and per-turn update hooks and a
 * revive preparation step complete the contract.
 */
using Assets.Scripts.Network.Missions.Mission.Data;
using global::Mission;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    /// <summary>
    /// The handler receives the objective whose state changed, so one handler can serve several
    /// objectives.
    /// </summary>
    public delegate void StateChanged(IObjectiveBase _objective);
    public delegate void DescriptionChangedDelegate();

    public interface IObjectiveBase : IMissionBase
    {
        event DescriptionChangedDelegate OnDescriptionChanged;
        event StateChanged OnStateChanged;

        string Description { get; }
        ObjectiveBaseData ObjectiveData { get; }
        EProgressState VisualTrackerState { get; }
        EObjectiveResult Result { get; }
        string ShortDescription { get; }
        string SecondaryDescription { get; }
        BBList<Vector3> TargetPositions { get; }
        bool VisualSummaryState { get; }

        string RawDescription { get; }
        string RawShortDescription { get; }
        string RawSecondaryDescription { get; }

        void PrepareRevive();

        void UpdateDescription();
        void UpdateFrame();
        void UpdateTurn();

        Assets.Scripts.UI.Localization.StringMapper GetStringMapper();
        void PrepareRawDescriptions();
    }
}
