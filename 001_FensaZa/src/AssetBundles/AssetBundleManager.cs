using System;
using System.Text;
using System.Collections;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;
using FensaZa.Communication;
using UnityEngine;
using SolraDor.Helpers;
using SharedBaseLib.System.Cache;

/// <summary>
/// This class takes over the downloading and caching of AssetBundles for you.\n
/// Just use DownloadAssetBundle to start the download. Afterwards either use HasBundleLoaded to 
/// check for the completion of the download or register yourself for an ESuccess event via
/// RegisterListener.\n
/// Afterwards just do a GetMainAsset to retrieve your object.
/// </summary>
namespace FensaZa.AssetBundles
{
    public class AssetBundleManager
    {
		private const float c_DownloadPart = 0.5f;
	
		#region Singleton
		private static AssetBundleManager s_instance;
		public static AssetBundleManager Instance
		{
			get 
			{
				// The instance is created lazily on first access, with no locking, so it is meant
				// for use from the main thread only.
				return s_instance ?? (s_instance = new AssetBundleManager());
			}
		}
		#endregion

		#region BundleInfo
		internal class BundleInfo
		{
			internal readonly BBList<IProvider> Requesters = new BBList<IProvider>();

			internal readonly string BaseURL;
			internal readonly AssetBundleData.AssetBundleInfo Info;
			internal readonly string FullURL;
			internal AssetBundle Bundle;
			internal bool Unloaded;
			internal readonly bool LoadOnDemand;
			internal bool Loading;

			internal bool Done { get { return Bundle != null; } } // is the bundle done downloading (or otherwise setup)?

			internal string GetInfoStr() { return string.Format("{0} Bundle ref: {1}", FullURL, Bundle == null ? "no" : "yes"); }

			internal BundleInfo(IProvider _requester, string _url, AssetBundleData.AssetBundleInfo _info)
			{
                FullURL = GameFolders.GetAcierDataURL(_url, _info.URL);
				Requesters.Add(_requester);
				Info = _info;
				BaseURL = _url;
				// A new info starts out unloaded until LoadAsync or Load creates its bundle.
				Unloaded = true;
			    LoadOnDemand = Info.Type == AssetBundleData.AssetBundleInfo.EType.ED_LoadedFromCacheOnDemand||
			                   Info.Type == AssetBundleData.AssetBundleInfo.EType.ED_LoadedFromCacheOnDemandNoUnload;
			}
			
			internal System.Collections.IEnumerator LoadAsync()
			{
				if (Unloaded)
				{
					// If another coroutine is already loading, this one yields a single frame and
					// then exits without loading; the caller must check Done or Unloaded
					// afterwards.
					while(Loading)
					{
						yield return 0;
						yield break;
					}

					Loading = true;
                    var fullUrl = GameFolders.GetAcierDataURL(BaseURL, Info.URL);
                    var cacheEntry = Manager.Instance.GetEntry(fullUrl, (uint)Info.BuildNumber);
					switch (Info.Type)
					{
						case AssetBundleData.AssetBundleInfo.EType.ED_Direct:
							var simpleItem = (SimpleItem)cacheEntry;
							var url = GameFolders.FixURL("file://" + simpleItem.CacheFile);
							using (var download = new WWW(url))
							{
								while (!download.isDone)
								{
									// The direct-load progress covers 0.5 to 1.0: the cache
									// download reports 0 to 0.5 through OnCacheProgress, so at
									// download.progress 0.4 this sends 0.5 * 1.4 = 0.7.
									AssetBundleManager.Instance.InvokeEvent(EBundleEvent.EProgress, this, c_DownloadPart * (1f + download.progress));
									yield return new WaitForEndOfFrame(); 
								}
                                Bundle = download.assetBundle;
							}
							break;

                        case AssetBundleData.AssetBundleInfo.EType.ED_LoadedFromCacheOnDemand:
                        case AssetBundleData.AssetBundleInfo.EType.ED_LoadedFromCacheOnDemandNoUnload:
                            {
							    // On-demand bundles are created from the cached file in one
							    // synchronous call, so progress is faked in two steps: 0.5 + 0.5 *
							    // 0.33 = 0.665 before creating and 0.5 + 0.5 * 0.66 = 0.83 after.
							    AssetBundleManager.Instance.InvokeEvent(EBundleEvent.EProgress, this, c_DownloadPart + (1f - c_DownloadPart) * 0.33f);
							    var zippedItem = (ZippedItem)cacheEntry;
							    Bundle = AssetBundle.CreateFromFile(zippedItem.CacheFile);
							    yield return new WaitForEndOfFrame();
							    AssetBundleManager.Instance.InvokeEvent(EBundleEvent.EProgress, this, c_DownloadPart + (1f - c_DownloadPart) * 0.66f);
                            }
							break;
					}

					Unloaded = false;
					Loading = false;
				}
			}

			internal void Load()
			{
				// This is a synchronous load, used when GetMainAsset needs an unloaded on-demand
				// bundle straight away; it assumes the cache entry is a ZippedItem.
				if (Unloaded)
                {
				    Loading = true;
                    var fullUrl = GameFolders.GetAcierDataURL(BaseURL, Info.URL);
                    var cacheEntry = (ZippedItem)Manager.Instance.GetEntry(fullUrl, (uint)Info.BuildNumber);
					Bundle = AssetBundle.CreateFromFile(cacheEntry.CacheFile);
                    Unloaded = false;
                    Loading = false;
                }
            }

            internal void Unload()
            {
                // Bundles of type NoUnload are never released here, even by the timer or
                // UnloadBundles.
                if (!Unloaded && Info.Type != AssetBundleData.AssetBundleInfo.EType.ED_LoadedFromCacheOnDemandNoUnload)
                {
                    if (Bundle != null)
					    Bundle.Unload(false);
                    Bundle = null;
                    Unloaded = true;
                }
            }
		}
		#endregion

		#region Statemachine
		// the download state
		public enum EBundleEvent
        {
			EStart = 0, // download was started
			EProgress,// download progress update
			EFail, // download failed
			EAbort, // download was aborted
			ESuccess, // downloaded bundle successfully and added to asset bundle cache
		}
		#endregion
		
        public bool PotentialConnectionIssue { get; private set; } // a connection issue that is fixable immediately (on next download try)
        public string LastError { get; private set; } // the last error that happened
		public float LastDownloadStart { get; private set; } // Realtime since startup of last download start

        // download job queue
        private readonly BBList<BundleInfo> m_DownloadQueue = new BBList<BundleInfo>();

        public bool AutoUnloadEnabled
        {
			// Auto-unload is a nesting counter: every false set increments it and every true set
			// decrements it, so it is enabled only when the sets balance back to zero.
			get { return m_autoUnloadEnabled == 0; }
            set
            {
				if (value)
					m_autoUnloadEnabled--;
				else
					m_autoUnloadEnabled++;
				if (AutoUnloadEnabled)
					OnUnloadCallback(0);
				else if (m_callbackAdded)
					RemoveUnloadCallback();
			}
        }
		
		// provide a progress report to the requester about the cache reporting progress
		private void OnCacheProgress(params object[] _params)
		{
			if(CurrentJob != null)
				InvokeEvent(EBundleEvent.EProgress, CurrentJob, (uint)_params[1] / (float)CurrentJob.Info.AssetBundleFileSize * c_DownloadPart);
		}

		#region EventHandler
		// default download event handlers for bundle
		private bool OnDownloadStartImpl(object requester, AssetBundleData.AssetBundleInfo info, float progress)
		{
			LastDownloadStart = Timer.Instance.realTime;
			return true;
		}

		private bool OnDownloadAbortedImpl(object requester, AssetBundleData.AssetBundleInfo info, float progress)
		{
			return true;
		}

		private bool OnDownloadSucceededImpl(object _requester, AssetBundleData.AssetBundleInfo _info, float _progress)
		{
			return true;
		}

		private bool OnDownloadFailedImpl(object _requester, AssetBundleData.AssetBundleInfo _info, float _progress)
		{
			return true;
		}

        // Event Registering

        // event handlers for AssetBundle progress
		private readonly BBDictionary<int, BBList<Func<object, AssetBundleData.AssetBundleInfo, float, bool>>> m_Listeners = new BBDictionary<int, BBList<Func<object, AssetBundleData.AssetBundleInfo, float, bool>>>();
		public bool RegisterListener(EBundleEvent _type, Func<object, AssetBundleData.AssetBundleInfo, float, bool> _handler)
		{
			// Every event type gets a list in the constructor, so this lookup always finds one.
			return RegisterListener(m_Listeners[(int)_type], _handler);
		}
		public bool UnregisterListener(EBundleEvent _type, Func<object, AssetBundleData.AssetBundleInfo, float, bool> _handler)
		{
			return UnregisterListener(m_Listeners[(int)_type], _handler);
		}

		private void InvokeEvent(EBundleEvent _type, BundleInfo _info, float _progress)
		{
            var handlers = m_Listeners[(int)_type];
            var remainingHandlers = handlers.Count;

			for (var i = 0; i < _info.Requesters.Count; ++i)
            {
                var requester = _info.Requesters[i];
                // j only advances when the handler returns true; a false return removes that
                // handler from the list and lowers the bound, so the next handler moves into
                // index j and every remaining handler is still called.
                for (var j = 0; j < remainingHandlers;)
                {
                    if (handlers[j](requester, _info.Info, _progress))
                         ++j;
                    else
                    {
                        handlers.RemoveAt(j);
                        --remainingHandlers;
                    }
                }
			}
        }

		private bool RegisterListener(BBList<Func<object, AssetBundleData.AssetBundleInfo, float, bool>> _handlers, Func<object, AssetBundleData.AssetBundleInfo, float, bool> _func)
		{
			// Duplicate handlers are refused, so each delegate is called at most once per
			// requester.
			if (!_handlers.Contains(_func))
			{
				_handlers.Add(_func);
				return true;
			}
			return false;
		}

		private bool UnregisterListener(BBList<Func<object, AssetBundleData.AssetBundleInfo, float, bool>> _handlers, Func<object, AssetBundleData.AssetBundleInfo, float, bool> _func)
		{
			var index = _handlers.IndexOf(_func);
			if (index != -1)
			{
				_handlers.RemoveAt(index);
				return true;
			}
			return false;
		}
		#endregion

		#region JobHandling
		private BundleInfo CurrentJob { get; set; } // current job which is being executed (only 1 at a time!)

		private void QueueJob()
        {
			if (CurrentJob == null && m_DownloadQueue.Count > 0)
			{
				CurrentJob = m_DownloadQueue[0];
			    m_DownloadQueue.RemoveAt(0);
				// The coroutine runs on the first requester's MonoBehaviour context, so the job
				// lives only as long as that requester keeps running coroutines.
				CurrentJob.Requesters[0].StartCoroutine(DownloadAssetBundleJob());
			}
		}
		
		/// <summary>
		/// Adds a new download job, will start automatically if no other job is running
		/// </summary>
		/// <param name="_requester">the object that will receive events</param>
		/// <param name="_baseURL">the base url the assetbundle is located at</param>
		/// <param name="_bundleInfo">the recipe to download the correct assetbundle</param>
		public void DownloadAssetBundle(IProvider _requester, string _baseURL, AssetBundleData.AssetBundleInfo _bundleInfo)
		{
			// A pending unload timer is cancelled so that bundles are not released while a
			// download is queued.
			RemoveUnloadCallback();
			BundleInfo item = null;

			if (!GetBundleInfo(_bundleInfo, out item))
			{
				m_DownloadQueue.Add(new BundleInfo(_requester, _baseURL, _bundleInfo));
			}
			else
			{
                item.Requesters.Add(_requester);
				// A known bundle is queued again so that the new requester receives its own Start
				// and Success events; every requester in the list gets the events again as well.
				m_DownloadQueue.Add(item);
            }
			QueueJob();
        }
        
        /// <summary>
        /// Aborts any outstanding downloads that were not started yet
        /// </summary>
        public void AbortOutstandingDownloads()
        {
			// Only jobs still queued are aborted; the running CurrentJob is not touched and
			// finishes on its own.
			foreach(var info in m_DownloadQueue)
				InvokeEvent(EBundleEvent.EAbort, info, 0);
            m_DownloadQueue.Clear();
        }

		#endregion
		
		#region DownloadJob
        // this job will handle downloading the assetbundle from a original/cashed source and then
        // add it to the local ressource dictionary
        private System.Collections.IEnumerator DownloadAssetBundleJob()
        {
			var bundleInfo = CurrentJob.Info;
			PotentialConnectionIssue = false; // reset error flag
			LastError = null;
			
			InvokeEvent(EBundleEvent.EStart, CurrentJob, 0); // send event to queue owner that we are starting

            // A build number of zero is passed to the cache as a local item.
            var isLocal = bundleInfo.BuildNumber == 0;
			var itemID = bundleInfo.BuildNumber;
            // The dictionary is keyed by the info's ToString(); a bundle already present skips the
            // cache download and is only reloaded if it has been unloaded.
            if (!m_dictAssetBundleRefs.ContainsKey(bundleInfo.ToString())) // if this bundle doesnt exists locally
			{
				// the cache will report a proper breakdown by calling the OnCacheProgress - function
            	var prepareFile = Manager.Instance.PrepareFile(CurrentJob.FullURL, (uint)itemID, isLocal, Manager.GetCacheItemType(bundleInfo), (ulong)bundleInfo.AssetBundleFileSize);
            	while(prepareFile.MoveNext())
                	yield return 0;

				// so, see if something went wrong ...
				if (!String.IsNullOrEmpty(Manager.Instance.LastError)) // failure
				{
					PotentialConnectionIssue = Manager.Instance.PotentialConnectionIssue;
                    LastError = Manager.Instance.LastError;
                    InvokeEvent(EBundleEvent.EFail, CurrentJob, 0);
				}
				else // success
                {
                    // load into cache
			        var cacheEntry = Manager.Instance.GetEntry(CurrentJob.FullURL, (uint)itemID);
				
					if (cacheEntry != null)
					{
						// start coroutine for progress reporting
						yield return CurrentJob.Requesters[0].StartCoroutine(CurrentJob.LoadAsync());

						// Done is false when the WWW or CreateFromFile returned no bundle, as
						// happens when the cached file is not a real bundle.
						if(!CurrentJob.Done)
						{
							// probably not a "true" assetbundle but a html error or whatever - delete it from cache
							Manager.Instance.Remove(cacheEntry);
							LastError = "AssetBundleManager Error: downloaded assetbundle is invalid " + CurrentJob.FullURL;
							InvokeEvent(EBundleEvent.EFail, CurrentJob, 0);
                        }
						else
						{
							if(!m_dictAssetBundleRefs.ContainsKey(bundleInfo.ToString()))
								m_dictAssetBundleRefs.Add(bundleInfo.ToString(), CurrentJob);

							InvokeEvent(EBundleEvent.ESuccess, CurrentJob, 1);
						}
					}
					else // hmm
					{
						LastError = "Internal problem: Cache reported file done, but it got lost?!";
						InvokeEvent(EBundleEvent.EFail, CurrentJob, 0);
					}
                }
            }   
			else // assetbundle already exists, just send us back
			{
				if(CurrentJob.Unloaded)
					yield return CurrentJob.Requesters[0].StartCoroutine(CurrentJob.LoadAsync());
				InvokeEvent(EBundleEvent.ESuccess, CurrentJob, 1);
            }
			// CurrentJob is cleared before QueueJob so that it can take the next queued entry.
			CurrentJob = null;

			// After a failure the queue stalls: the next job only starts on a later
			// DownloadAssetBundle call.
			if (String.IsNullOrEmpty(LastError))
				QueueJob();
        }
		#endregion

		#region Unload
		private void RemoveUnloadCallback()
		{
			if(m_callbackAdded)
				Timer.Instance.RemoveCallback(OnUnloadCallback);
			m_callbackAdded = false;
		}

		private int m_autoUnloadEnabled;
		internal void CheckAutoUnload()
		{
			RemoveUnloadCallback();

			// The timer is only armed when nothing is queued; it fires once, 5 seconds later.
			if(AutoUnloadEnabled && m_dictAssetBundleRefs.Count > 0 && m_DownloadQueue.Count == 0 && !m_callbackAdded)
			{
				Timer.Instance.AddCallback(OnUnloadCallback, 5f, true);
				m_callbackAdded = true;
			}
		}
		private bool m_callbackAdded;

        private bool OnUnloadCallback(float _dt)
        {
			var unloaded = 0;
            var list = m_dictAssetBundleRefs.Keys.ToList();
			for(var i = 0; i < list.Count; ++i)
			{
				var key = list[i];
		        var elem = m_dictAssetBundleRefs[key];
                var previ = elem.Unloaded;
                elem.Unload();
                if (elem.Unloaded != previ)
                    ++unloaded;

			    // Bundles that are not on-demand are dropped from the dictionary after unloading,
			    // so they must be downloaded again; on-demand entries stay and are reloaded from
			    // the cache file.
			    if (!elem.LoadOnDemand)
			    {
			        m_dictAssetBundleRefs.Remove(key);
			    }
			}

			m_callbackAdded = false;
            // Returning false, like the field reset above, marks the callback as finished rather
            // than repeating.
            return false;
        }
		#endregion

		#region GetAssetFunctions
		// get the main asset from an assetbundle, can be cast to specific asset type manually
		public UnityEngine.Object GetMainAsset(AssetBundleData.AssetBundleInfo _bundleInfo)
		{
			BundleInfo item = null;
			if(GetBundleInfo(_bundleInfo, out item))
            {
                if (item.Unloaded)
                    item.Load();
                if (item.LoadOnDemand)
                    CheckAutoUnload();
                // The bundle must already have been fetched; Load throws through the cast or
                // leaves Bundle null if the cache file is missing.
                return item.Bundle.mainAsset;
			}
			return null;
		}
		
		// load single asset at once, loading an unloaded bundle first (as GetMainAsset does)
		public T LoadAsset<T>(AssetBundleData.AssetBundleInfo _bundleInfo, string _name) where T : UnityEngine.Object
		{
			BundleInfo item = null;
			if(GetBundleInfo(_bundleInfo, out item))
			{
				if (item.Unloaded)
					item.Load();
				if (item.LoadOnDemand)
					CheckAutoUnload();
				return item.Bundle.LoadAsset<T>(_name);
			}
			return null;
		}

		// load single asset
		public AsyncLoadResult<T> LoadAssetAsync<T>(AssetBundleData.AssetBundleInfo _bundleInfo, string _name) where T : UnityEngine.Object
		{
			BundleInfo item = null;
			if(GetBundleInfo(_bundleInfo, out item))
				return new AsyncLoadResult<T>(item, _name);
			return null;
		}

		// Quickcheck to see if we already have this bundle loaded
		public bool HasBundleLoaded(AssetBundleData.AssetBundleInfo _bundleInfo)
		{
			BundleInfo item = null;
			return GetBundleInfo(_bundleInfo, out item);
		}

	    private bool GetBundleInfo(AssetBundleData.AssetBundleInfo _bundleInfo, out BundleInfo _info)
	    {
	        _info = null;

            if (_bundleInfo == null || !m_dictAssetBundleRefs.TryGetValue(_bundleInfo.ToString(), out _info))
            {
                return false;
            }

            return true;
	    }

		#endregion
		#region Assetbundle MGMT
        // Dictionary handling downloaded assetbundles
        private readonly BBDictionary<string, BundleInfo> m_dictAssetBundleRefs = new BBDictionary<string, BundleInfo>();
        public void UnloadBundles()
		{
            var list = m_dictAssetBundleRefs.Keys.ToList();
            for (var i = 0; i < list.Count; ++i)
            {
                var key = list[i];
                var info = m_dictAssetBundleRefs[key];
                // Only bundles that are not on-demand are released here; on-demand ones are left
                // to the auto-unload timer.
                if (!info.LoadOnDemand) // don't release on-demand loaded bundled preventively
                {
                    info.Unload();
                    m_dictAssetBundleRefs.Remove(key);
                }
            }

			CheckAutoUnload();
		}
		#endregion
		#region MISC
		// private ctor
		private AssetBundleManager() 
		{
			// initialize our dictionaries etc
            foreach(var target in Enum.GetValues(typeof(EBundleEvent)))
				m_Listeners[(int)target] = new BBList<Func<object, AssetBundleData.AssetBundleInfo, float, bool>>();
	
			// register default callbacks
			RegisterListener(EBundleEvent.EFail, OnDownloadFailedImpl);
			RegisterListener(EBundleEvent.EStart, OnDownloadStartImpl);
			RegisterListener(EBundleEvent.ESuccess, OnDownloadSucceededImpl);
			RegisterListener(EBundleEvent.EAbort, OnDownloadAbortedImpl);

			// After a Timer reset, a pending unload callback is registered again, because it would
			// otherwise be lost.
			Timer.Instance.OnReset += () => 
			{
				if(m_callbackAdded)
					Timer.Instance.AddCallback(OnUnloadCallback, 5f, true);
			};
			
			// register cache callback
			Manager.Instance.ProgressDelegate.AddUnique(OnCacheProgress);
		}

		// log complete contents
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendLine("AssetBundleManager");
            foreach (var pair in m_dictAssetBundleRefs)
				sb.AppendFormat("  {0} {1}\n", pair.Key, pair.Value.GetInfoStr());
			return sb.ToString();
		}

	    public Item GetCacheItem(AssetBundleData.AssetBundleInfo _info)
	    {
			BundleInfo item = null;
			if(GetBundleInfo(_info, out item))
                return Manager.Instance.GetEntry(item.FullURL, (uint) item.Info.BuildNumber);
	        return null;
        }
		#endregion
	}
}
