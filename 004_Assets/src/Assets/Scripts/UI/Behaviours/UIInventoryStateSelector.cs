/*
 * Records which inventory screen state to start in whenever any of the assigned screen changers
 * triggers, by writing m_state to the static UIInventoryScreen.StartingState.
 */
#region Using Directives

using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Behaviours
{
    public class UIInventoryStateSelector : MonoBehaviour
    {
        #region Inspector Variables 

        [SerializeField]
        [CheckAssigned]
        private UIInventoryScreenData.EScreenState m_state;

        [SerializeField]
        [CheckAssigned]
        private UIScreenChanger[] m_changers;

        #endregion //Inspector Variables 

        #region Methods

        private void Awake() { }

        private void OnEnable()
        {
            // A null or empty array means there is nothing to subscribe to.
            if(m_changers == null || m_changers.Length == 0)
            {
                return;
            }

            for(int i = 0; i < m_changers.Length; i++)
            {
                // Each changer gets this handler on enable, and OnDisable removes it again with a
                // matching loop.
                EventDelegate.Add(m_changers[i].onTrigger, OnChangeTriggered);
            }
        }

        private void OnDisable()
        {
            if(m_changers == null || m_changers.Length == 0)
            {
                return;
            }

            for(int i = 0; i < m_changers.Length; i++)
            {
                EventDelegate.Remove(m_changers[i].onTrigger, OnChangeTriggered);
            }
        }

        private void OnChangeTriggered()
        {
            // Only the static starting state is written here; nothing else is changed by this
            // handler.
            UIInventoryScreen.StartingState = m_state;
        }

        #endregion //Methods  
    }
}
