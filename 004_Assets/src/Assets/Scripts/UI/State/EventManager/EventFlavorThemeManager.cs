/*
 * Holds flavor theme events for the current template pass and tells callers which themes are
 * enabled. Change detection follows the base class CRC32 scheme, and Update raises OnChanged when
 * any event's validity flips.
 */
using Assets.Scripts.UI.State.EventManager.Data;
using AcierProtocol;
using Assets.Scripts.UI.State.ThemeManager;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventFlavorThemeManager : EventManagerBase
    {
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Flavor; }
        }

        public override void ProcessEvent(Event _event)
        {
            var flavorThemeEvent = new EventFlavorTheme(_event);

            bool hasSameEvent = HasInOldEvents(flavorThemeEvent);

            m_hasChanged |= !hasSameEvent;

            m_Events.Add(flavorThemeEvent);
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventFlavorTheme flavorThemeEvent = (EventFlavorTheme)m_Events[i];

                bool validity = flavorThemeEvent.LastValidState;
                // Compares each event's cached state with a fresh Validate result; one mismatch
                // makes OnChanged fire once after the loop.
                if (validity != flavorThemeEvent.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }

        /// <summary>
        /// Returns the first event of the given flavor theme that validates at call time, or null
        /// when none does.
        /// </summary>
        public EventFlavorTheme GetCategoryVisibilityEvent(ThemesManager.EFlavorTheme _flavorTheme)
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventFlavorTheme eventFound = (EventFlavorTheme)m_Events[i];
                if (eventFound.FlavorThemeType == _flavorTheme && eventFound.Validate())
                {
                    return eventFound;
                }
            }
            return null;
        }

        public bool IsThemeEnabled(ThemesManager.EFlavorTheme _flavorTheme)
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventFlavorTheme eventFound = (EventFlavorTheme)m_Events[i];
                // Enabled means at least one event for the theme passes Validate at call time. A
                // theme therefore turns off once its events stop validating, without a new
                // template pass.
                if (eventFound.FlavorThemeType == _flavorTheme && eventFound.Validate())
                {
                    return true;
                }
            }
            return false;
        }

    }

}
