/*
 * Keeps every known mail in a static dictionary keyed by header id and mirrors it to disk under
 * the temporary cache path. The folder is chosen by protocol version and a hash of the current
 * profile id, with headers and bodies in separate subfolders. Init must run first: it creates the
 * folders, loads saved headers, attaches saved bodies by file name and starts a coroutine that
 * writes queued entries. Adding headers or bodies and changing read flags queue the affected entry
 * in a priority list, which the coroutine drains one entry per frame, newest first. A dirty flag
 * tells Headers when to rebuild its sorted list, and events announce added headers, added bodies,
 * removals and read changes.
 */
using AcierProtocol;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;
using ProtoBuf;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.UI.Mail
{
    public static class MailCache
    {
        #region Delegates

        public delegate void HandleCacheUpdate();

        public delegate void HandleMailRead(MailHeader _header, bool _read);

        #endregion
        
        #region Events

        public static event HandleCacheUpdate OnMailRemoved;

        public static event HandleCacheUpdate OnHeaderAdded;

        public static event HandleCacheUpdate OnBodyAdded;

        public static event HandleMailRead OnMailRead;

        #endregion
        
        #region Fields

        private const string s_HeaderDirectory = @"/headers/";

        private const string s_BodyDirectory = @"/bodies/";

        private static string s_currentUser;

        /// <summary>
        /// Root of all per-user cache folders. BasePath appends the protocol version and the
        /// profile hash.
        /// </summary>
        private static readonly string s_StoragePath = Application.temporaryCachePath + @"/mail/";

        private static readonly AcierProtocolSerializer s_serializer = new AcierProtocolSerializer();

        /// <summary>
        /// The cache itself: one CachedMail per header id, holding the header and, once known, the
        /// body.
        /// </summary>
        private static readonly BBDictionary<string, CachedMail> s_mails = new BBDictionary<string, CachedMail>(128);

        /// <summary>
        /// Entries waiting to be written to disk. co_saveMonitor drains it.
        /// </summary>
        private static readonly PriorityList s_saveBuffer = new PriorityList();

        private static string s_basePath;

        private static string s_bodyPath;

        private static string s_headerPath;

        /// <summary>
        /// Starts true so the first Headers read builds the list. Every add and removal sets it
        /// again.
        /// </summary>
        private static bool s_dirty = true;

        /// <summary>
        /// Reused list that Headers returns. Callers get the same instance, which is cleared and
        /// refilled on the first access after a change.
        /// </summary>
        private static readonly List<MailHeader> s_headers = new List<MailHeader>();

        #endregion

        #region Properties

        public static AcierProtocolSerializer Serializer
        {
            get { return s_serializer; }
        }

        public static int NumberOfHeaders
        {
            get { return Headers.Count; }
        }

        public static int NumberOfBodies
        {
            get
            {
                // Counts cached entries whose body has been added or loaded. Entries holding only
                // a header are not counted.
                return System.Linq.Enumerable.Count(s_mails.Values.ToList(), _x => _x.Body != null);
            }
        }

        public static List<MailHeader> Headers
        {
            get
            {
                if (s_dirty)
                {
                    s_headers.Clear();

                    foreach (var mail in s_mails)
                    {
                        if (mail.Value.Header != null)
                            s_headers.Add(mail.Value.Header);
                    }
                    // Sorted newest first, because comparing d2 to d1 reverses the order. Example:
                    // creationDates 100, 300, 200 become 300, 200, 100.
                    s_headers.Sort((MailHeader d1, MailHeader d2) => d2.creationDate.CompareTo(d1.creationDate));
                    s_dirty = false;
                }
                return s_headers;
            }
        }

        /// <summary>
        /// The newest creationDate among cached mails, or 0 when the cache is empty.
        /// </summary>
        public static long LastSyncTime
        {
            get { return MaxCreationDate(); }
        }

        private static string BasePath
        {
            get 
            {
                // Recomputed on first use and whenever the active profile changes. Clearing
                // s_bodyPath and s_headerPath makes those properties rebuild from the new base, so
                // another protocol version or profile uses a separate folder.
                if (String.IsNullOrEmpty(s_basePath) || s_currentUser != StateManager.Instance.ProfileManager.Profile.id)
                {
                    s_currentUser = StateManager.Instance.ProfileManager.Profile.id;
                    s_bodyPath = null;
                    s_headerPath = null;
                    long protocol = Convert.ToInt64(AcierProtocolVersion.AcierProtocol);
                    s_basePath = string.Format("{0}/{1}/{2}", s_StoragePath, protocol, s_currentUser.GetHashCode());
                } 
                return s_basePath; 
            }
        }

        public static string BodyPath
        {
            get
            {
                // Calling BasePath here updates s_currentUser, so once it has been called this
                // check passes until the next profile switch. HeaderPath works the same way.
                if (String.IsNullOrEmpty(s_bodyPath) || s_currentUser != StateManager.Instance.ProfileManager.Profile.id)
                {
                    s_bodyPath = string.Format("{0}/{1}", BasePath, s_BodyDirectory);
                }
                return s_bodyPath;
            }            
        }

        public static string HeaderPath
        {
            get 
            { 
                if (String.IsNullOrEmpty(s_headerPath) || s_currentUser != StateManager.Instance.ProfileManager.Profile.id)
                {                  
                    s_headerPath = string.Format("{0}/{1}", BasePath, s_HeaderDirectory);
                }
                return s_headerPath;
            }
        }

        #endregion

        #region Public Methods

        public static void Init()
        {
            // Order matters: the folders exist before loading, and saving starts only after the
            // loaded entries are in the dictionary. Each call starts another save coroutine on
            // Main.Instance.
            CreateStructure();
            LoadMail();
            Main.Instance.StartCoroutine(co_saveMonitor());        
        }

        public static void Clear()
        {
            // Empties the current profile's folder through DirectoryExtensions.Clean, clears
            // memory and recreates the folders. Entries still queued for saving are skipped,
            // because co_saveMonitor only saves ids that are still in the dictionary.
            ClearDirectory(BasePath);
            s_mails.Clear();
            CreateStructure();
            s_dirty = true;
        }

        public static bool HasMail(string _id)
        {
            return s_mails.ContainsKey(_id);
        }

        public static void AddHeaders(MailHeader[] _headers)
        {
            // Each header is added without its own event or save. Then all of them, including ones
            // already cached, are queued in one call and OnHeaderAdded fires once.
            List<CachedMail> list = new List<CachedMail>(_headers.Length);
            for (int i = 0; i < _headers.Length; ++i)
            {            
                list.Add(AddHeader(_headers[i], false, false));
            }
            s_saveBuffer.Add(list);
            Trigger(OnHeaderAdded);
        }

        public static void AddHeader(MailHeader _header)
        {
            // Raises OnHeaderAdded, but only a header id that is not yet cached is queued for
            // saving. An existing entry keeps its old header.
            AddHeader(_header, true, true);
        }

        public static void RemoveHeader(MailHeader _header)
        {
            RemoveMail(_header.headerId);
        }

        public static void RemoveMails(List<string> _ids)
        {
            // Removes each id without an event, then fires OnMailRemoved once, even when none of
            // the ids were cached.
            for (int i = 0; i < _ids.Count; i++)
			{
                RemoveMail(_ids[i], false);
			}
            Trigger(OnMailRemoved);
        }

        public static void RemoveMail(string _id)
        {
            RemoveMail(_id, true);            
        }

        public static bool HasMail(AcierProtocol.MailHeader _mail)
        {
            return HasMail(_mail.headerId);   
        }

        /// <summary>
        /// Returns null both for unknown ids and for cached headers whose body has not arrived yet.
        /// </summary>
        public static MailBody GetMailBody(AcierProtocol.MailHeader _header)
        {
            CachedMail cache;
            if (s_mails.TryGetValue(_header.headerId, out cache))
            {
                return cache.Body;
            }
            return null;
        }

        /// <summary>
        /// When the body arrives first, the entry is created from this header. An existing entry
        /// keeps its stored header, and only its body is replaced.
        /// </summary>
        public static void AddBody(MailHeader _header, MailBody _body)
        {
            CachedMail cache;
            if (!s_mails.TryGetValue(_header.headerId, out cache))
            {
                cache = new CachedMail(_header);
                s_mails.Add(_header.headerId, cache);
            }
            cache.Body = _body;
            s_saveBuffer.Add(cache);
            s_dirty = true;
            Trigger(OnBodyAdded);
        }

        /// <summary>
        /// Mails that are not in the cache are ignored. For cached ones, the stored header's read
        /// flag is changed and saved, and OnMailRead receives the header that was passed in.
        /// </summary>
        public static void MarkAsRead(MailHeader _header, bool _read)
        {
            CachedMail cache;
            if (s_mails.TryGetValue(_header.headerId, out cache))
            {
                cache.Header.isRead = _read;
                s_saveBuffer.Add(cache);
                if (OnMailRead != null) OnMailRead(_header, _read);
            }
        }

        #endregion

        #region Private Methods

        private static CachedMail AddHeader(MailHeader _header, bool _triggerEvent, bool _save)
        {
            if (!s_mails.ContainsKey(_header.headerId))
            {
                CachedMail cache = new CachedMail(_header);
                s_mails.Add(_header.headerId, cache);
                if(_save) s_saveBuffer.Add(cache);
            }
            // Dirty is set even for a duplicate id, which only costs a rebuild of the Headers
            // list.
            s_dirty = true;

            if (_triggerEvent) Trigger(OnHeaderAdded);
            // Returns the stored entry, so a duplicate id yields the existing CachedMail rather
            // than one built from the new header.
            return s_mails[_header.headerId];
        }

        private static void RemoveMail(string _id, bool _triggerEvent)
        {
            CachedMail cache;

            if (s_mails.TryGetValue(_id, out cache))
            {
                // The entry's own Delete runs before it leaves the dictionary. The dirty flag and
                // the event fire even when the id was unknown.
                cache.Delete();
                s_mails.Remove(_id);
            }

            s_dirty = true;
            if (_triggerEvent) Trigger(OnMailRemoved);
        }

        private static void Trigger(HandleCacheUpdate _callback)
        {
            if (_callback != null) _callback();
        }

        private static void LoadMail()
        {
            // Each header file is deserialized on its own. Unreadable files, and duplicate ids
            // that make Add throw, are skipped by the empty catch.
            DirectoryInfo di = new DirectoryInfo(HeaderPath);

            if (di.Exists)
            {
                FileInfo[] headers = di.GetFiles();
                foreach (var header in headers)
                {
                    using(FileStream file = header.OpenRead())
                    {
                        try
                        {
                            MailHeader data = (MailHeader)s_serializer.Deserialize(file, null, typeof(MailHeader));
                            s_mails.Add(data.headerId, new CachedMail(data));
                        }
                        catch(Exception)
                        {
                        }
                    }                                        
                }
            }

            di = new DirectoryInfo(BodyPath);
            if (di.Exists)
            {
                FileInfo[] bodies = di.GetFiles();
                foreach (var body in bodies)
                {
                    using(FileStream file = body.OpenRead())
                    {
                        try
                        {
                            MailBody data = (MailBody)s_serializer.Deserialize(file, null, typeof(MailBody));
                            CachedMail cache;

                            // Body files are named by header id, so a body is attached only if its
                            // header was loaded. That is why headers are read first.
                            if (s_mails.TryGetValue(body.Name, out cache))
                            {
                                cache.Body = data;
                            }
                            else
                            {
                                //strange found a body without header
                                file.Dispose();
                                // The stream is closed before the orphan body file is deleted,
                                // because an open file may not be deletable. The using block's
                                // later disposal then does nothing.
                                body.Delete();
                            }                            
                        }
                        catch (Exception)
                        {
                        }
                    }                    
                }
            }    
            s_dirty = true;        
        }

        private static void RemoveExpiredMails()
        {
            // Expired ids are collected first because removing from s_mails while enumerating it
            // would break the enumeration. Each removal raises OnMailRemoved separately.
            List<string> expired = new List<string>(s_mails.Count);
            foreach (var item in s_mails)
            {
                if (item.Value.IsExpired())
                {
                    expired.Add(item.Key);
                }
            }

            for (int i = 0; i < expired.Count; ++i)
            {
                RemoveMail(expired[i]);
            }
            s_dirty = expired.Count > 0;
        }

        private static void ClearDirectory(string _path)
        {
            DirectoryExtensions.Clean(_path, false);
        }

        private static void CreateStructure()
        {
            CreateDirectory(BasePath);
            CreateDirectory(HeaderPath);
            CreateDirectory(BodyPath);
        }

        private static void CreateDirectory(string _path)
        {
            DirectoryInfo headerDir = new DirectoryInfo(_path);
            if (!headerDir.Exists)
            {
                headerDir.Create();
            }
        }

        private static long MaxCreationDate()
        {
            // Starts at 0 so an empty cache yields 0. It reads every entry's Header, which each
            // CachedMail built in this class is given.
            long time = 0;
            foreach (KeyValuePair<string, CachedMail> mail in s_mails)
            {
                if (mail.Value.Header.creationDate > time) time = mail.Value.Header.creationDate;
            }
            return time;
        }

        private static IEnumerator co_saveMonitor()
        {
            // One WaitForEndOfFrame instance is reused. The loop never ends and saves at most one
            // entry per frame, and popped entries whose mail has been removed are dropped without
            // writing.
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (true)
            {
                CachedMail mail = s_saveBuffer.Pop();
                if (mail != null && s_mails.ContainsKey(mail.Header.headerId))
                {
                    mail.Save();
                }                    
                yield return wait;
            }
        }
        
        #endregion

        #region Nested Types

        /// <summary>
        /// Save queue sorted by header creationDate ascending, so Pop, which takes the last
        /// element, returns the newest mail first. Example: dates 100, 300 and 200 are queued as
        /// 100, 200, 300, and Pop yields 300, 200, 100 and then null.
        /// </summary>
        private class PriorityList
        {
            private List<CachedMail> m_list = new List<CachedMail>(32);

            public void Add(CachedMail _item)
            {
                // Every Add rebuilds the list through a HashSet, so an entry equal to one already
                // queued is kept only once, and then the whole list is sorted again.
                m_list = new HashSet<CachedMail>(m_list) { _item }.ToList().OrderBy(_x => _x.Header.creationDate, (long d1, long d2) => d1.CompareTo(d2));   
            }

            public void Add(IEnumerable<CachedMail> _items)
            {
                HashSet<CachedMail> list = new HashSet<CachedMail>(m_list);
                list.UnionWith(_items);
                m_list = list.ToList().OrderBy(_x => _x.Header.creationDate, (long d1, long d2) => d1.CompareTo(d2));
            }

            public CachedMail Pop()
            {   
                if (m_list.Count == 0) return null;
                CachedMail peek = m_list[m_list.Count - 1];
                m_list.RemoveAt(m_list.Count - 1);
                return peek;
            }
        }
        #endregion
    }
}
