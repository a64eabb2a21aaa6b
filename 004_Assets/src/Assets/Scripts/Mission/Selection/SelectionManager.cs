/*
 * Holds the single current selection as a singleton and keeps it consistent with IsSelectable.
 */
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Selection
{
    public class SelectionManager : Singleton<SelectionManager>, ISelectionProvider
    {
        private ISelectable m_selection;

        public void UpdateSelection()
        {
            // Drops a selection that is no longer selectable; going through the setter clears its
            // highlight and notifies combat.
            if (Selection != null && !Selection.IsSelectable())
            {
                Selection = null;
            }
        }

		public EntityId SelectedEntityId
		{
			get { return Selection == null ? EntityId.InvalidId : Selection.Id; }
		}		
        
        public ISelectable Selection
        {
			get { return m_selection; }

            set
            {
                if (value == m_selection)
                {
                    return;
                }

                // A non-selectable value is ignored silently, and the previous selection stays.
                if (value != null && !value.IsSelectable())
                {
                    return;
                }

                if (m_selection != null)
                {
                    m_selection.SetSelected(false);
                }

                m_selection = value;

                if (m_selection != null)
                {
                    m_selection.SetSelected(true);
                }

                // Combat is notified after every real change, including clearing to null.
                LogicMain.LogicInterface.Combat_Select();
            }
        }
    }
}
