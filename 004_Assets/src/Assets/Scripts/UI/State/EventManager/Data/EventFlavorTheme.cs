/*
 * Picks a flavor theme from the event's "flavor" property during base construction and ignores
 * every other property.
 */
using System;
using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;

namespace Assets.Scripts.UI.State.EventManager.Data
{
    public class EventFlavorTheme : EventBase
    {
        #region Properties

        public ThemesManager.EFlavorTheme FlavorThemeType { get; private set; }

        public EventFlavorTheme(Event _event) : base(_event)
        {
        }

        #region Protected data

        private const string c_flavorParamName = "flavor";

        #endregion

        #endregion

        protected override void OnProcessEvent(Event _event)
        {
            // Matching ignores case. If "flavor" appears more than once the last one wins, and if
            // it is absent FlavorThemeType keeps the enum's default value.
            for (int i = 0; i < _event.properties.Length; i++)
            {
                var property = _event.properties[i]; 
                if (string.Compare(property.name, c_flavorParamName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    FlavorThemeType = property.ParseEnum<ThemesManager.EFlavorTheme>();
                }
            }
        }
    }
}
