/*
 * Shows one support tab. Setting Queue looks up that queue's text ids and fills the heading,
 * description and button. A click mails support for every queue except Refound. For Refound it
 * shows a loading overlay and asks the profile's data store to restore completed store
 * transactions, then waits for the answer on a callback. That callback hides the overlay and, on
 * success, shows a popup.
 */
using SolraDor.Utils;
using Assets.Scripts.Native;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Support;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;

using UnityEngine;

namespace Assets.Scripts.UI.Screens.SupportScreen
{
    public class SupportTabView : MonoBehaviour
    {
        [SerializeField]
        private UIExtendedLabel m_headingLabel;

        [SerializeField]
        private UIExtendedLabel m_descriptionLabel;

        [SerializeField]
        private UIButtonProxy m_supportButton;
        

        private SupportDescription  m_supportDesc;
        
        public ESupportQueue       Queue
        {
            get { return m_queue; }
            set
            {
                m_queue = value;
                UpdateData();
            }
        }
        private ESupportQueue m_queue;

        private void Awake()
        {
           
        }
        
        private void OnEnable()
        {
            EventDelegate.Add(m_supportButton.onClick, OnButtonClicked);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_supportButton.onClick, OnButtonClicked);
        }

        private void OnDestroy()
        {
            var dataStore = Singleton<StateManager>.Instance.ProfileManager.DataStore;
            dataStore.RestoreShopResponseCallback -= OnRestoreSuccessfulCallback;
        }

        private void UpdateData()
        {
            m_supportDesc = null;
            
            
            // When the queue has no entry, TryGetValue leaves m_supportDesc null and the labels
            // keep their previous text.
            if ( SolraDor.Utils.Singleton<UIDataMapper>.Instance.SupportDescription.TryGetValue( (int)Queue, out m_supportDesc ) )
            {
                m_headingLabel.text = LocalizationManager.Instance.Get( m_supportDesc.HeadingId );
                m_descriptionLabel.text = LocalizationManager.Instance.Get( m_supportDesc.DescriptionId );
                m_supportButton.Button.SetLabel( m_supportDesc.ButtonTextId );


            }
        }
        
        
        private void OnButtonClicked()
        {
            // The restore path also needs a description, because its popup texts come from it. A
            // Refound tab without one does nothing.
            if ( m_queue != ESupportQueue.Refound )
            {
                NativeTools.SendMail( Queue );
            }
            else if ( m_supportDesc != null )
            {
                // try to restore anything that is currently owned in the store
                
                Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
                
                var dataStore = Singleton<StateManager>.Instance.ProfileManager.DataStore;
                // Subscribes before starting the restore, so an answer raised during the call is
                // still caught.
                dataStore.RestoreShopResponseCallback += OnRestoreSuccessfulCallback;
                dataStore.RestoreCompletedTransactions();
            }
        }
        
        private void OnRestoreSuccessfulCallback( bool _successful )
        {
            var dataStore = Singleton<StateManager>.Instance.ProfileManager.DataStore;
            // The handler removes itself on the first answer, and OnDestroy removes it if the tab
            // goes away before an answer arrives.
            dataStore.RestoreShopResponseCallback -= OnRestoreSuccessfulCallback;
            // The overlay is hidden whether or not the restore worked. A failure shows nothing
            // more.
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
            // if success show popup that everything went fine
            if ( _successful )
            {
                UIUtil.PopUpGeneric( m_supportDesc.PopupHeadingId, m_supportDesc.PopupDescriptionId );
            }
        }
    }
}
