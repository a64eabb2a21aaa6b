/*
 * Shop news evaluator: Value becomes true when the basic tutorial is finished and some shop event
 * in its valid state has not been marked as seen in LocalStorage. Update scans every shop event
 * type's manager. The event manager's change event rescans only the manager passed in its
 * arguments, and can only set Value from the tutorial state when it finds an unseen event.
 */
using System.Collections.ObjectModel;

using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;

using SolraDor.Utils;

using AcierProtocol;

public class UIShopEvaluator : Assets.Scripts.UI.Notifications.UINewsEvaluatorBase
{
    #region INewsEvaluator Implementation

    public override Assets.Scripts.UI.Notifications.ENewsType Type
    {
        get { return Assets.Scripts.UI.Notifications.ENewsType.Shop; }
    }

    public override void Init()
    {
        base.Init();

        StateManager.Instance.EventManager.OnChanged += OnEventManagerChanged;
    }
    private void OnEventManagerChanged(params object[] _params)
    {
        // Expects the changed EventManagerBase as the first argument.
        EventManagerBase eventManager = (EventManagerBase)_params[0];
        LocalStorage localStorage = LocalStorage.Instance;
        EEventType type = eventManager.ManagerType;

        ReadOnlyCollection<EventBase> events = eventManager.Events;

        for (int i = 0; i < events.Count; i++)
        {
            EventBase evt = events[i];

            // When no event in this manager is unseen, Value is left as it was; clearing happens
            // only in Update.
            if (evt.LastValidState && localStorage.SHOPGetValue(type, evt.CRC32) == false)
            {
                Value = Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished;
                break;
            }
        }
    }
    public override void Destroy()
    {
        base.Destroy();
        StateManager.Instance.EventManager.OnChanged -= OnEventManagerChanged;
    }
    public override void Update()
    {
        LocalStorage localStorage   = LocalStorage.Instance;
        var types                   = System.Enum.GetValues(typeof(EEventType));
        EventManager eventManager   = StateManager.Instance.EventManager;
        // The outer loop condition stops at the first shop type with an unseen event, while the
        // inner break only leaves that type's event list.
        bool hasAtLeastOneTypeShopEventNew = false;

        //Check all events of current shop event managers, stop at the first one that has not been viewed

        for (int i = 0; i < types.Length && hasAtLeastOneTypeShopEventNew == false; ++i)
        {
            EEventType type  = (EEventType)types.GetValue(i);
            // Non-shop event types share the enum and are skipped.
            if (EventManager.IsShopEventType(type) == false)
            {
                continue;
            }

            EventManagerBase manager = eventManager.GetEventManger(type);
            
            // A shop type with no registered manager contributes nothing.
            if(manager == null)
            {
                continue;
            }

            ReadOnlyCollection<EventBase> events = manager.Events;
        
            for (int j = 0; j < events.Count; j++)
            {
                EventBase evt = events[j];
                
                if (evt.LastValidState && localStorage.SHOPGetValue(type, evt.CRC32) == false)
                {
                    hasAtLeastOneTypeShopEventNew = true;
                    break;
                }
            }

            
        }

        // With an unfinished tutorial the result is false even when unseen shop events exist.
        Value = Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished && hasAtLeastOneTypeShopEventNew;
    }

    #endregion
}
