/*
 * Makes the class cards behave like tabs. Start registers a click handler on each card's trigger,
 * deactivates every card and activates the first. A click deactivates the previous card and
 * activates the clicked one.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.State;

public class ClassChooseNavigation : MonoBehaviour
{
	[SerializeField]
	private List<ClassChooseContainer> m_containerList;

    private ClassChooseContainer m_currentTab;
    private ClassChooseContainer m_lastTab;


    private void Start()
    {
	    for( int i = 0; i < m_containerList.Count; i++ )
	    {
		    EventDelegate.Add(m_containerList[i].ActivateTabTrigger.onClick,OnClickedTab);
            m_containerList[i].GetDeActivated();
	    }

        // The container list must hold at least one card.
        m_currentTab = m_containerList[0];
        m_lastTab    = m_containerList[0];

        this.m_currentTab.GetActivated();
    }

    private void OnDestroy()
    {
        for( int i = 0; i < m_containerList.Count; i++ )
        {
            EventDelegate.Remove(m_containerList[i].ActivateTabTrigger.onClick,OnClickedTab);
        }
    }

    private void OnClickedTab()
    {
        if( m_lastTab != null)
        {
            m_lastTab.GetDeActivated();
        }

        // The clicked trigger's GameObject must carry a ClassChooseContainer, or GetActivated is
        // called on null.
        m_currentTab = UIEventTrigger.current.gameObject.GetComponent<ClassChooseContainer>();
        m_currentTab.GetActivated();

        m_lastTab = m_currentTab;
    }
}
