/*
 * Keeps one global list of running updateables and steps them all in UpdateFrame with the
 * game-time delta. An entry whose UpdateFrame returns true is removed in the same pass. Adding and
 * removing are refused while a pass runs. Reset empties the list without telling the entries, so
 * their IsRunning flags are left as they were.
 */
using Assets.Scripts.Engine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public static class AutoUpdateManager
    {
        #region Variables

        private static bool m_IsUpdating;
        private static readonly BBList<IAutoUpdateable> s_Updateables = new BBList<IAutoUpdateable>();

        #endregion

        #region Public member functions

        public static void Reset()
        {
            s_Updateables.Clear();
        }
        
        public static bool RegisterUpdateable(IAutoUpdateable _updateable)
        {
            // Refused during UpdateFrame, since the loop expects the list to change only through
            // its own removals. Returns whether it was added.
            if (global::Assets.Scripts.Engine.Helpers.Verify(!m_IsUpdating))
            {
                s_Updateables.Add(_updateable);
                return true;
            }
            return false;
        }

        public static bool UnregisterUpdateable(IAutoUpdateable _updateable)
        {
            // Refused during UpdateFrame, as registering is. Returns whether it was removed.
            if (global::Assets.Scripts.Engine.Helpers.Verify(!m_IsUpdating))
            {
                s_Updateables.Remove(_updateable);
                return true;
            }
            return false;
        }

        public static void UpdateFrame(float _gameTimeDelta)
        {
            m_IsUpdating = true;

            // i caches the count and is refreshed after each removal, and j-- makes the loop
            // revisit the slot now holding the next entry. With [A, B, C] and A finishing at j =
            // 0, the count drops to 2 and B is checked at j = 0.
            for (int i = s_Updateables.Count, j = 0; j < i; j++)
            {
                if (s_Updateables[j].UpdateFrame(_gameTimeDelta))
                {
                    s_Updateables.RemoveAt(j);
                    i = s_Updateables.Count;
                    j--;
                }
            }

            m_IsUpdating = false;
        }

        #endregion
    }
}
