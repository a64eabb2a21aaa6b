/*
 * Keeps pending track points in memory, keyed by id, and mirrors them to one binary file under the
 * saved data path. InitAsync must run first: it loads any saved file on a worker thread and only
 * then sets Initialized. Until then, or once the measured file reaches the size limit, adding
 * returns Id<TrackPoint>.Invalid and stores nothing. Add, close and clear calls can trigger
 * Persist, which rewrites the whole file on a worker thread. GetFullReport builds a ProtobufReport
 * from the stored points, and Clear(report) removes exactly the points that report covered. s_lock
 * guards the dictionary between the main thread and the workers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.Tracking
{
    public static class TrackingManager
    {
        /// <summary>
        /// Holds a stored point with its id and creation time. It writes the point's concrete type
        /// alongside the data, so loading can rebuild the right subclass.
        /// </summary>
        private sealed class TrackPointHandle
        {
            public TrackPointHandle(TrackPoint _data, Id<TrackPoint> _id)
            {
                Id = _id;
                CreationTime = System.DateTime.UtcNow;
                DataPoint = _data;
            }

            /// <summary>
            /// Loading constructor: fields start at their defaults and Serialize fills them in. The
            /// serializer must be in Load mode, because Save mode would call GetType on a null
            /// DataPoint.
            /// </summary>
            public TrackPointHandle(SharedBaseLib.Serialization.DataSerializerBase _ser)
            {
                Serialize(_ser);
            }

            public System.DateTime CreationTime { get; private set; }
            public TrackPoint DataPoint { get; private set; }
            public Id<TrackPoint> Id { get; private set; }

            /// <summary>
            /// Order is creation time, id, type, then the point's own data. Loading reads the same
            /// sequence, so this order must not change.
            /// </summary>
            public void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
            {
                CreationTime = new System.DateTime(_ser.SerializeInt64("CreationTime", CreationTime.Ticks));
                Id.Serialize(_ser);

                // On load, the type is read first so a blank instance can be created through its
                // parameterless constructor before its fields are read. A type without such a
                // constructor throws here, and the whole load is then discarded.
                if (_ser.Mode == EMode.Load)
                {
                    
                    var type = _ser.SerializeType("Type", null);
                    DataPoint = (TrackPoint) System.Activator.CreateInstance(type);
                }
                else
                {
                    
                    _ser.SerializeType("Type", DataPoint.GetType());
                }
                
                DataPoint.Serialize(_ser);
            }
        }

        /// <summary>
        /// Cap on the saved file size in bytes (1 MiB). Once the last successful save or load
        /// measured at least this much, TrackEnabled becomes false and new points are dropped.
        /// </summary>
        private const long k_sizeLimit = 1048576;

        /// <summary>
        /// Live set of points keyed by numeric id, accessed under s_lock. A successful load
        /// replaces this dictionary wholesale.
        /// </summary>
        private static Dictionary<long,  TrackPointHandle> s_trackPoints = new Dictionary<long, TrackPointHandle>(256);

        /// <summary>
        /// File length measured after the last successful save or load; it stays 0 until then.
        /// </summary>
        private static long s_fileSize = 0;
        /// <summary>
        /// Hands out point ids. Its state is saved and loaded together with the points.
        /// </summary>
        private static IdGenerator<TrackPoint> s_generator = new IdGenerator<TrackPoint>();
        private static readonly object s_lock = new object();

        /// <summary>
        /// While set, these flags make co_loadAsync and co_saveAsync return immediately.
        /// </summary>
        private static bool s_loading = false;
        private static bool s_saving = false;

        private static readonly string DataDirectory;
        private static readonly string DataPath;

        /// <summary>
        /// Builds the paths once: for a saved data path P, the file is P/track/tracking.bin.
        /// Initialized starts false, so tracking stays off until InitAsync completes.
        /// </summary>
        static TrackingManager()
        {
            DataDirectory =  string.Format("{0}/track", Main.LoadSavedDataPath());
            DataPath = string.Format("{0}/tracking.bin", DataDirectory);
            Initialized = false;
        }

        /// <summary>
        /// Checked only by AddTrackPoint. The close and clear methods work whatever its value.
        /// </summary>
        public static bool TrackEnabled
        {
            get { return s_fileSize < k_sizeLimit && Initialized; }
        }
        
        public static bool Initialized { get; private set; }

       
        public static Id<TrackPoint> AddCDNTrackPoint(System.DateTime _start, System.DateTime _end,
            string _url, long _fileSize, bool _save = true)
        {
            return AddTrackPoint(new CDNDownloadTrackPoint(_url, _start, _end, _fileSize), _save);
        }

        public static Id<TrackPoint> AddCDNTrackPoint(System.DateTime _start, System.DateTime _end, System.DateTime _install,
            string _url, long _fileSize, bool _save = true)
        {
            return AddTrackPoint(new CDNDownloadTrackPoint(_url, _start, _end, _fileSize, _install), _save);
        }

        public static Id<TrackPoint> AddPushNotificationTrackPoint(bool _isServerTriggered, bool _save = true)
        {
            return AddTrackPoint(new PushNotificationTrackPoint(_isServerTriggered), _save);
        }

        public static Id<TrackPoint> AddAnimusCloseTrackPoint(bool _save = true)
        {
            return Id<TrackPoint>.Invalid;
        }
        public static Id<TrackPoint> AddAnimusOpenTrackPoint(bool _save = true)
        {
            return Id<TrackPoint>.Invalid;
        }

        public static Id<TrackPoint> OpenScreenTrack(string _name, bool _save = true)
        {
            return AddTrackPoint(new ScreenTrackPoint(_name), true);
        }

        /// <summary>
        /// Closes the point only when the id is found, holds a ScreenTrackPoint and that point's
        /// name equals _name; any mismatch is silently ignored. The given id is returned in every
        /// case, and with _save the file is rewritten even when nothing changed.
        /// </summary>
        public static Id<TrackPoint> CloseScreenTrack(Id<TrackPoint> _id, string _name, bool _save = true)
        {
            lock (s_lock)
            {
                TrackPointHandle item;
                if (s_trackPoints.TryGetValue(_id, out item) && item.DataPoint is ScreenTrackPoint)
                {
                    var track = item.DataPoint as ScreenTrackPoint;
                    if (track.Name == _name)
                    {
                        track.CloseScreen();
                    }
                }
            }
            if (_save)
            {
                Persist();
            }
            return _id;
        }
        
        public static Id<TrackPoint> AddNotEnoughHCPopUpTrackPoint(bool _save = true)
        {
            return Id<TrackPoint>.Invalid;
        }
        public static Id<TrackPoint> AddSoundsTrackPoint(bool _isGlobalSoundOn, bool _isUISoundOn, bool _isMusicOn, bool _isThemeOn, bool _save = true)
        {
            return AddTrackPoint(new SoundsTrackPoint(_isGlobalSoundOn, _isUISoundOn, _isMusicOn,  _isThemeOn ), _save);
        }

        public static Id<TrackPoint> AddGamePadTrackPoint(string _usedIn, bool _save = true)
        {
            return AddTrackPoint(new GamePadTrackPoint(_usedIn), _save);
        }
        
        public static Id<TrackPoint> InviteFriendTrackPoint(string _messageType, bool _save = true)
        {
            return AddTrackPoint(new InviteFriendTrackPoint(_messageType), _save);
        }

        public static Id<TrackPoint> OpenEventProgressionScreen(string _triggeredFrom, bool _save = true)
        {
            return AddTrackPoint(new EventProgressionChallengeTrackPoint(_triggeredFrom), _save);
        }
        
        public static Id<TrackPoint> OpenShopCategoryTrackPoint(EShopCategory _category, bool _save = true)
        {
            return AddTrackPoint(new ShopCategoryTrackPoint(_category), _save);
        }
        
        public static Id<TrackPoint> OpenShopBundles(string _triggeredFrom, string _id, bool _save = true)
        {
            return AddTrackPoint(new ShopBundlesTrackPoint(_triggeredFrom, _id), _save);
        }

        /// <summary>
        /// Same pattern as CloseScreenTrack: the point is closed only if the id maps to a
        /// ShopCategoryTrackPoint of the same category. The input id is returned either way.
        /// </summary>
        public static Id<TrackPoint> CloseShopCategoryTrackPoint(Id<TrackPoint> _id, EShopCategory _category, bool _save = true)
        {
            lock (s_lock)
            {
                TrackPointHandle item;
                if (s_trackPoints.TryGetValue(_id, out item) && item.DataPoint is ShopCategoryTrackPoint)
                {
                    var cat = item.DataPoint as ShopCategoryTrackPoint;
                    if (cat.Category == _category)
                    {
                        cat.CloseCategory();
                    }
                }
            }
            if (_save)
            {
                Persist();
            }
            return _id;
        }

        public static Id<TrackPoint> AddAssetBundleTrackPoint(System.DateTime _start, System.DateTime _end,
            string _name, bool _success, bool _save = true)
        {
            return AddTrackPoint(new AssetBundleLoadTrackPoint(_start, _end, _name, _success), _save);
        }
        
        public static Id<TrackPoint> AddAppLaunchTrackPoint(bool _save = true)
        {
            return AddTrackPoint(new AppLaunchTrackPoint(), _save);
        }
        
        public static Id<TrackPoint> AddSessionTrackPoint(System.DateTime _start, System.DateTime _end,
            bool _save = true)
        {
            return AddTrackPoint(new SessionTrackPoint(_start, _end), _save);
        }

        public static Id<TrackPoint> AddCallToActionTrackPoint(string _name, bool _accept, bool _closed, bool _save = true)
        {
            return AddTrackPoint(new CallToActionTrackPoint(_name, _accept, _closed), _save);
        }
        
        /// <summary>
        /// Takes no _save argument and always persists.
        /// </summary>
        public static Id<TrackPoint> AddRevivePopupTrackPoint()
        {
            return AddTrackPoint(new RevivePopupTrackPoint(), true);
        }

        /// <summary>
        /// Each stored point reports itself under its dictionary key while the lock is held, and
        /// the report is built after the lock is released. The result is null if MakeReport returns
        /// anything other than a ProtobufReport.
        /// </summary>
        public static ProtobufReport GetFullReport()
        {
            var reporter = new ProtoBufReporter();

            lock (s_lock)
            {
                foreach (var data in s_trackPoints)
                {
                    data.Value.DataPoint.Report(reporter, data.Key);
                }
            }

            var report = reporter.MakeReport();
            return report as ProtobufReport;
        }

        public static void Save()
        {
            Persist();
        }

        /// <summary>
        /// Runs the load coroutine on Main.Instance. Initialized becomes true when that coroutine
        /// ends, whether or not a file existed or loaded.
        /// </summary>
        public static void InitAsync()
        {
            Main.Instance.StartCoroutine(co_initialize());
        }


        /// <summary>
        /// Empties the dictionary, then rewrites the file, leaving an empty point list on disk.
        /// </summary>
        public static void Clear()
        {
            lock (s_lock)
            {
                s_trackPoints.Clear();
            }
            Persist();
        }

        /// <summary>
        /// Removes only the ids listed in the report, so points recorded after the report was built
        /// stay queued. A null report does nothing and skips the save.
        /// </summary>
        public static void Clear(TrackReport _report)
        {
            if (_report == null)
            {
                return;
            }

            lock (s_lock)
            {
                var ids = _report.TrackIds;
                for (int i = 0; i < ids.Length; i++)
                {
                    s_trackPoints.Remove(ids[i]);
                }
            }
            Persist();
        }

        /// <summary>
        /// The handle takes the next generated id. If that key already exists, the existing entry
        /// is kept, but the new id is still returned. When tracking is disabled, nothing is stored
        /// or saved and Invalid is returned.
        /// </summary>
        private static Id<TrackPoint> AddTrackPoint(TrackPoint _point, bool _save = true)
        {
            var id = Id<TrackPoint>.Invalid;
            if (TrackEnabled)
            {
                lock (s_lock)
                {
                    var data = new TrackPointHandle(_point, s_generator.Next());
                    id = data.Id;

                    if (!s_trackPoints.ContainsKey(id))
                    {
                        s_trackPoints.Add(id, data);
                    }
                }

                if (_save)
                {
                    Persist();
                }
            }
            else
            {
            }
            return id;
        }

        
        /// <summary>
        /// Each call starts its own save coroutine. Several calls can queue several full rewrites,
        /// and their workers take s_lock one at a time.
        /// </summary>
        private static void Persist()
        {
            Main.Instance.StartCoroutine(co_saveAsync());
        }

        /// <summary>
        /// Writes the entire state on a thread pool thread while this coroutine waits frame by
        /// frame, then records the new file size on the main thread.
        /// </summary>
        private static IEnumerator co_saveAsync()
        {
            if (s_saving)
            {
                yield break;
            }

            // The directory must exist before FileMode.Create opens the file; that mode truncates
            // any earlier file.
            CreateDirectory(DataDirectory);

            var done = false;
            var wait = new WaitForEndOfFrame();
            var size = 0L;
            System.Exception error = null;
            // The worker holds s_lock for the whole write, so points cannot change mid-save. done
            // is set after both success and failure, so the wait loop below ends either way.
            ThreadPool.QueueUserWorkItem(_state =>
            {
                lock (s_lock)
                {
                    try
                    {
                        using (var stream =
                            new FileStream(DataPath, FileMode.Create))
                        {
                            using (DataSerializerBase ser =
                                new DataBinarySerializer(stream, EMode.Save))
                            {
                                // Layout: root node, generator state, then a LoadBuffer node
                                // holding the item count and, for each entry, a Key node with its
                                // ID and a Value node with the handle. co_loadAsync reads exactly
                                // this sequence.
                                ser.SerializeBeginNode("root");

                                s_generator.Serialize(ser);
                                ser.SerializeBeginNode("LoadBuffer");

                                ser.SerializeItemCount(s_trackPoints.Count);
                                foreach (var data in s_trackPoints)
                                {
                                    ser.SerializeBeginNode("Key");
                                    ser.SerializeInt64("ID", data.Key);
                                    ser.SerializeEndNode();
                                    ser.SerializeBeginNode("Value");
                                    data.Value.Serialize(ser);
                                    ser.SerializeEndNode();
                                }

                                ser.SerializeEndNode();
                                ser.SerializeEndNode();
                            }
                        }
                        // The size is measured after the streams close, so it covers the complete
                        // file.
                        var info = new FileInfo(DataPath);
                        size = info.Length;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }

                    done = true;
                }
            });

            while (!done)
            {
                yield return wait;
            }

            // On error the previous size stays, so a failed save changes neither the limit check
            // nor the stored points.
            if (error == null)
            {
                s_fileSize = size;
            }

            s_saving = false;
        }

        /// <summary>
        /// Initialized is set only after the load coroutine finishes, including when no file
        /// existed or the load failed.
        /// </summary>
        private static IEnumerator co_initialize()
        {
            yield return Main.Instance.StartCoroutine(co_loadAsync());
            Initialized = true;
        }

        /// <summary>
        /// Reads into a separate dictionary on a worker thread and swaps it in only when the whole
        /// file read without error. A bad file leaves the current points and size untouched.
        /// </summary>
        private static IEnumerator co_loadAsync()
        {
            if (s_loading)
            {
                yield break;
            }

            var fileInfo = new FileInfo(DataPath);
            
            if (fileInfo.Exists)
            {

                s_loading = true;

                var wait = new WaitForEndOfFrame();
                var done = false;
                System.Exception error = null;
                var loadBuffer = new Dictionary<long, TrackPointHandle>(256);
                var size = 0L;
                long mem = Profiler.GetMonoUsedSize();

                ThreadPool.QueueUserWorkItem(_state =>
                {
                    lock (s_lock)
                    {
                        try
                        {
                            using (Stream stream = new FileStream(DataPath, FileMode.Open, FileAccess.Read))
                            using (DataSerializerBase ser = new DataBinarySerializer(stream, EMode.Load))
                            {
                                ser.SerializeBeginNode("root");
                                s_generator.Serialize(ser);
                                ser.SerializeBeginNode("LoadBuffer");
                                loadBuffer.Clear();
                                // On load, the stored count is returned and drives the loop. For
                                // example, a count of 3 reads three Key/Value pairs.
                                int itemCount = ser.SerializeItemCount(0);

                                for (int i = 0; i < itemCount; i++)
                                {
                                    ser.SerializeBeginNode("Key");
                                    long id = ser.SerializeInt64("ID", 0);
                                    ser.SerializeEndNode();
                                    ser.SerializeBeginNode("Value");
                                    var data = new TrackPointHandle(ser);
                                    ser.SerializeEndNode();

                                    // Add throws on a repeated id. The catch then records the
                                    // error, and the whole buffer is discarded.
                                    loadBuffer.Add(id, data);
                                }

                                ser.SerializeEndNode();
                                ser.SerializeEndNode();
                            }
                            var info = new FileInfo(DataPath);
                            size = info.Length;
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }

                        done = true;
                    }
                });

                while (!done)
                {
                    yield return wait;
                }
                mem = Profiler.GetMonoUsedSize() - mem;
                if (error == null)
                {
                    s_fileSize = size;
                    // Replaces the dictionary reference outright, so any points held before the
                    // load are dropped.
                    s_trackPoints = loadBuffer;
                }

                s_loading = false;
            }
        }

        private static void CreateDirectory(string _path)
        {
            var info = new DirectoryInfo(_path);
            
            if (!info.Exists)
            {
                info.Create();
            }
        }
    }
}
