using Assets.Scripts.Mission.HUD;
using UnityEngine;

namespace Assets.Scripts.Mission.UI
{
    /// <summary>
    /// Unity serializes the three private fields. SubSystem has no setter, so only serialized data
    /// or an override in a subclass can change it.
    /// </summary>
    [System.Serializable]
    public class UISubSystemLayout : IUISubSystemLayout
    {
        /// <summary>The border offset</summary>
        [SerializeField]
        private Vector2 m_borderOffset;
        /// <summary>The screen anchor</summary>
        [SerializeField]
        private ScreenAnchor m_screenAnchor;
        /// <summary>The subsystem</summary>
        [SerializeField]
        private EUISubSystem m_subSystem;

        /// <summary>Gets or sets the border offset</summary>
        public Vector2 BorderOffset
        {
            get { return m_borderOffset; }
            set { m_borderOffset = value; }
        }

        /// <summary>Gets or sets the screen anchor</summary>
        public ScreenAnchor ScreenAnchor
        {
            get { return m_screenAnchor; }
            set { m_screenAnchor = value; }
        }

        /// <summary>Gets the subsystem</summary>
        public virtual EUISubSystem SubSystem
        {
            get { return m_subSystem; }
        }
    }
}
