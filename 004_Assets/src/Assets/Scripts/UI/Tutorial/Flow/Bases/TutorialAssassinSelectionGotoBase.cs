/*
 * Goto tutorial step that hides an optional skill wheel widget, set in the inspector, while the
 * step is active and shows it again on deactivation. A null wheel is skipped both times.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialAssassinSelectionGotoBase : TutorialGotoBase
    {
        [SerializeField]
        private UIWidget m_skillWheel;

        protected void Awake()
        {
        }

        public override void Activate()
        {
            base.Activate();
           
            if (m_skillWheel != null)
            {
                m_skillWheel.gameObject.SetActive(false);
            }
        }

        public override void Deactivate()
        {
            if (!IsActive)
            {   // prevent double de-activation;
                return;
            }
            base.Deactivate();
            
            if (m_skillWheel != null)
            {
                m_skillWheel.gameObject.SetActive(true);
            }
        }

    }
}
