/*
 * Loads one asset of type T from an asset bundle as an IAsyncResult that advances only when
 * IsCompleted is read. If the bundle is unloaded, the constructor starts the bundle's own load
 * enumerator, and each read of IsCompleted steps it once; when that enumerator ends, the asset
 * request is started. When the asset request is done, the asset is stored in AsyncState and the
 * wait handle is signalled. Auto-unload on the shared manager is switched off from construction
 * until the asset is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace FensaZa.AssetBundles
{
    public class AsyncLoadResult<T> : IAsyncResult where T : Object
    {
        /// <summary>
        /// Stepped by IsCompleted; null when the bundle was already loaded at construction.
        /// </summary>
        private readonly IEnumerator m_bundleLoadEnum;
        /// <summary>
        /// Set once the asset is ready; nothing in this class resets it.
        /// </summary>
        private readonly ManualResetEvent WaitHandle = new ManualResetEvent(false);
        private AssetBundleRequest m_loadAssetEnum;
        private readonly AssetBundleManager.BundleInfo m_Info;
        private readonly string m_Name;


        internal AsyncLoadResult(AssetBundleManager.BundleInfo _info, string _resource)
        {
            m_Info = _info;
            m_Name = _resource;

            // Turned back on only when IsCompleted sees the asset request finish.
            AssetBundleManager.Instance.AutoUnloadEnabled = false;

            if (m_Info.Unloaded)
            {
                m_bundleLoadEnum = m_Info.LoadAsync();
            }
            else
            {
                m_loadAssetEnum = m_Info.Bundle.LoadAssetAsync(m_Name, typeof(T));
            }
        }

        #region IAsyncResult Members

        public object AsyncState { get; internal set; }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                return WaitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get
            {
                return false;
            }
        }

        public bool IsCompleted
        {
            get
            {
                // Each read advances the bundle load by one step; the null check on
                // m_loadAssetEnum keeps this from running again once the asset load has started.
                if (m_bundleLoadEnum != null && m_loadAssetEnum == null && m_bundleLoadEnum.MoveNext() == false)
                {
                    // When the bundle load has finished this starts the asset load once.
                    m_loadAssetEnum = m_Info.Bundle.LoadAssetAsync(m_Name, typeof(T));
                }

                if (m_loadAssetEnum != null)
                {
                    if (m_loadAssetEnum.isDone)
                    {
                        // AsyncState holds the loaded asset typed as object, so a reader must cast
                        // it to T.
                        AsyncState = m_loadAssetEnum.asset;
                        // CheckAutoUnload runs while auto-unload is still disabled; it is
                        // re-enabled just after.
                        AssetBundleManager.Instance.CheckAutoUnload();
                        WaitHandle.Set();

                        AssetBundleManager.Instance.AutoUnloadEnabled = true;
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion
    }
}
