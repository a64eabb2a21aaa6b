/*
 * Abstract base for triggers: when enabled, it takes the TriggerAction on its GameObject and
 * registers with TriggerManager, which calls RegisterTick. Subclasses call TryEnter or TryLeave,
 * and m_state moves only when the action allows it.
 */
using UnityEngine;

abstract class Trigger : MonoBehaviour
{
    protected enum State
    {
        Inside,
        Outside
    }

    protected State m_state = State.Outside;

    protected TriggerAction m_action;

    public abstract void RegisterTick();

    public abstract void UnregisterTick();

	protected void OnEnable()
	{
		m_action = GetComponent<TriggerAction>();
		TriggerManager.Register(this);
	}
	
    protected void OnDisable()
    {
        TriggerManager.Unregister(this);
    }

    public virtual bool Validate(bool verbose)
    {
        bool valid = true;
        
        // A trigger without a TriggerAction fails validation, and TriggerManager's editor-only
        // check then disables it.
        if (m_action == null)
        {
            valid = false;
        }

        return valid;
    }

    protected void TryEnter()
    {
        if (m_action.CanEnter())
        {
            m_action.Enter();
            m_state = State.Inside;
        }
    }

    protected void TryLeave()
    {
        if (m_action.CanLeave())
        {
            m_action.Leave();
            m_state = State.Outside;
        }
    }
}
