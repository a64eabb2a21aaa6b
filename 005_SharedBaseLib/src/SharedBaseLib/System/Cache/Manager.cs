using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SharedBaseLib.Storage;
using SolraDor;
using SolraDor.Helpers;
using SolraDor.Utils;
using UnityEngine;
using Ionic.Crc;
using LORNEREX.Mobile.Net;
using LORNEREX.Mobile.Net.Http;

namespace SharedBaseLib.System.Cache
{
    public class Manager : Singleton<Manager>
    {
        public static readonly string BaseDir = SavedDataDir.GetPath() + "/cache/";
        public const string LocalFilePrefix = "file://";
        /// <summary>
        /// Shared copy buffer used by the file-copy worker in PrepareFile; each read moves at most
        /// 128 KB.
        /// </summary>
        public static readonly byte[] Buffer = new byte[128 * 1024];
        private readonly HttpClient mHttpClient = new HttpClient(null, null, false, 60000, 1);
        /// <summary>
        /// Writable cache entries; only this list is written to the catalogue and swept by Verify.
        /// </summary>
        private readonly BBList<Item> m_Entities = new BBList<Item>();
        /// <summary>
        /// Entries from the static data catalogue; lookups find them, but they are never written,
        /// and this class never deletes their files.
        /// </summary>
        private readonly BBList<Item> m_EntitiesStatic = new BBList<Item>();
        public readonly SimpleDelegate ProgressDelegate;
        /// <summary>
        /// Sum of CurrentSize over m_Entities, refreshed by Verify and UpdateOrAddEntry.
        /// </summary>
        private ulong m_currentSize;

        /// <summary>
        /// A failed static load just leaves that list empty. A failed cache load, such as a version
        /// mismatch, a corrupt catalogue or a missing directory that makes Verify throw, empties
        /// the list and wipes or creates BaseDir, so the cache starts empty.
        /// </summary>
        public Manager()
        {
            try
            {
                m_EntitiesStatic = ReadDictionary(GameFolders.GetRuntimeAssetsDictFilename(), GameFolders.GetAcierStaticDataPath());
            }
            catch (Exception)
            {
                m_EntitiesStatic.Clear();
            }
            try
            {
                m_Entities = ReadDictionary(BaseDir + s_Dict, BaseDir);
                m_currentSize = Verify();
            }
            catch (Exception)
            {
                m_Entities.Clear();
                PrepareDirectory();
            }
            PotentialConnectionIssue = false;
            LastError = string.Empty;
            // Listeners receive the source name and a byte position, the argument types
            // InvokeProgress passes.
            ProgressDelegate = new SimpleDelegate(this, new[] { typeof(string), typeof(uint) });
        }

        public bool PotentialConnectionIssue { get; private set; }

        public string LastError { get; private set; }

        public EErrorReason ErrorReason { get; private set; }

        /// <summary>
        /// Removes every subdirectory and file under BaseDir, including the catalogue, clearing
        /// read-only attributes first, or creates the directory if it is absent.
        /// </summary>
        private static void PrepareDirectory()
        {
            if (Directory.Exists(BaseDir))
            {
                var dirs = Directory.GetDirectories(BaseDir);
                for (int i = 0; i < dirs.Length; ++i)
                    Directory.Delete(dirs[i], true);
                var files = Directory.GetFiles(BaseDir);
                for (int i = 0; i < files.Length; ++i)
                {
                    File.SetAttributes(files[i], FileAttributes.Normal);
                    File.Delete(files[i]);
                }
            }
            else
                Directory.CreateDirectory(BaseDir);
        }

        /// <summary>
        /// Drops entries whose files fail their own Verify, deleting those files, and returns the
        /// summed CurrentSize of the rest. It then deletes every file in BaseDir and its direct
        /// subdirectories that no surviving entry listed; the catalogue is listed from the start.
        /// Matching is by exact path string, so entry paths must be built from BaseDir the same way
        /// Directory.GetFiles returns them.
        /// </summary>
        private ulong Verify()
        {
            var validFiles = new BBList<string>();
            validFiles.Add(BaseDir + s_Dict);
            ulong totalSize = 0;
            // An exception stops the loop; the sweep below still runs, with only the files
            // gathered so far marked as kept.
            try
            {
                int count = m_Entities.Count;
                // The index advances only on success; after RemoveAt the next entry has moved into
                // position i.
                for (int i = 0; i < count;)
                {
                    var ce = m_Entities[i];
                    if (ce.Verify(ref validFiles))
                    {
                        totalSize += ce.CurrentSize;
                        ++i;
                    }
                    else
                    {
                        ce.CleanUp();
                        m_Entities.RemoveAt(i);
                        --count;
                    }
                }
            }
            catch (Exception)
            {
            }
            //remove any files that are not used or do not have an entry
            var srcFiles = Directory.GetFiles(BaseDir);
            int cnt = srcFiles.Length;
            for (int i = 0; i < cnt; ++i)
            {
                if (!validFiles.Contains(srcFiles[i]))
                {
                    var file = srcFiles[i];
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
            }
            // Subdirectories are only emptied of unlisted files, never removed.
            var srcDirs = Directory.GetDirectories(BaseDir);
            cnt = srcDirs.Length;
            for (int i = 0; i < cnt; ++i)
            {
                var files = Directory.GetFiles(srcDirs[i]);
                for (int j = 0; j < files.Length; ++j)
                {
                    if (!validFiles.Contains(files[j]))
                    {
                        var file = files[j];
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                }
            }
            return totalSize;
        }

        /// <summary>
        /// Saves the catalogue, then re-runs Verify, which also deletes any file no entry claims.
        /// </summary>
        private void WriteDict()
        {
            var dictFilename = BaseDir + s_Dict;
            WriteDictionary(m_Entities, dictFilename);
            m_currentSize = Verify();
        }

        private bool MakeRoom(ulong _requestedSize)
        {
            return true;
        }

        /// <summary>
        /// Replaces the first entry found with the same base name but another revision, deleting
        /// its file, then adds _newEntry unless LastError already holds an error. The disk check
        /// uses the bytes still missing: Size 1000 with CurrentSize 400 needs 600 free bytes. The
        /// total is recomputed and the catalogue saved in every case.
        /// </summary>
        private void UpdateOrAddEntry(Item _newEntry)
        {
            var ce = m_Entities.Find(entry => entry.BaseName == _newEntry.BaseName && entry.Revision != _newEntry.Revision);
            if (ce != null)
            {
                m_currentSize -= ce.CurrentSize;
                ce.CleanUp();
                m_Entities.Remove(ce);
            }
            ulong requestedSize = _newEntry.Size - _newEntry.CurrentSize;
            if (!MakeRoom(requestedSize))
            {
                LastError = string.Format("Unable to make enough room for Entity {0} - internal cache size exceeded!", _newEntry);
                ErrorReason = EErrorReason.CacheFull;
            }
            if (string.IsNullOrEmpty(LastError) && SharedMain.GetFreeDiskSpace() < requestedSize)
            {
                LastError = string.Format("Not enough disk space to store additional {0} bytes for {1}", requestedSize, _newEntry);
                ErrorReason = EErrorReason.OutOfDiskspace;
            }
            // Contains keeps the same object from being listed twice, since PrepareFile calls this
            // several times for one entry.
            if (string.IsNullOrEmpty(LastError) && !m_Entities.Contains(_newEntry))
                m_Entities.Add(_newEntry);
            m_currentSize = 0;
            for (int i = 0; i < m_Entities.Count; i++)
                m_currentSize += m_Entities[i].CurrentSize;
            WriteDict();
        }

        /// <summary>
        /// Deletes each entry's file, wipes the directory and writes an empty catalogue.
        /// </summary>
        public void Clear()
        {
            if (m_Entities.Count > 0)
            {
                foreach (var ce in m_Entities)
                {
                    ce.CleanUp();
                }
                m_Entities.Clear();
            }
            PrepareDirectory();
            WriteDict();
        }

        /// <summary>
        /// Matches by base name; a revision of 0 accepts any revision, otherwise revisions must be
        /// equal. Returns -1 when nothing matches.
        /// </summary>
        private int GetIndexFor(string _name, uint _revision)
        {
            var baseName = Item.GetBaseName(_name);
            return m_Entities.FindIndex(new Predicate<Item>(entity => entity.BaseName == baseName && (entity.Revision == _revision || _revision == 0)));
        }

        /// <summary>
        /// Returns only complete entries; _silently leaves the access time untouched. A new access
        /// time is held in memory and reaches the catalogue at the next write.
        /// </summary>
        public Item GetEntry(string _name, uint _revision, bool _silently = false)
        {
            Item entry = GetEntryUnsafe(_name, _revision);
            if (entry != null && entry.DownloadDone)
            {
                if (!_silently)
                    entry.UpdateDate();
                return entry;
            }
            return null;
        }

        /// <summary>
        /// Searches the cache first, then the static list, with the same matching rule; the entry
        /// returned may be incomplete.
        /// </summary>
        public Item GetEntryUnsafe(string _name, uint _revision)
        {
            int idx = GetIndexFor(_name, _revision);
            if (idx != -1)
                return m_Entities[idx];
            else
            {
                var baseName = Item.GetBaseName(_name);
                idx = m_EntitiesStatic.FindIndex(new Predicate<Item>(entity => entity.BaseName == baseName && (entity.Revision == _revision || _revision == 0)));
                if (idx != -1)
                    return m_EntitiesStatic[idx];
            }
            return null;
        }

        /// <summary>
        /// A cache entry also loses its file; a static entry is only dropped from memory. The
        /// catalogue is rewritten either way.
        /// </summary>
        public void Remove(Item _ce)
        {
            if (_ce != null)
            {
                if (m_Entities.Remove(_ce))
                    _ce.CleanUp();
                else
                    m_EntitiesStatic.Remove(_ce);
                WriteDict();
            }
        }

        /// <summary>
        /// State shared between the copy worker and the coroutine, and the lock object for both.
        /// save is the handshake: the worker sets it and waits, and the coroutine saves the entry
        /// and clears it. done is set once the worker has finished or failed.
        /// </summary>
        private sealed class AsyncHelper
        {
            public uint progress;
            public bool done;
            public bool save;
            public PrepareFileData prepareData;

            public AsyncHelper(uint prog, bool finished, PrepareFileData data)
            {
                progress = prog;
                done = finished;
                prepareData = data;
            }

        }

        /// <summary>
        /// srcFn is the local path after the prefix; targetFn is the cache file under BaseDir.
        /// </summary>
        private sealed class PrepareFileData
        {
            public Manager mgr;
            public string srcFn;
            public string targetFn;
            public Item entry;

            public PrepareFileData(Manager m, string fn)
            {
                mgr = m;
                srcFn = fn;
            }
        }

        /// <summary>
        /// Coroutine that brings one item into the cache and prepares it. Results are reported
        /// through LastError, ErrorReason and PotentialConnectionIssue rather than by throwing. A
        /// forced call discards any existing entry first.
        /// </summary>
        /// <summary>
        /// Prepares a plain file of unknown size, keeping a finished copy of the same revision.
        /// </summary>
        public IEnumerator PrepareFile(string _name, uint _revision)
        {
            return PrepareFile(_name, _revision, false, EItemType.Simple, 0);
        }

        /// <summary>
        /// A forced call removes an existing cache entry and its file; a static match is skipped
        /// here but stays listed. A non-forced call with a complete entry returns at once. An
        /// existing incomplete entry keeps its Location, so its partial file is appended to.
        /// </summary>
        public IEnumerator PrepareFile(string _name, uint _revision, bool _forced, EItemType _type, ulong _exepectedSize)
        {
            var embedded = GetEntryUnsafe(_name, _revision);
            if (_forced && embedded != null)
            {
                if (m_Entities.Remove(embedded))
                {
                    m_currentSize -= embedded.CurrentSize;
                    embedded.CleanUp();
                }
                embedded = null;
            }
            if (!_forced && embedded != null && embedded.DownloadDone)
                yield break;
            var waitEndFrame = new WaitForEndOfFrame();
            //copy over the local file.
            var uri = new Uri(_name);
            // Drops the first LocalFilePrefix.Length characters without checking them; the result
            // is only used for file URIs.
            var pre = _name.Substring(LocalFilePrefix.Length, _name.Length - LocalFilePrefix.Length);
            var dataSource = new PrepareFileData(this, pre);
            PotentialConnectionIssue = false;
            LastError = string.Empty;
            ErrorReason = EErrorReason.None;
            Item entry = null;
            if (embedded != null)
                entry = embedded;
            else
            {
                switch (_type)
                {
                    case EItemType.Simple:
                        entry = new SimpleItem(_revision, _name, BaseDir);
                        break;
                    case EItemType.Zip:
                        entry = new ZippedItem(_revision, _name, BaseDir);
                        break;
                }
                // A new entry gets a fresh GUID file name under BaseDir.
                entry.Location = Guid.NewGuid().ToString();
            }
            var finalFn = Path.Combine(BaseDir, entry.Location);
            dataSource.entry = entry;
            dataSource.targetFn = finalFn;
            if (uri.IsFile)
            {
                AsyncHelper aih = new AsyncHelper(0, false, dataSource);
                var fi = new FileInfo(aih.prepareData.srcFn);
                // Known entries start progress at the full source length; new ones, whose Size is
                // still 0, start at 0.
                aih.progress = (uint)(aih.prepareData.entry.Size > 0 ? fi.Length : 0);
                // Compares the whole source length with free space, not only the part still
                // missing.
                if (fi.Length > (decimal)SharedMain.GetFreeDiskSpace())
                {
                    LastError = "Not enough diskspace for file copy!";
                    ErrorReason = EErrorReason.OutOfDiskspace;
                }
                else
                {
                    Exception ex = null;

                    // The copy runs on a pool thread while the coroutine below polls aih.done
                    // every frame. ex is only read after done is set. The catalogue is saved by the
                    // coroutine on the main thread while the copy waits for it.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            // Each pass reopens both files, resumes at the target's current length
                            // and copies until more than DownloadChunk bytes have moved: with 128
                            // KB reads, 32 reads reach exactly 4 MB and leave remaining at 0, so
                            // the 33rd read ends the pass. The worker then waits for the coroutine
                            // to save before the next pass.
                            do
                            {
                                using (var src = File.OpenRead(aih.prepareData.srcFn))
                                {
                                    using (var target = new FileStream(aih.prepareData.targetFn, FileMode.Append, FileAccess.Write))
                                    {
                                        // Size and CurrentSize start at the source length, so an
                                        // already complete target, where nothing is read, ends as
                                        // done; the first write replaces CurrentSize with the real
                                        // position.
                                        aih.prepareData.entry.Size = aih.prepareData.entry.CurrentSize = (ulong) src.Length;
                                        src.Seek(target.Length, SeekOrigin.Begin);
                                        int read = 0;
                                        var remaining = DownloadChunk;
                                        while ((read = src.Read(Buffer, 0, Buffer.Length)) > 0)
                                        {
                                            target.Write(Buffer, 0, read);
                                            aih.prepareData.entry.CurrentSize = (ulong)target.Position;
                                            aih.progress = (uint) target.Position;
                                            remaining -= read;
                                            if (remaining < 0)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Hands over to the main thread, waking every 100 ms to notice
                                // shutdown; the wait ends once the coroutine clears save.
                                lock (aih)
                                {
                                    aih.save = true;
                                    while (aih.save && !SharedMain.IsShuttingDown)
                                        Monitor.Wait(aih, 100);
                                }
                            } while (!aih.prepareData.entry.DownloadDone && !SharedMain.IsShuttingDown);
                        }
                        catch (Exception exception)
                        {
                            // The failure is kept for the coroutine, which reports it with reason
                            // HTTPError.
                            ex = exception;
                        }
                        aih.done = true;
                    });
                    // Runs on the main thread each frame: saves the entry when the worker asks,
                    // wakes the worker, and reports progress.
                    while (!aih.done)
                    {
                        lock (aih)
                            if (aih.save)
                            {
                                UpdateOrAddEntry(dataSource.entry);
                                aih.save = false;
                                Monitor.Pulse(aih);
                            }
                        InvokeProgress(_name, aih.progress);
                        yield return waitEndFrame;
                    }
                    if (ex != null)
                    {
                        LastError = ex.ToString();
                        ErrorReason = EErrorReason.HTTPError;
                    }
                }
            }
            else
            {
                // With a known size, a stored file that no longer fits that size is deleted and
                // restarted, and the entry is listed before downloading, so the partial file
                // survives the Verify sweep.
                if (_exepectedSize != 0)
                {
                    if (dataSource.entry.Size != 0 &&
                        (dataSource.entry.Size != _exepectedSize || dataSource.entry.CurrentSize > _exepectedSize))
                    {
                        //old file no longer matches
                        m_currentSize -= dataSource.entry.CurrentSize;
                        dataSource.entry.CleanUp();
                    }
                    dataSource.entry.Size = _exepectedSize;
                }
                UpdateOrAddEntry(dataSource.entry);
                // Downloads when the size is unknown or the file is incomplete. An unknown size
                // truncates the file and fetches it whole; a known size appends and resumes.
                if (_exepectedSize == 0 || dataSource.entry.CurrentSize != dataSource.entry.Size)
                {
                    IAsyncResult httpResult = null;
                    using (var output = new FileStream(dataSource.targetFn, _exepectedSize == 0 ? FileMode.Create : FileMode.Append, FileAccess.Write))
                    {
                        ulong filePos = (ulong)output.Position;
                        dataSource.entry.CurrentSize = filePos;

                        if (_exepectedSize > 0)
                        {
                            if (!dataSource.entry.DownloadDone)
                            {
                                // Requests the inclusive range from the current length to the last
                                // byte: Size 1000 with 400 bytes present asks for bytes 400 to
                                // 999.
                                var rangeEndPosition = dataSource.entry.Size - 1;
                                if (_exepectedSize > 0)
                                    httpResult = mHttpClient.BeginReadRangeRequest(uri, (int) dataSource.entry.CurrentSize,
                                        (int) rangeEndPosition, null, new StreamPayload(output, string.Empty, false),
                                        null, this, null);

                                while (!httpResult.IsCompleted)
                                {
                                    try
                                    {
                                        InvokeProgress(_name, (uint)output.Position);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    yield return waitEndFrame;
                                }
                            }
                            else
                            {
                                // The appended file already holds every byte, so no request is
                                // made.
                                InvokeProgress(_name, (uint) dataSource.entry.CurrentSize);
                            }
                        }
                        else
                        {
                            httpResult = mHttpClient.BeginRequest(uri, HttpVerb.GET, null, null, new StreamPayload(output, string.Empty, false), null, this, null);

                            while (!httpResult.IsCompleted)
                            {
                                try
                                {
                                    InvokeProgress(_name, (uint) output.Position);
                                }
                                catch (Exception)
                                {
                                }
                                yield return waitEndFrame;
                            }

                            // With no expected size, the final size is whatever the response
                            // wrote.
                            dataSource.entry.Size = (ulong)output.Position;
                        }
                        // Closed here so file permissions can be set and the length below read
                        // from the finished file.
                        output.Dispose();
                        SharedMain.FixFilePermissions(dataSource.targetFn);
                        if (httpResult != null)
                        {
                            try
                            {
                                // A MobileNetException records its connection flag and is rethrown
                                // to the outer catch, so every exception ends with the generic
                                // message, while a non-success status keeps its code in LastError.
                                try
                                {
                                    var result = mHttpClient.EndRequest(httpResult);
                                    if (!result.Succeeded)
                                    {
                                        LastError = "Failed with to request file with HTTP Status Code " +
                                                           result.StatusCode;
                                        ErrorReason = EErrorReason.HTTPError;
                                    }
                                }
                                catch (MobileNetException mne)
                                {
                                    PotentialConnectionIssue = mne.PotentialConnectionIssue;

                                    throw;
                                }
                            }
                            catch (Exception)
                            {
                                LastError = "Failed with to request file with HTTP!";
                                ErrorReason = EErrorReason.HTTPError;
                            }
                        }

                        // CurrentSize is taken from the file on disk, whatever the request
                        // reported.
                        var finalFile = new FileInfo(dataSource.targetFn);
                        dataSource.entry.CurrentSize = (ulong) finalFile.Length;
                        UpdateOrAddEntry(dataSource.entry);
                    }
                }
            }
            // After a clean transfer the entry prepares itself, polled once a second; it is saved
            // only when complete, and otherwise only LastError is set.
            if (string.IsNullOrEmpty(LastError))
            {
                var ite = dataSource.entry.Prepare(dataSource.entry.Location, true);
                while (ite.MoveNext())
                    yield return new WaitForSeconds(1.0f);
                if (dataSource.entry.DownloadDone)
                    UpdateOrAddEntry(dataSource.entry);
                else
                    LastError = "Failed to Prepare downloaded file for use!";
            }
        }

        /// <summary>
        /// Computes checksums for complete entries with at most four workers at a time, the counter
        /// guarded by a lock on m_Entities. UpdateCRC only stores a CRC where none was recorded, so
        /// this pass fills in missing ones; the catalogue is written once every worker has
        /// finished.
        /// </summary>
        public IEnumerator UpdateCRCs()
        {
            int activeThreads = 0;
            var wait = new WaitForEndOfFrame();
            for (int i = 0; i < m_Entities.Count; ++i)
            {
                while (activeThreads >= 4)
                    yield return wait;
                var entry = m_Entities[i];
                if (!entry.DownloadDone)
                    continue;
                lock (m_Entities)
                    activeThreads += 1;
                ThreadPool.QueueUserWorkItem(state =>
                {
                    entry.UpdateCRC();
                    lock (m_Entities)
                        activeThreads -= 1;
                });
            }
            while (activeThreads > 0)
                yield return wait;
            WriteDict();
        }


        /// <summary>
        /// RuntimeAssets and SoundContainer bundles are cached as zipped items; every other type as
        /// a simple item.
        /// </summary>
        public static EItemType GetCacheItemType(AssetBundleData.AssetBundleInfo _bundleInfo)
        {
            EItemType type = EItemType.Simple;
            switch (_bundleInfo.Type)
            {
                case AssetBundleData.AssetBundleInfo.EType.RuntimeAssets:
                case AssetBundleData.AssetBundleInfo.EType.SoundContainer:
                    type = EItemType.Zip;
                    break;
            }
            return type;
        }

        public enum EItemType
        {
            Simple,
            Zip,
            Archive,
        }

        public enum EErrorReason
        {
            None,
            HTTPError,
            CacheFull,
            OutOfDiskspace,
            /// <summary>
            /// Alias with the same value as OutOfDiskspace.
            /// </summary>
            NoDiskSpace = OutOfDiskspace,
            IntegrityCheckFailed,
        }

        private void InvokeProgress(string _url, uint _progress)
        {
            ProgressDelegate.Trigger(_url, _progress); //cache progress broadcast
        }

        private const string s_Dict = "catalogue.bin";
        /// <summary>
        /// Catalogue format number; a catalogue with another value is rejected on load and the
        /// cache wiped.
        /// </summary>
        private const ushort Version = 8;
        private const long MaxSize = 0x73333333;
        /// <summary>
        /// Per-pass copy budget for the local copy worker in PrepareFile.
        /// </summary>
        private const long DownloadChunk = 4 * 1024 * 1024; //4mb max random file access transfer

        #region serialization

        private const string kCache = "Cache";
        private const string kItems = "Items";
        private const string kItem = "Item";
        private const string kType = "Type";
        private const string TagVersion = "version";

        /// <summary>
        /// Reads Cache, version, Items and count, then one Item node per entry, choosing the class
        /// from the stored type name before the entry reads its own fields. A missing file gives an
        /// empty list; any other failure, including a version mismatch, throws to the caller.
        /// </summary>
        private static BBList<Item> ReadDictionary(string _filename, string _basePath)
        {
            if (File.Exists(_filename))
            {
                var entries = new BBList<Item>();
                using (var input = File.OpenRead(_filename))
                using (var s = new DataBinarySerializer(input, EMode.EMode_Read))
                {
                    s.SerializeBeginNode(kCache);
                    if (s.SerializeUInt16(TagVersion, 0) != Version)
                        throw new Exception("CACHE: Cache version changed - clearing entries (forced reload!)");
                    s.SerializeBeginNode(kItems);
                    int count = s.SerializeItemCount(0);
                    for (int i = 0; i < count; ++i)
                    {
                        Item entry = null;
                        s.SerializeBeginNode(kItem);
                        string type = s.SerializeString(kType, null);
                        if (type == typeof(SimpleItem).Name)
                            entry = new SimpleItem(_basePath);

                        if (type == typeof(ZippedItem).Name)
                            entry = new ZippedItem(_basePath);

                        entry.Serialize(s);
                        entries.Add(entry);
                        s.SerializeEndNode(); //entry
                    }
                    s.SerializeEndNode();
                    s.SerializeEndNode();
                }

                return entries;
            }
            return new BBList<Item>();
        }

        /// <summary>
        /// Writes the layout ReadDictionary expects, storing the class name as the type. Any
        /// failure is swallowed, so callers get no signal when the save did not happen.
        /// </summary>
        public static void WriteDictionary(BBList<Item> _entities, string _filename)
        {
            try
            {
                if (File.Exists(_filename))
                    SharedMain.FixFilePermissions(_filename);
                using (var output = File.Create(_filename))
                using (var s = new DataBinarySerializer(output, EMode.EMode_Write))
                {
                    s.SerializeBeginNode(kCache);
                    s.SerializeUInt16(TagVersion, Version);
                    s.SerializeBeginNode(kItems);
                    s.SerializeItemCount(_entities.Count);
                    for (int i = 0; i < _entities.Count; ++i)
                    {
                        s.SerializeBeginNode(kItem);
                        s.SerializeString(kType, _entities[i].GetType().Name);
                        _entities[i].Serialize(s);
                        s.SerializeEndNode(); //entry
                    }
                    s.SerializeEndNode();
                    s.SerializeEndNode();
                }
                SharedMain.FixFilePermissions(_filename);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
