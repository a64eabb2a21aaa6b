/*
 * Raises the inventory news flag when the basic tutorial is finished and local storage reports an
 * unseen item. The flag is recomputed on each Update call, on every inventory notification change
 * event, and on the base class's profile and tutorial callbacks.
 */
using System;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Notifications
{
    public class UIInventoryEvaluator : UINewsEvaluatorBase
    {
        #region INewsEvaluator Implementation

        public override ENewsType Type
        {
            get { return ENewsType.Inventory; }
        }

        public override void Init()
        {
            base.Init();
            // Subscribed after base.Init so the base profile and tutorial hooks are in place too;
            // Destroy removes this same handler.
            EventDelegate.Add(StateManager.Instance.ItemNotificationManager.onInventoryNotificationChange, OnLocalStorageUpdate);
        }

        public override void Destroy()
        {
            base.Destroy();
            EventDelegate.Remove(StateManager.Instance.ItemNotificationManager.onInventoryNotificationChange, OnLocalStorageUpdate);
        }

        public override void Update()
        {
            // Update and the event callback share one computation, so polling and events always
            // produce the same Value.
            OnLocalStorageUpdate();
        }

        #endregion

        #region implementation

        /// <summary>
        /// Both conditions are required: before the basic tutorial ends, Value stays false even
        /// with unseen items.
        /// </summary>
        private void OnLocalStorageUpdate()
        {
            Value = Singleton<UiMain>.Instance.TutorialManager.IsBasicTutorialFinished 
                && LocalStorage.Instance.ItemUnseen;
        }
        #endregion
    }
}
