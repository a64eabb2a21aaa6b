/*
 * Records each profile level-up locally: Initialize subscribes a handler to the ProfileManager's
 * OnLevelUp event and Clear unsubscribes it, so the two must be called in pairs.
 */
using Assets.Scripts.UI.Interfaces;
using System.Collections.Generic;
using Database;
using Assets.Scripts.Database;
using SolraDor.Utils;

namespace Assets.Scripts.UI.State {
    public class PersistentStateManager : IInitialized {

        public void Initialize()
        {
            StateManager.Instance.ProfileManager.OnLevelUp += ProfileManagerOnOnLevelUp;
        }

        public void Clear()
        {
            StateManager.Instance.ProfileManager.OnLevelUp -= ProfileManagerOnOnLevelUp;
        }

        /// <summary>
        /// Stores the old and new levels as strings, plus a "seen" flag of "false", under the
        /// single key "level_up".
        /// </summary>
        private void ProfileManagerOnOnLevelUp(int _old, int _new)
        {
            Dictionary<string, object> levelupDic = new Dictionary<string, object>();
            levelupDic.Add("old", _old.ToString());
            levelupDic.Add("new", _new.ToString());
            levelupDic.Add("seen", "false");
            SolraDor.Utils.Singleton<LocalStorage>.Instance.GPSetValue("level_up", levelupDic);
        }
    }
}
