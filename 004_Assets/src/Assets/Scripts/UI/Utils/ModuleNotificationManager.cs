/*
 * Holds a public list of EventDelegate callbacks for module changes; this class itself never runs
 * them.
 */
using System.Collections.Generic;

namespace Assets.Scripts.UI.Utils
{
    public class ModuleNotificationManager
    {
        public List<EventDelegate> onModulesChanged = new List<EventDelegate>();
    }
}
