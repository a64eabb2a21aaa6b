/*
 * Spawns a pigeon on each child of a "PigeonLocators" object when the component activates, and
 * makes them take off during an interaction. Each pigeon starts idling at a random yaw and a
 * random point in its idle animation. OnStartInteraction gives every pigeon a takeoff time with a
 * random 0 to 1 delay. Update must be called afterwards to set the animator's TakeOffID once that
 * delay has passed, and OnEndInteraction clears the parameter and hides the pigeons.
 */
using System;
using Database;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class PigeonryComponent : Component
    {
        /// <summary>
        /// Holds one spawned pigeon, its locator and animator, and its takeoff timing.
        /// </summary>
        private class PigeonContainer
        {
            private static readonly AnimatorStateMachineStatic.StateHashValue s_Idle = new AnimatorStateMachineStatic.StateHashValue("Base Layer.PigeonIdle");

            /// <summary>
            /// Animator integer parameter: 0 means no takeoff, and the other values select a
            /// takeoff variant.
            /// </summary>
            private static int s_TakeOffId = Animator.StringToHash("TakeOffID");
            private const int s_NumberOfTakeOffs = 3;

            #region Constructors

            public PigeonContainer(GameObject _locator)
            {
                Locator = _locator;
                ItemDef pigeonDef = Main.Instance.GameDB.GetItem<ItemDef>(Singleton<GlobalGameIDs>.Instance.m_envInPigeonDynamic);
                UnityEngine.Object pigeonItem = pigeonDef.ItemPrefab.GetObject<UnityEngine.Object>();
                // A pigeon prefab instance is created for each locator from the game database
                // item.
                Pigeon = UnityEngine.Object.Instantiate(pigeonItem) as GameObject;

                ItemHelper.SetupLOD(Pigeon, 0.05f);
                Pigeon.transform.parent = _locator.transform;
                Pigeon.transform.localPosition = Vector3.zero;
                // A random yaw and a random starting animation time keep the pigeons from looking
                // and moving in unison.
                Pigeon.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0.0f, 360.0f), Vector3.up);
                Rendering.ConfigureLightProbes(Pigeon, null);

                Animator = Pigeon.GetComponent<Animator>();

                Animator.Play(s_Idle.NameHash, 0, UnityEngine.Random.Range(0.0f, 1.0f));
            }

            #endregion

            #region Properties

            public GameObject Locator { get; private set; }

            public GameObject Pigeon { get; private set; }

            public Animator Animator { get; private set; }

            private float TakeoffStartTime { get; set; }

            private float TakeoffOffsetTime { get; set; }

            private bool TakeoffStarted { get; set; }

            #endregion

            #region Methods

            public void Takeoff()
            {
                TakeoffStartTime = LogicMain.CurrentTime;
                // A random delay of 0 to 1 spreads out the takeoffs of the individual pigeons.
                TakeoffOffsetTime = LogicMain.Random.Rand(0.0f, 1.0f);
            }

            public void Update()
            {
                // The TakeoffStarted flag makes the parameter get set once, on the first update
                // after start time plus delay.
                if (!TakeoffStarted && LogicMain.CurrentTime > TakeoffStartTime + TakeoffOffsetTime)
                {
                    TakeoffStarted = true;
                    Animator.SetInteger(s_TakeOffId, LogicMain.Random.Rand(1, s_NumberOfTakeOffs));
                }
            }

            public void Reset()
            {
                Animator.SetInteger(s_TakeOffId, 0);
            }

            #endregion
        } // class PigeonContainer

        //-----------------------
        // Component

        public PigeonryComponent(IEntity _entity)
            : base(_entity)
        {
        }

        private float InteractionStartTime { get; set; }

        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.PigeonryComponent; }
        }

        /// <summary>
        /// One container per child of the locator object; without a PigeonLocators child, no
        /// pigeons are created.
        /// </summary>
        private void InitializePigeons()
        {
            GameObject pigeonLocators = GameObjectEntity.GameObject.FindChildByName("PigeonLocators");
            if (pigeonLocators != null)
            {
                for (int i = 0; i < pigeonLocators.transform.childCount; ++i)
                {
                    m_Pigeons.Add(new PigeonContainer(pigeonLocators.transform.GetChild(i).gameObject));
                }
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();
            Rendering.ConfigureLightProbes(GameObjectEntity.GameObject, null);
            // Pigeons are created on activation, so each activation adds a new set to m_Pigeons.
            InitializePigeons();
        }

        //-----------------------
        // API

        public void OnStartInteraction()
        {
            InteractionStartTime = LogicMain.CurrentTime;

            for (int i = 0; i < m_Pigeons.Count; ++i)
            {
                m_Pigeons[i].Takeoff();
            }
        }

        public void Update()
        {
            for (int i = 0; i < m_Pigeons.Count; ++i)
            {
                m_Pigeons[i].Update();
            }
        }

        public void OnEndInteraction()
        {
            for (int i = 0; i < m_Pigeons.Count; ++i)
            {
                m_Pigeons[i].Reset();
                // Pigeons are hidden, not destroyed, so their objects stay in the list.
                m_Pigeons[i].Pigeon.SetActive(false);
            }
        }

        //-----------------------

        private BBList<PigeonContainer> m_Pigeons = new BBList<PigeonContainer>();
    } // class PigeonryComponent
}
