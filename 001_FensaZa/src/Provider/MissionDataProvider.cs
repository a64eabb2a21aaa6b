/*
 * Loads the asset bundles named in a mission query through the shared AssetBundleManager and
 * returns them as MissionData, processing queued queries one at a time. UpdateAsync copies the
 * requested set to a list, starts downloads for bundles not yet loaded and counts loaded or null
 * entries as immediate successes. Its handlers, which ignore events for other requesters, gather
 * bundles, report progress both during and after each bundle and set Result; UpdateAsync then
 * unregisters them and ends the query.
 */
using System;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using SharedBaseLib.System.Extensions;
using UnityEngine;


namespace FensaZa.Provider
{
    public class MissionProviderInput : Params
    {
        public delegate void TAssetBundleLoaded(AssetBundleData.AssetBundleInfo _bunldeInfo);
        /// <summary>
        /// Its Count sets both the number of successes needed and the progress denominator.
        /// </summary>
        public SharedBaseLib.Core.BBHashSet<AssetBundleData.AssetBundleInfo> AssetBundles { get; set; }
        public TAssetBundleLoaded AssetBundleLoaded { get; set; }
    }

    public class MissionData : Model
    {
        public SharedBaseLib.Core.BBHashSet<AssetBundleData.AssetBundleInfo> m_assetBundleInfo = new SharedBaseLib.Core.BBHashSet<AssetBundleData.AssetBundleInfo>();

        public void AddAssetBundle(AssetBundleData.AssetBundleInfo _assetBundleInfo)
        {
            m_assetBundleInfo.Add(_assetBundleInfo);
        }
    }

    public class MissionDataProvider : IProvider
    {
        #region IProvider Implementation
        public string BaseURL { get; set; }

        public override void Initialize()
        {
        }
        public override bool Accepts(Type _type)
        {
            return (_type == typeof(MissionData));
        }

        public override bool BeginRead<T>(Request _request)
        {
            if(!Accepts(typeof(T)))
            {
                return false;
            }

            // The request must be a Query<MissionData> when T matches, or the cast throws.
            m_queuedRequests.Add((Query<MissionData>)_request);
            return true;
        }
        #endregion

        #region Network
        private const float ProgressUpdateDelta = 0.5f;

        #endregion

        #region Handlers
        private void OnBundleManagerFinished()
        {
        }

        #endregion


        /// <summary>
        /// Successes counted for the current query; cleared before it ends.
        /// </summary>
        private int CurrentProcess {get; set;}
        private MissionData Data { get; set; }


        #region Update
        protected override System.Collections.IEnumerator UpdateAsync()
        {
            while (m_queuedRequests.Count > 0)
            {
                m_currentRequest = m_queuedRequests[0];
                m_queuedRequests.RemoveAt(0);
                AssetBundleManager.Instance.AbortOutstandingDownloads();

                var param = (MissionProviderInput)m_currentRequest.Param;
                Data = new MissionData();

                AssetBundleManager assetBundleManager = AssetBundleManager.Instance;
                // Registered before any download is started and removed only once Result is set.
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.ESuccess, OnSucceedHandler);
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.EProgress, OnProgressHandler);
                assetBundleManager.RegisterListener(AssetBundleManager.EBundleEvent.EFail, OnFailedHandler);

                // The set is copied to a list so it can be walked by index.
                var bundleList = param.AssetBundles.ToList<AssetBundleData.AssetBundleInfo>();
                if (bundleList.Count == 0)
                {
                    // An empty request reports 100% before succeeding, since no handler call will
                    // report progress for it.
                    m_currentRequest.Progress(1.0f); //force to go 100%...
                    Result = new QueryResult(RequestResult.Status.Suceeded, 0.0f);
                }
                else
                {
                    for (int i = 0; i < bundleList.Count; ++i)
                    {
                        var bundle = bundleList[i];
                        if (bundle == null)
                        {
                            // A null entry counts as a success and adds null to the result.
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
                                // Already loaded bundles succeed synchronously, so if all are
                                // loaded Result is set before the wait loop and the query ends
                                // without yielding.
                                OnSucceedHandler(this, bundle, 1.0f);
                            }
                        }
                    }
                }
                

                while (Result == null)
                {
                    // The yielded value is ignored by IProvider.UpdateCoroutine, which waits for
                    // the end of the frame between steps.
                    yield return 0;
                }

                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.ESuccess, OnSucceedHandler);
                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.EProgress, OnProgressHandler);
                assetBundleManager.UnregisterListener(AssetBundleManager.EBundleEvent.EFail, OnFailedHandler);

                CurrentProcess = 0;
                m_currentRequest.EndRead(Result, Data);
                Data = null;
                m_currentRequest = null;
                // Cleared so the next query's wait loop waits for its own handlers.
                Result = null;
            }
        }
        #endregion

        #region Handlers
        private bool OnSucceedHandler(object requester, AssetBundleData.AssetBundleInfo info, float progress)
        {
            // Events for other requesters, or with no active query, are ignored.
            if (requester.Equals(this) && m_currentRequest != null)
            {
                var param = (MissionProviderInput)m_currentRequest.Param;

                //Track Progress
                ++CurrentProcess;

                Data.AddAssetBundle(info);

                if (param.AssetBundleLoaded != null)
                {
                    param.AssetBundleLoaded.Invoke(info);
                }

                    // Reports whole-bundle progress: with 3 bundles, the second success reports 2
                    // / 3, about 0.667.
                    m_currentRequest.Progress(CurrentProcess / (float)param.AssetBundles.Count);
                if (CurrentProcess == param.AssetBundles.Count)
                {
                    // Reached when every requested bundle has been counted; a failure may have set
                    // Result earlier.
                    Result = new QueryResult(RequestResult.Status.Suceeded, 0.0f);
                }
            }

            return true;
        }

        private bool OnProgressHandler(object requester, AssetBundleData.AssetBundleInfo info, float progress)
        {
            if (requester.Equals(this) && m_currentRequest != null)
            {
                var param = (MissionProviderInput)m_currentRequest.Param;
                // Adds the current bundle's fraction: with 3 bundles, 2 done and the current at
                // 0.5, this reports (2 + 0.5) / 3, about 0.833.
                m_currentRequest.Progress((CurrentProcess + progress) / param.AssetBundles.Count);
            }

            return true;
        }

        private bool OnFailedHandler(object requester, AssetBundleData.AssetBundleInfo info, float progress)
        {
            if (requester.Equals(this) && m_currentRequest != null)
            {
                // One failure ends the query as Failed; bundles gathered so far still go to
                // EndRead.
                Result = new QueryResult(RequestResult.Status.Failed, 0.0f);
            }

            return true;
        }

        #endregion

        #region Internals
        /// <summary>
        /// Pending queries in arrival order; BeginRead appends, UpdateAsync takes from the front.
        /// </summary>
        SharedBaseLib.Core.BBList<Query<MissionData>> m_queuedRequests = new SharedBaseLib.Core.BBList<Query<MissionData>>();
        Query<MissionData> m_currentRequest = null;
        #endregion
    }
}
