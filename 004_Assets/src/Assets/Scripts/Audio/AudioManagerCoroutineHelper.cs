/*
 * Unity component that drives the audio system: each frame it updates the ducking system before
 * AudioManager, and from 8 seconds after Start it runs queued resource unloads every 2 seconds.
 */
using System;
using Database;
using SolraDor.Utils;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class AudioManagerCoroutineHelper : MonoBehaviour
    {
        #region MonoBehaviour Functions

        private void Start()
        {
            // InvokeRepeating finds the method by its string name, so renaming
            // CallResourceManagersScheduledUnload breaks this call without a compile error.
            InvokeRepeating("CallResourceManagersScheduledUnload", 8, 2);
        }

        void CallResourceManagersScheduledUnload()
        {
            AudioResourceManager.Instance.HandleScheduledUnloads();
        }

        private void Update()
        {
            AudioManager.Instance.DuckingSystem.Update();
            AudioManager.Instance.Update();
        }

        #endregion
    }
}
