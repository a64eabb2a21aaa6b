/*
 * Changes screens on click. The button stores only a target screen id; on click it asks
 * UIScreenChangerHelper whether the id should be redirected, then calls
 * UIScreenManager.ChangeScreen with its in and out tweens.
 */
using Assets.Scripts.UI.State;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UIScreenChanger : UIInputReactor
    {
        [SerializeField]
        private UIScreen m_screen;

        [SerializeField]
        private UITweener m_in;

        [SerializeField]
        private UITweener m_out;

        private UIButton m_button;

        [SerializeField]
        private EScreenID m_screenID = EScreenID.Invalid;


        /// <summary>
        /// Unity calls this in the editor. A dragged-in screen is turned into its id and the
        /// reference is dropped, so only m_screenID is kept.
        /// </summary>
        public void OnValidate()
        {
            if (m_screen != null)
            {
                m_screenID = m_screen.ScreenId;
                m_screen = null;
            }
        }

        public EScreenID ScreenID
        {
            get { return m_screenID; }
            set { m_screenID = value; }
        }

        /// <summary>
        /// The getter looks the screen up by id. The setter only stores m_screen, which leaves
        /// m_screenID unchanged until OnValidate runs.
        /// </summary>
        public UIScreen Screen
        {
            get { return UIScreenManager.Instance.GetScreen(m_screenID); }
            set { m_screen = value; }
        }

        public UITweener InTween
        {
            get { return m_in; }
            set { m_in = value; }
        }

        public UITweener OutTween
        {
            get { return m_out; }
            set { m_out = value; }
        }
        
        public bool IsCurrentScreentActive
        {
            get { return UIScreenManager.Instance.CurrentScreenId == m_screenID; }
        }


        private void Awake()
        {
            if (InTween)
                InTween.enabled = false;

            if (OutTween)
                OutTween.enabled = false;
            
            m_button = GetComponent<UIButton>();
        }

        protected override void DoReactOnClick()
        {
            if (m_screenID != EScreenID.Invalid)
            {
                var screenIDToUse = UIScreenChangerHelper.IsScreenChangeValid(m_screenID);
                // With no UIButton on the object, every click goes through; otherwise a disabled
                // button blocks the change.
                if (m_button == null || m_button.isEnabled)
                {
                    UIScreenManager.Instance.ChangeScreen(screenIDToUse, new UITweenHandle(InTween, OutTween));
                }
            }
        }
    }
}
