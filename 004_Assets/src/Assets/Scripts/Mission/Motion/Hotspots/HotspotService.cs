/*
 * Singleton that builds one manager of each hotspot kind and dispatches interactions to them. The
 * constructor creates the managers, then initializes the seven listed ones in list order, each in
 * its own profiling section. Interact and LeaveInteraction ask the listed managers in that same
 * order and stop at the first that accepts. SpotInspectionManager is created after that loop and
 * is not in the list, so it is neither initialized there nor dispatched to. GetCurrentHideout
 * checks the rooftop garden, bench and haystack managers, in that order.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Debug;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public class HotspotService : Singleton<HotspotService>
    {
        readonly RooftopGardenManager m_RooftopGardenManager;
        readonly BenchManager m_BenchManager;
        readonly HaystackManager m_HaystackManager;
        readonly CodexManager m_CodexManager;
        readonly InteractableMissionObjectManager m_InteractableMissionObjectManager;
        readonly OffMeshLinkManager m_OffmeshLinkManager;
        /// <summary>
        /// The order of this list is both the initialization order and the dispatch priority.
        /// </summary>
        readonly List<IHotspotManager> m_objectManagers;
        readonly StalkingZoneManager m_StalkingZoneManager;
        readonly SpotInspectionManager m_spotInspectionManager;
       
        public HotspotService()
        {
            Profiling.Start("HotspotService::HotspotService()", float.MaxValue);
            m_RooftopGardenManager = new RooftopGardenManager();
            m_BenchManager = new BenchManager();
            m_HaystackManager = new HaystackManager();
            m_CodexManager = new CodexManager();
            m_InteractableMissionObjectManager = new InteractableMissionObjectManager();
            m_OffmeshLinkManager = new OffMeshLinkManager();
            m_StalkingZoneManager = new StalkingZoneManager();
            // The list order differs from construction order: haystack, codex, mission objects,
            // off-mesh links, bench, rooftop garden, then stalking zones.
            m_objectManagers = new List<IHotspotManager>
            {
                m_HaystackManager,
                m_CodexManager,
                m_InteractableMissionObjectManager,
                m_OffmeshLinkManager,
                m_BenchManager,
                m_RooftopGardenManager,
                m_StalkingZoneManager
            };
            for(int i = 0; i < m_objectManagers.Count; i++)
            {
                // Each manager's initialization is profiled under its type name, nested inside the
                // constructor's section.
                Profiling.Start(m_objectManagers[i].GetType().ToString(), float.MaxValue);
                m_objectManagers[i].Initialize();
                Profiling.Stop();
            }

            // Created only after the listed managers have been initialized.
            m_spotInspectionManager = new SpotInspectionManager();

            Profiling.Stop();
        }

        public RooftopGardenManager RooftopGardenManager
        {
            get
            {
                return m_RooftopGardenManager;
            }
        }

        public BenchManager BenchManager
        {
            get
            {
                return m_BenchManager;
            }
        }

        public HaystackManager HaystackManager
        {
            get
            {
                return m_HaystackManager;
            }
        }

        public StalkingZoneManager StalkingZoneManager
        {
            get
            {
                return m_StalkingZoneManager;
            }
        }

        public CodexManager CodexManager
        {
            get
            {
                return m_CodexManager;
            }
        }

        public InteractableMissionObjectManager InteractableMissionObjectManager
        {
            get
            {
                return m_InteractableMissionObjectManager;
            }
        }

        public OffMeshLinkManager OffMeshLinkManager
        {
            get
            {
                return m_OffmeshLinkManager;
            }
        }

        public SpotInspectionManager SpotInspectionManager
        {
            get
            {
                return m_spotInspectionManager;
            }
        }

        public bool Interact(AssassinCharacter _assassin, GameObject _gameObject, NavMeshAgent _navMeshAgent)
        {
            for (int i = 0; i < m_objectManagers.Count; i++)
            {
                // The first manager that returns true ends the loop. For example, when the
                // haystack manager accepts a GameObject, the codex manager is never asked.
                // Managers whose GetEntity finds no entity of their type return false and let the
                // loop move on.
                if (m_objectManagers[i].Interact(_assassin, _gameObject, _navMeshAgent))
                    return true;
            }
            return false;
        }

        public bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
        {
            for (int i = 0; i < m_objectManagers.Count; i++)
            {
                // The first successful leave ends the loop. Every manager shown here runs the same
                // base turn and movement gate, so when that gate fails for one, it fails for each
                // of them.
                if (m_objectManagers[i].LeaveInteraction(_assassin, _destination))
                    return true;
            }
            return false;
        }

        public HideoutObject GetCurrentHideout()
        {
            // The first non-null hideout wins, checked as rooftop garden, then bench, then
            // haystack; with none active the result is null.
            HideoutObject hiddenObject = RooftopGardenManager.Current;
            if(hiddenObject == null)
                hiddenObject = BenchManager.Current;
            if(hiddenObject == null)
                hiddenObject = HaystackManager.Current;
            return hiddenObject;
        }
    }
}
