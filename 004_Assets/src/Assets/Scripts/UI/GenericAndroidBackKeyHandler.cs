using UnityEngine;
using SharedBaseLib.Core;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI
{

    /// <summary>
    /// This component could be used to implement closing behaviour on a generic
    /// android back key event (e.g. close a built in popup or so).
    /// 
    /// The component needs a UIButtonProxy assigned.
    /// </summary>
    public class GenericAndroidBackKeyHandler : MonoBehaviour
    {
        /// <summary>
        /// The list is ordered by enable time, and the back key closes its last entry.
        /// </summary>
        public static BBList<GenericAndroidBackKeyHandler> CloseButtonsForGenericBackButtonList = new BBList<GenericAndroidBackKeyHandler>();

        [SerializeField]
        private UIButtonProxy m_buttonProxy = null;

        private void OnEnable()
        {
            CloseButtonsForGenericBackButtonList.Add(this);
        }

        private void OnDisable()
        {
            // Removal on disable means a hidden popup is never chosen by the back key.
            CloseButtonsForGenericBackButtonList.Remove(this);
        }

        public void Close()
        {
            // Without a proxy, Close does nothing, but the back key still counts the press as
            // handled.
            if (m_buttonProxy != null)
            {
                m_buttonProxy.OnButtonClick();
            }
        }
    }
}
