/*
 * Runs an NPC's behaviour tree on the turn clock. On registration it requests a tree holder using
 * the NPC definition's tree path and builds runtime data for this NPC. Each turn update advances
 * the tree, then recomputes how many turns to wait from attachment and distance bucket. Once the
 * Unity side is attached and initialized, it listens for exiting animation tasks and schedules a
 * turn update whenever the base animation layer empties. Deactivating cancels any running tree
 * work.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
    using Assets.Scripts.Mission.AI.NpcBehavior;
    using Assets.Scripts.Mission.AI.System;
    using static Assets.Scripts.Mission.Definitions.NpcData;
    using Assets.Scripts.Mission.Logic.Entities;

    using SolraDor.Debug;
    using SolraDor.Utils;

    public class CharacterAi : UnityComponentListeningTurnUpdateableComponent
    {
        private const int DefaultIntervalTurns = 1;
        /// <summary>
        /// Multiplier on the distance bucket when spacing out updates.
        /// </summary>
        private const int FarIntervalTurns = 11;
        /// <summary>
        /// Interval used while there is no game entity or it is not attached.
        /// </summary>
        private const int NotAttachedIntervalTurns = 15;

        /// <summary>
        /// Stays 0 until the first DoTurnUpdate computes it.
        /// </summary>
        private int m_TurnUpdateIntervalTurns;

        public CharacterAi(IEntity _entity) : base(_entity)
        {
        }

        public override bool IsActive
        {
            get { return base.IsActive; }
			set
			{
				// Running work is cancelled only on an active-to-inactive transition, and before
				// the base flag changes.
				if (false == value && base.IsActive)
				{
					CancelRunning();
				}

				base.IsActive = value;
			}
        }

        private NpcCharacter NpcCharacter
        {
            get
            {
                // Returns null for a non-NPC entity; the members below dereference it without a
                // check.
                return (this.Entity) as NpcCharacter;
            }
        }

        public NpcTreeHolder BehaviorTreeHolder
        {
            get;
            private set;
        }

        public NpcRuntimeData TreeRuntimeData
        {
            get;
            private set;
        }

        public sealed override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.CharacterAi; }
        }

        public override int TurnUpdateIntervalTurns
        {
            get
            {
                return this.m_TurnUpdateIntervalTurns;
            }
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            Profiling.Start("CharacterAI::DoUpdate()", float.MaxValue);

            // The tree advances first, then the next interval is computed, and the base
            // bookkeeping runs last.
            this.BehaviorTreeHolder.UpdateTurn(this.TreeRuntimeData);
            this.CalcNumberTurnsBetweenUpdates();

            base.DoTurnUpdate(_deltaTurns);
            Profiling.Stop();
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            // A turn update is scheduled here and again in OnAttachedAndInitialized, which may run
            // later once the wrapper initializes.
            this.ScheduleTurnUpdate(false);
        }

        public override void OnAttachedAndInitialized()
        {
            base.OnAttachedAndInitialized();

            // Paired with the unsubscribe in Detach.
            NpcCharacter.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited += OnAnimationTaskExited;
            this.BehaviorTreeHolder.OnAttachedAndInitialized(this.TreeRuntimeData);
            this.ScheduleTurnUpdate(false);
        }

        public override void Detach()
        {
            NpcCharacter.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited -= OnAnimationTaskExited;
            base.Detach();
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            string treeUniqueId = this.NpcCharacter.NpcDefinition.Definition.BehaviorTreePath;

            // The "as" cast yields null if the service returns a holder of another type.
            this.BehaviorTreeHolder = Singleton<BehaviorTreeService>.Instance.RequestBehaviorTreeHolder(treeUniqueId, BehaviorTreeCategory.Npc) as NpcTreeHolder;

            this.TreeRuntimeData = new NpcRuntimeData();

            this.TreeRuntimeData.Init(this.NpcCharacter);
            this.IsActive = true;
        }

        public override void OnUnregistered()
        {
            //need to dispose the treeRuntime data first as it uses some things
			this.TreeRuntimeData.Dispose();
        }

		public void CancelRunning()
		{
			this.BehaviorTreeHolder.CancelRunning(this.TreeRuntimeData);
		}

        private void OnAnimationTaskExited(object _sender, AnimationTaskManager.AnimationTaskEventArgs _eventArgs)
        {
            // The update is scheduled only when no task is left on the base animation layer.
            if (NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetTaskCount(AnimationTaskManager.ELayer.Base) == 0)
                this.ScheduleTurnUpdate(false);
        }

        private void CalcNumberTurnsBetweenUpdates()
        {
            if (GameEntity == null || GameEntity.IsAttached == false)
            {
                m_TurnUpdateIntervalTurns = CharacterAi.NotAttachedIntervalTurns;
            }
            else
            {
                // Farther buckets update less often: bucket 0 gives an interval of 1 turn and
                // bucket 1 gives 1 + 11 = 12.
                m_TurnUpdateIntervalTurns = 1 + (int)(GameEntity.DistanceBucket * FarIntervalTurns);
            }
        }
    }
}
