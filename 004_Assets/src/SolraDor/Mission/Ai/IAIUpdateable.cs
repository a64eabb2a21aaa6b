using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;

namespace SolraDor.Mission.Ai
{
    /// <summary>
    /// Interface of the class that shares with the AI
    /// </summary>
    public interface IAIUpdateable
    {
        /// <summary>
        /// Runs one AI turn using the behaviour tree's runtime data.
        /// </summary>
        void UpdateTurn( ITreeRuntimeData _runtimeData);
    }
}
