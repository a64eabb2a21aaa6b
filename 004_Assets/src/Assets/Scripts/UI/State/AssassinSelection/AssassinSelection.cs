/*
 * Holds two UI selection states: the class type picked for a new assassin, with a validity flag,
 * and the id of a chosen assassin, whose changes notify listeners.
 */
using System.Collections.Generic;

namespace Assets.Scripts.UI.State.AssassinSelection
{
    /// <summary>
    /// Valid becomes true only once AvatarType is assigned; Clear resets the flag but keeps the
    /// last type.
    /// </summary>
    public class AssassinCreationSelection
    {
        private bool m_validType = false;
        private AcierProtocol.Assassin.EClassTypeId m_avatarType;

        public AcierProtocol.Assassin.EClassTypeId AvatarType
        {
            get
            {
                return m_avatarType;
            }

            set
            {
                m_avatarType = value;
                m_validType = true;
            }
        }

        public bool Valid
        {
            get { return m_validType; }
        }

        public void Clear()
        {
            m_validType = false;
        }
    };

    public class AssassinSelection
    {
        private string m_id;

        public string AssassinId
        {
            get
            {
                return m_id;
            }

            // Null or empty input is ignored, so the id cannot be cleared here. Listeners fire
            // only when the value changes, e.g. "a" to "a" fires nothing.
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                string old = m_id;
                m_id = value;
                if (old != m_id)
                    EventDelegate.Execute(onSelectionChange);
            }
        }

        public bool Valid
        {
            get { return !string.IsNullOrEmpty(m_id); }
        }

        /// <summary>
        /// Clears without notifying listeners, so a later set of the same previous id will fire.
        /// </summary>
        public void Clear()
        {
            m_id = string.Empty;
        }

        /// <summary>
        /// Executed by the AssassinId setter on each real change.
        /// </summary>
        public List<EventDelegate> onSelectionChange = new List<EventDelegate>();
    };    
}
