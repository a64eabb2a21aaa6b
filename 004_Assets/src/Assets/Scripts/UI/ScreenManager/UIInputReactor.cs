/*
 * Base click component: a serialized trigger mode chooses whether OnClick or OnDelegateClick
 * responds. The click runs the onTrigger delegates, then the subclass's reaction.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    using System.Collections.Generic;
    using UnityEngine;
    abstract public class UIInputReactor : MonoBehaviour
    {
        public enum ETrigger
        {
            DelegateClick,
            StandardClick
        }

        public List<EventDelegate> onTrigger = new List<EventDelegate>();
        [SerializeField]
        private ETrigger m_trigger;

        abstract protected void DoReactOnClick();
        // this must be implemented by the behaviours


        void OnDestroy()
        {
            // Clears the delegate list so that a destroyed component keeps no references to its
            // targets.
            onTrigger.Clear();
        }

        public void OnClick()
        {
            if (m_trigger == ETrigger.StandardClick)
                DoClick();
        }

        public void OnDelegateClick()
        {
            if (m_trigger == ETrigger.DelegateClick)
                DoClick();
        }

        protected void DoClick()
        {
            // The inspector delegates run before the subclass's own reaction.
            EventDelegate.Execute(onTrigger);
            DoReactOnClick();
        }
    }
}
