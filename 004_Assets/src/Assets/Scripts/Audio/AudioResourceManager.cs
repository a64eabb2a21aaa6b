/*
 * Reference-counted loading and unloading of sound clips, keyed by SoundDef GameIDs.
 * SRawSoundLoadDef wraps a GameID as the handle callers pass around. AudioResourceManager is a
 * lazily created singleton holding one LoadedInfo per SoundDef entry. Load is a coroutine that
 * adds a reference and, if no clip is held, prepares the sound resource asynchronously and raises
 * OnIsReadyToPlay and OnLoaded. Unload drops a reference and releases the clip at zero, telling
 * AudioManager. Unloads can be queued under a lock and carried out later by
 * HandleScheduledUnloads.
 */
using System.Collections;
using UnityEngine;
using Database;
using SharedBaseLib.Core;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Value handle over a GameID; equality and hashing use only the id, and it can be compared
    /// directly with a GameID.
    /// </summary>
    public struct SRawSoundLoadDef
    {
        private readonly GameID m_id;

        public SRawSoundLoadDef(GameID _id)
        {
            m_id = _id;
        }

        public static readonly SRawSoundLoadDef Invalid = new SRawSoundLoadDef(GameID.Invalid);

        public GameID Id
        {
            get
            {
                return m_id;
            }
        }

        public bool IsInvalid
        {
            get
            {
                // Invalid wraps GameID.Invalid, so this is true exactly when the id is
                // GameID.Invalid.
                return m_id == Invalid.Id;
            }
        }

        public bool Equals(GameID _id)
        {
            return m_id == _id;
        }

        public bool Equals(SRawSoundLoadDef _other)
        {
            return m_id == _other.m_id;
        }

        public override bool Equals(object _obj)
        {
            if (ReferenceEquals(null, _obj))
                return false;
            // A boxed GameID is not equal here even when the ids match; only the GameID overloads
            // compare against a raw id.
            return _obj is SRawSoundLoadDef && this.Equals((SRawSoundLoadDef) _obj);
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public static bool operator ==(SRawSoundLoadDef _left, GameID _id)
        {
            return _left.m_id == _id;
        }

        public static bool operator !=(SRawSoundLoadDef _left, GameID _id)
        {
            return _left.m_id != _id;
        }

        public static bool operator ==(SRawSoundLoadDef _left, SRawSoundLoadDef _right)
        {
            return _left.m_id == _right.m_id;
        }

        public static bool operator !=(SRawSoundLoadDef _left, SRawSoundLoadDef _right)
        {
            return _left.m_id != _right.m_id;
        }
    }

    public class AudioResourceManager
    {
        #region Classes

        /// <summary>
        /// Per-sound state: Clip is null while the sound is not held in memory, and IsLoading is
        /// set true only while Load waits on PrepareAsync.
        /// </summary>
        class LoadedInfo
        {
            public readonly GameID Id;

            public AudioClip Clip;
            public bool IsLoading;

            internal LoadedInfo(GameID _id)
            {
                Id = _id;
            }

            public void IncreaseReferenceCount()
            {
                ++ReferenceCount;
            }

            public void DecreaseReferenceCount()
            {
                // Clamped at zero so extra Unload calls cannot drive the count negative and skew
                // later loads.
                if (ReferenceCount > 0) --ReferenceCount;
            }

            public int ReferenceCount { get; set; }
        }

        #endregion

        #region Properties

        private bool m_isDisabled;

        private readonly GameDB.SubDB m_soundDefSubDB;

        #endregion

        #region Singleton

        private static AudioResourceManager m_instance;

        #endregion

        public SimpleDelegate OnIsReadyToPlay, OnLoaded, OnLoadError;

        private readonly BBDictionary<GameID, LoadedInfo> m_loadedInfos = new BBDictionary<GameID, LoadedInfo>();
        /// <summary>
        /// Handles queued by ScheduleUnloadInMainThread; the list is read and written only under a
        /// lock on itself.
        /// </summary>
        private readonly BBSimpleList<SRawSoundLoadDef> m_scheduledRawSoundsToUnload = new BBSimpleList<SRawSoundLoadDef>(0);

        /// <summary>
        /// Pre-creates a LoadedInfo for every SoundDef key, so lookups by a valid sound id never
        /// need to insert; ids outside that sub-database have no entry.
        /// </summary>
        private AudioResourceManager()
        {
            var argTypes = new[]
            {
                typeof(SRawSoundLoadDef),
                typeof(AudioClip)
            };

            OnIsReadyToPlay = new SimpleDelegate(this, argTypes);
            OnLoaded = new SimpleDelegate(this, argTypes);
            // Unlike the other two events, the error event takes the message first and then the
            // handle.
            OnLoadError = new SimpleDelegate(this, new[]
            {
                typeof(string),
                typeof(SRawSoundLoadDef),
            });

            m_soundDefSubDB = Main.SafeGameDb.GetSubDB(typeof(SoundDef));
            foreach (var dbEntry in m_soundDefSubDB.Data)
            {
                m_loadedInfos.Add(dbEntry.Key, new LoadedInfo(dbEntry.Key));
            }
        }

        public static AudioResourceManager Instance
        {
            get
            {
                // Created on first access; the constructor reads Main.SafeGameDb, so that must be
                // ready by then.
                return m_instance ?? (m_instance = new AudioResourceManager());
            }
        }

        public bool Disabled
        {
            get
            {
                return m_isDisabled;
            }
            // Setting the flag to either true or false unloads every held clip and resets that
            // entry's count; entries without a clip keep their count.
            set
            {
                m_isDisabled = value;
                foreach (var loadedInfo in m_loadedInfos)
                {
                    if (loadedInfo.Value.Clip != null)
                    {
                        Resources.UnloadAsset(loadedInfo.Value.Clip);
                        loadedInfo.Value.Clip = null;
                        loadedInfo.Value.ReferenceCount = 0;
                    }
                }
            }
        }

        public string GetAudioName(SRawSoundLoadDef _loadDef)
        {
            if (_loadDef.IsInvalid) return "Invalid";

            return m_soundDefSubDB.Data[_loadDef.Id].Name;
        }

        public AudioClip GetClip(SRawSoundLoadDef _soundLoadDef)
        {
            // Null for an invalid handle and for a sound that is not loaded.
            return _soundLoadDef.IsInvalid ? null : m_loadedInfos[_soundLoadDef.Id].Clip;
        }

        public bool IsReadyToPlay(SRawSoundLoadDef _soundLoadDef)
        {
            if (_soundLoadDef.IsInvalid) return false;

            var loadedInfo = m_loadedInfos[_soundLoadDef.Id];
            return loadedInfo.Clip != null && loadedInfo.Clip.loadState == AudioDataLoadState.Loaded;
        }

        public bool IsLoading(SRawSoundLoadDef _soundLoadDef)
        {
            if (_soundLoadDef.IsInvalid) return false;
            var loadedInfo = m_loadedInfos[_soundLoadDef.Id];
            return loadedInfo.IsLoading;
        }

        /// <summary>
        /// Each call that passes the disabled and invalid checks adds one reference, whether or not
        /// it loads anything; callers balance it with Unload. Example: two Loads then one Unload
        /// leave the count at 1 and the clip held.
        /// </summary>
        public IEnumerator Load(SRawSoundLoadDef _loadDef)
        {
            if (Disabled) yield break;

            if (_loadDef.IsInvalid) yield break;

            var info = m_loadedInfos[_loadDef.Id];
            info.IncreaseReferenceCount();

            if (info.Clip == null)
            {
                var soundDef = (SoundDef) m_soundDefSubDB.Data[info.Id];

                info.IsLoading = true;

                // Advances the preparation one step per frame; the clip is read only after the
                // enumerator finishes.
                var ite = soundDef.SoundResource.PrepareAsync();
                while (ite.MoveNext())
                {
                    yield return 0;
                }

                info.IsLoading = false;
                info.Clip = soundDef.SoundResource.GetObject<AudioClip>();

                if (info.Clip == null)
                {
                    // HandleLoadError undoes the reference added above, so a failed load leaves
                    // the count as it was before the call.
                    HandleLoadError(info, _loadDef, "Unable to request soundresource");
                    yield break;
                }

                if (OnIsReadyToPlay != null)
                    OnIsReadyToPlay.Trigger(_loadDef, info.Clip);

                if (OnLoaded != null)
                    OnLoaded.Trigger(_loadDef, info.Clip);
            }
            else if (info.Clip != null && info.Clip.loadState == AudioDataLoadState.Loaded)
            {
                // For a clip that is already loaded, only OnIsReadyToPlay fires, not OnLoaded; a
                // held clip whose loadState is not Loaded fires neither.
                if (OnIsReadyToPlay != null)
                    OnIsReadyToPlay.Trigger(_loadDef, info.Clip);
            }
        }

        public void Unload(SRawSoundLoadDef _soundLoadDef)
        {
            if (_soundLoadDef.IsInvalid) return;
            var info = m_loadedInfos[_soundLoadDef.Id];
            info.DecreaseReferenceCount();

            // The clip is released only when the last reference goes; while other references
            // remain it stays held.
            if (info.ReferenceCount <= 0 && info.Clip != null)
            {
                Resources.UnloadAsset(info.Clip);
                info.Clip = null;

                info.IsLoading = false;

                AudioManager.Instance.OnResourceUnloaded(_soundLoadDef);
            }
        }

        public void HandleScheduledUnloads()
        {
            // Processes and clears the queue under the same lock, so handles queued meanwhile wait
            // for the next call instead of being lost; a handle queued twice is unloaded twice,
            // dropping two references.
            lock (m_scheduledRawSoundsToUnload)
            {
                for (var i = m_scheduledRawSoundsToUnload.Count - 1; i >= 0; --i)
                {
                    Unload(m_scheduledRawSoundsToUnload[i]);
                }

                m_scheduledRawSoundsToUnload.Clear();
            }
        }

        /// <summary>
        /// Only queues the handle; the actual unload happens when HandleScheduledUnloads runs,
        /// which must be on the main thread because Resources.UnloadAsset is a Unity API.
        /// </summary>
        public void ScheduleUnloadInMainThread(SRawSoundLoadDef _soundLoadDef)
        {
            lock (m_scheduledRawSoundsToUnload)
            {
                m_scheduledRawSoundsToUnload.Add(_soundLoadDef);
            }
        }

        private void HandleLoadError(LoadedInfo _info, SRawSoundLoadDef _loadDef, string _errorMsg)
        {
            // send off error msg.
            if (OnLoadError != null)
                OnLoadError.Trigger(_errorMsg, _loadDef);

            // Then do internal cleanups.
            _info.Clip = null;
            _info.DecreaseReferenceCount();
        }
    }
}
