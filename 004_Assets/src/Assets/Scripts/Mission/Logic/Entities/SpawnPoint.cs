/*
 * Entity marking a spawn point. It has no definition or stats, as both overrides return null. Its
 * only added component is a SpawnPointAi, created in the constructor and exposed read-only.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class SpawnPoint : Entity
    {
        private readonly SpawnPointAi m_spawnPointAi;

        public SpawnPoint()
        {
            this.m_spawnPointAi = this.AddComponent<SpawnPointAi>();
        }

        public override EntityStats EntityStats { get { return null; } }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.SpawnPoint; } }

        public override Definition Definition { get { return null; } }

        public SpawnPointAi SpawnPointAI
        {
            get { return m_spawnPointAi; }
        }
    }
}
