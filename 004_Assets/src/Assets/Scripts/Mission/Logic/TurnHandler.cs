/*
 * Drives one logic tick per Execute call. It decides whether this tick also starts a new turn,
 * refreshes each game entity's camera-distance bucket, and runs the logic executor's frame update.
 * It then walks every updateable entity's components to perform due turn and frame updates, and on
 * turn ticks lets the entity manager run its turn update. Buckets are computed before the walk
 * because they decide which distant entities skip their component updates.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Handler object for the turn based system. It performs the frame and turn updates of all updateable entities and their components.
    /// </summary>
    public class TurnHandler
    {
        #region Constructors
        public TurnHandler(float _deltaTurns)
        {
            m_deltaTurns = _deltaTurns;
        }
        #endregion Constructors

        #region Functions
        public void Execute()
        {
            Profiling.Start("Turnhandler::Execute");
            IsInUpdate = true;
            FrameTime = LogicMain.FrameTime;

            // The last turn time advances by exactly one interval, not to the current time, so a
            // long stall is caught up one turn per Execute. With an interval of 1, last time 0 and
            // current time 2.5, this tick becomes turn 1 with last time 1. The next tick at 2.6
            // becomes turn 2 with last time 2.
            if ((LogicMain.CurrentTime - m_lastTurnTime) >= m_deltaTurns)
            {
                IsInTurnUpdate = true;
                m_lastTurnTime += m_deltaTurns;
                ++m_currentTurn;
            }

            // Buckets are refreshed before the entity updates because the skip checks there read
            // them.
            UpdateDistanceBuckets();

            LogicMain.LogicExecutor.UpdateFrame();

            Profiling.Start("Turnhandler::Updating Entities");
            if (Main.ProfilingDetailed)
            {
                UpdateEntitiesProf();
            }
            else
            {
                UpdateEntities();
            }
            Profiling.Stop();

            // Runs after all component updates, and only on turn ticks.
            if (IsInTurnUpdate)
            {
                LogicMain.EntityManager.UpdateTurn();
            }

            // Both flags are cleared together, so callers see IsInUpdate and IsInTurnUpdate true
            // only inside Execute.
            IsInUpdate = false;
            IsInTurnUpdate = false;
            Profiling.Stop();
        }

        /// <summary>
        /// Buckets run from 0 for entities within 10 units of the main camera on the XZ plane, up
        /// to 1 at 10 plus the maximum detection range or farther. An entity's bucket is recomputed
        /// only after its expiry time passes, and farther entities are rechecked less often.
        /// </summary>
        private void UpdateDistanceBuckets()
        {
            Profiling.Start("Update distance buckets");
            int numEntities = LogicMain.EntityManager.GameEntityCount;
            Vector3 cameraPos = UnityEngine.Camera.main.transform.position;
            float maxDetectionRange = LogicMain.GameStats.Get_float(StatTypes.EStatType.Game_MaxDetectionRange);
            for (int i = 0; i < numEntities; i++)
            {
                GameEntity entity = LogicMain.EntityManager.GetGameEntity(i);
                if (!entity.IsActive || entity.Id == EntityId.InvalidId)
                {
                    continue;
                }

                if (Singleton<Timer>.Instance.time > entity.DistanceBucketExpireTime)
                {
                    float distance = (entity.Position - cameraPos).LengthXZ();
                    if (distance < 10f)
                    {
                        // the size of the objects is ignored in this calculation
                        entity.DistanceBucket = 0f;
                        entity.DistanceBucketExpireTime = Singleton<Timer>.Instance.time + 0.2f;
                    }
                    else
                    {
                        // With a detection range of 100 and a distance of 60, the bucket is 0.5
                        // and the next check comes 1.0 second later. At a distance of 200 the
                        // bucket clamps to 1 and the recheck waits 2 seconds.
                        entity.DistanceBucket = Math.Min((distance - 10f) / maxDetectionRange, 1f);
                        entity.DistanceBucketExpireTime = Singleton<Timer>.Instance.time + 2.0f * entity.DistanceBucket;
                    }
                }
            }
            Profiling.Stop();
        }

        /// <summary>
        /// Same loop as UpdateEntities, with one profiling sample per component. Its skip rule
        /// checks only that the game entity is unattached, its bucket is at least 0.5 and its
        /// definition allows skipping.
        /// </summary>
        void UpdateEntitiesProf()
        {
            var entities = LogicMain.EntityManager.UpdateableEntityCount;
            for (int i = 0; i < entities; ++i)
            {
                IEntity entity = LogicMain.EntityManager.GetUpdateableEntity(i);
                if (!entity.IsActive || !entity.IsReadyForUpdate || entity.Id == EntityId.InvalidId)
                {
                    continue;
                }
                var gameEntity = entity as GameEntity;
                if (gameEntity != null && !gameEntity.IsAttached && (gameEntity.DistanceBucket >= 0.5f && gameEntity.Definition.EntityDefinition.SkipLogicUpdateAllowed))
                {
                    continue;
                }

                entity.SortComponents();

                var components = entity.UpdateableLogicComponents;
                var numComponents = components.Count;
                for (int j = 0; j < numComponents; ++j)
                {
                    IUpdateableComponent component = components[j];
                    Profiling.Start(component.GetType().Name);
                    if (component.IsActive)
                    {
                        var turnUpdateableComponent = component as ITurnUpdateableComponent;
                        var frameUpdateableComponent = component as IFrameUpdateableComponent;
                        if (IsInTurnUpdate && entity.Id != EntityId.InvalidId
                            && turnUpdateableComponent != null
                            && CurrentTurn >= turnUpdateableComponent.NextTurnUpdateTurn)
                        {
                            turnUpdateableComponent.DoTurnUpdate(turnUpdateableComponent.TurnsSinceTurnUpdate);
                        }

                        if (entity.Id != EntityId.InvalidId
                            && frameUpdateableComponent != null
                            && Singleton<Timer>.Instance.time > frameUpdateableComponent.NextFrameUpdateTime)
                        {
                            frameUpdateableComponent.DoFrameUpdate(frameUpdateableComponent.TimeSinceFrameUpdate);
                        }
                    }
                    Profiling.Stop();
                }
            }
        }

        /// <summary>
        /// The entity count is read once, so entities added during the loop wait for the next tick.
        /// </summary>
        void UpdateEntities()
        {
            var entities = LogicMain.EntityManager.UpdateableEntityCount;
            for (int i = 0; i < entities; ++i)
            {
                IEntity entity = LogicMain.EntityManager.GetUpdateableEntity(i);
                if (!entity.IsActive || !entity.IsReadyForUpdate || entity.Id == EntityId.InvalidId)
                {
                    continue;
                }

                var gameEntity = entity as GameEntity;
                // A game entity is skipped when it is unattached or an InteractableObject, both it
                // and its definition allow skipping, and its bucket is at least 0.5. A bucket of
                // 0.5 means at least 10 plus half the detection range away from the camera.
                if (gameEntity != null && (!gameEntity.IsAttached || gameEntity is InteractableObject) && (gameEntity.SkipLogicUpdateAllowed && gameEntity.DistanceBucket >= 0.5f && gameEntity.Definition.EntityDefinition.SkipLogicUpdateAllowed))
                {
                    continue;
                }

                // Components are sorted before the walk, so updates within an entity follow that
                // sorted order.
                entity.SortComponents();

                var components = entity.UpdateableLogicComponents;
                var numComponents = components.Count;
                for (int j = 0; j < numComponents; ++j)
                {
                    IUpdateableComponent component = components[j];
                    if (component.IsActive)
                    {
                        var frameUpdateableComponent = component as IFrameUpdateableComponent;
                        var turnUpdateableComponent = component as ITurnUpdateableComponent;
                        // Turn updates run only on turn ticks, and only once the current turn has
                        // reached the component's scheduled turn. The Id is checked again so that
                        // if an earlier update leaves the entity with an invalid Id, its remaining
                        // components are not updated.
                        if (IsInTurnUpdate && entity.Id != EntityId.InvalidId
                            && turnUpdateableComponent != null
                            && CurrentTurn >= turnUpdateableComponent.NextTurnUpdateTurn)
                        {
                            turnUpdateableComponent.DoTurnUpdate(turnUpdateableComponent.TurnsSinceTurnUpdate);
                        }

                        // Frame updates do not depend on turns. They run whenever the timer has
                        // passed the component's next frame update time, and receive the elapsed
                        // time the component reports.
                        if (entity.Id != EntityId.InvalidId
                            && frameUpdateableComponent != null
                            && Singleton<Timer>.Instance.time > frameUpdateableComponent.NextFrameUpdateTime)
                        {
                            frameUpdateableComponent.DoFrameUpdate(frameUpdateableComponent.TimeSinceFrameUpdate);
                        }
                    }
                }
            }
        }
        #endregion Functions

        #region Properties
        public bool IsInUpdate { get; private set; }
        public bool IsInTurnUpdate { get; private set; }
        private float FrameTime { get; set; }

        public int CurrentTurn
        {
            get { return m_currentTurn; }
        }

        public float LastTurnTime
        {
            get { return m_lastTurnTime; }
        }
        #endregion Properties

        #region Parameters
        public const int LatestGuaranteedTurnAfterStart = 1;

        private int m_currentTurn;
        /// <summary>
        /// Starts at 0, so the first turn begins once the logic clock reaches one interval, and it
        /// raises the turn count from 0 to 1.
        /// </summary>
        private float m_lastTurnTime;

        /// <summary>
        /// Turn interval, compared against the logic clock in Execute.
        /// </summary>
        private readonly float m_deltaTurns;
        #endregion Parameters
    }
}
