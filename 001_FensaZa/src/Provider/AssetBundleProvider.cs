/*
 * Loads the asset bundles listed in a query's input through the shared AssetBundleManager, one
 * queued query at a time. BeginRead queues matching queries; UpdateAsync takes each in order,
 * registers bundle event handlers, starts downloads for bundles not yet loaded and counts already
 * loaded or null entries as immediate successes. The handlers, filtered to events raised for this
 * provider, collect bundles, forward progress and set Result; UpdateAsync waits until Result is
 * set, unregisters the handlers and ends the query with the collected bundles.
 */
using System;
using System.Collections.Generic;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using UnityEngine;

namespace FensaZa.Provider
{
    public class AssetBundleProviderInput : Params
    {
        public delegate void TAssetBundleLoaded(AssetBundleData.AssetBundleInfo _bunldeInfo);
        /// <summary>
        /// Bundles to load; its Count is the number of successes needed to finish.
        /// </summary>
        public BBHashSet<AssetBundleData.AssetBundleInfo> AssetBundles { get; set; }
        /// <summary>
        /// Optional; called for each bundle counted as loaded, including null entries.
        /// </summary>
        public TAssetBundleLoaded AssetBundleLoaded { get; set; }
    }

    public class AssetBundleProviderResult : Model
    {
        public BBHashSet<AssetBundleData.AssetBundleInfo> m_assetBundleInfo = new BBHashSet<AssetBundleData.AssetBundleInfo>();

        public void AddAssetBundle(AssetBundleData.AssetBundleInfo _assetBundleInfo)
        {
            m_assetBundleInfo.Add(_assetBundleInfo);
        }
    }

    class AssetBundleProvider : IProvider
    {
        #region IProvider Implementation
        public string BaseURL { get; set; }
        private int CurrentProcess { get; set; }
        private AssetBundleProviderResult ProviderResult { get; set; }

        public override void Initialize()
        {
        }

        public override bool Accepts(Type _type)
        {
            return _type == typeof(AssetBundleProviderResult);
        }

        /// <summary>
        /// The request must be a Query&lt;AssetBundleProviderResult&gt; when T matches, or the cast
        /// throws.
        /// </summary>
        public override bool BeginRead<T>(Request _request)
        {
            if (!Accepts(typeof(T)))
            {
                return false;
            }

            m_queuedRequests.Add((Query<AssetBundleProviderResult>)_request);
            return true;
        }
        #endregion

        #region Update
        protected override System.Collections.IEnumerator UpdateAsync()
        {
            // Queries are handled strictly one after another; queries added while this loop runs
            // are taken in later iterations.
            while (m_queuedRequests.Count > 0)
            {
                m_currentRequest = m_queuedRequests[0];
                m_queuedRequests.RemoveAt(0);
                AssetBundleManager.Instance.AbortOutstandingDownloads();

                var param = (AssetBundleProviderInput)m_currentRequest.Param;
                ProviderResult = new AssetBundleProviderResult();

                AssetBundleManager assetBundleManager = AssetBundleManager.Instance;
                // Handlers are registered before any download is started for this query and
                // removed only after Result is set.
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.ESuccess, OnSucceedHandler);
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.EProgress, OnProgressHandler);
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.EFail, OnFailedHandler);

                if (param.AssetBundles.Count > 0)
                {
                    foreach (var bundle in param.AssetBundles)
                    {
                        if (bundle == null)
                        {
                            // A null entry counts as a success with progress 0 and adds null to
                            // the result set.
                            OnSucceedHandler(this, null, 0.0f);
                        }
                        else
                        {
                            if (!assetBundleManager.HasBundleLoaded(bundle))
                            {
                                assetBundleManager.DownloadAssetBundle(this, BaseURL, bundle);
                            }
                            else
                            {
                                // Already loaded bundles complete synchronously here, so if every
                                // bundle is loaded, Result is set before the wait below and it
                                // does not yield.
                                OnSucceedHandler(this, bundle, 1.0f);
                            }
                        }

                    }
                }
                else
                {
                    // With no bundles requested the query succeeds at once with an empty result
                    // set; the constructor turns the 0 into Progress 1.
                    Result = new QueryResult(RequestResult.Status.Suceeded, 0.0f);
                }

                while (Result == null)
                {
                    yield return new WaitForEndOfFrame();
                }

                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.ESuccess, OnSucceedHandler);
                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.EProgress, OnProgressHandler);
                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.EFail, OnFailedHandler);

                CurrentProcess = 0;
                m_currentRequest.EndRead(Result, ProviderResult);
                ProviderResult = null;
                m_currentRequest = null;
                // Cleared so the next query's wait loop blocks until its own handlers set a
                // result.
                Result = null;
            }
        }
        #endregion

        #region Handlers
        private bool OnSucceedHandler(System.Object _requester, AssetBundleData.AssetBundleInfo _info, float _progress)
        {
            // Events for other requesters, or arriving when no query is active, are ignored.
            if (_requester.Equals(this) && m_currentRequest != null)
            {
                var param = (AssetBundleProviderInput)m_currentRequest.Param;

                //Track Progress
                ++CurrentProcess;
                ProviderResult.AddAssetBundle(_info);

                if (param.AssetBundleLoaded != null)
                {
                    param.AssetBundleLoaded.Invoke(_info);
                }

                // With three bundles, the third success makes CurrentProcess 3 and finishes the
                // query as Suceeded.
                if (CurrentProcess == param.AssetBundles.Count)
                {
                    Result = new QueryResult(RequestResult.Status.Suceeded, 0.0f);
                }
            }

            return true;
        }

        private bool OnProgressHandler(System.Object _requester, AssetBundleData.AssetBundleInfo _info, float _progress)
        {
            if (_requester.Equals(this) && m_currentRequest != null)
            {
                var param = (AssetBundleProviderInput)m_currentRequest.Param;
                // Completed bundles plus the current one's fraction: with 4 bundles, 1 done and
                // the current at 0.5, this reports (1 + 0.5) / 4 = 0.375.
                m_currentRequest.Progress((CurrentProcess + _progress) / param.AssetBundles.Count);
            }

            return true;

        }

        private bool OnFailedHandler(System.Object _requester, AssetBundleData.AssetBundleInfo _info, float _progress)
        {
            if (_requester.Equals(this) && m_currentRequest != null)
            {
                // One failure ends the query as Failed; bundles collected so far are still passed
                // to EndRead.
                Result = new QueryResult(RequestResult.Status.Failed, 0.0f);
            }

            return true;
        }
        #endregion

        #region Internals
        /// <summary>
        /// Pending queries in arrival order; BeginRead appends and UpdateAsync removes from the
        /// front.
        /// </summary>
        BBList<Query<AssetBundleProviderResult>> m_queuedRequests = new BBList<Query<AssetBundleProviderResult>>();
        Query<AssetBundleProviderResult> m_currentRequest = null;
        #endregion
    }
}
