/*
 * Decides what happens to a group's loaded sounds when playback stops or finishes: unload
 * everything through UnloadAll, call the load strategy's single Unload, or do nothing. None of the
 * three uses the def argument, so the outcome depends only on the strategy chosen and the load
 * strategy passed in.
 */
using SharedBaseLib;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public abstract class StoppedFinishedStrategyBase : IStoppedFinishedStrategy
    {
        public abstract void OnStoppedFinished(SRawSoundLoadDef _soundLoadDef);
        public abstract EStoppedFinishedStrategy EStoppedFinishedStrategy { get; }
    }

    public class StoppedFinishedStrategyAll : StoppedFinishedStrategyBase
    {
        private readonly ILoadStrategyUnloadAll m_loadStrategy;
        public StoppedFinishedStrategyAll(ILoadStrategyUnloadAll _loadStrategy)
        {
            m_loadStrategy = _loadStrategy;
        }

        public override EStoppedFinishedStrategy EStoppedFinishedStrategy
        {
            get { return EStoppedFinishedStrategy.UnloadAll; }
        }

        /// <summary>
        /// Releases every def the load strategy requested, whichever sound stopped.
        /// </summary>
        public override void OnStoppedFinished(SRawSoundLoadDef _soundLoadDef)
        {
            m_loadStrategy.UnloadAll();
        }
    }

    public class StoppedFinishedStrategyCurrent : StoppedFinishedStrategyBase
    {
        private readonly ILoadStrategy m_loadStrategy;
        public StoppedFinishedStrategyCurrent(ILoadStrategy _loadStrategy)
        {
            m_loadStrategy = _loadStrategy;
        }

        public override EStoppedFinishedStrategy EStoppedFinishedStrategy
        {
            get { return EStoppedFinishedStrategy.UnloadCurrent; }
        }

        /// <summary>
        /// Calls Unload once. For LoadStrategyNext that drops its oldest loaded pick, while for
        /// LoadStrategyAll it unloads the whole group.
        /// </summary>
        public override void OnStoppedFinished(SRawSoundLoadDef _soundLoadDef)
        {
            m_loadStrategy.Unload();
        }
    }

    public class StoppedFinishedStrategyNone : StoppedFinishedStrategyBase
    {
        public StoppedFinishedStrategyNone()
        {
        }

        public override EStoppedFinishedStrategy EStoppedFinishedStrategy
        {
            get { return EStoppedFinishedStrategy.UnloadNone; }
        }

        public override void OnStoppedFinished(SRawSoundLoadDef _soundLoadDef)
        {
        }
    }
}
