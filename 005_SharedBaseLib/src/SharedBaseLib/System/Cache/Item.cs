/*
 * Describes one cached file as a catalogue record: name, revision, last access time, expected and
 * current byte counts and a CRC, moved in a fixed field order through a DataSerializerBase. Item
 * holds the shared record and checksum plumbing, while SimpleItem ties the record to one file
 * under a base directory, checks that file against the recorded sizes and computes its CRC. A file
 * counts as complete when its current size equals its expected size. Checksums can be computed on
 * a thread-pool thread and awaited from a coroutine one frame at a time.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using SharedBaseLib.Serialization;
using Ionic.Crc;

namespace SharedBaseLib.System.Cache
{
    public abstract class Item
    {
        private const string TagDate = "d";
        private const string TagName = "name";
        private const string TagRevision = "rev";
        private const string TagSize = "s";
        private const string TagCurrentSize = "cs";
        private const string TagCRC = "crc";
        /// <summary>
        /// Passed to every generator made by ConstructCRC32Generator; stored CRC values are only
        /// comparable when computed with this same value.
        /// </summary>
        private const int POLYNOMIAL = -306674912;

        #region static

        /// <summary>
        /// Keeps only the file name without directory or extension, so "a/b/pack.zip" gives "pack";
        /// entries are matched by this value, so files in different places with the same file name
        /// collide.
        /// </summary>
        public static String GetBaseName(String _url)
        {
            return Path.GetFileNameWithoutExtension(_url);
        }

        /// <summary>
        /// Builds a new generator on every call, so each computation gets its own instance instead
        /// of sharing one across threads.
        /// </summary>
        public static CRC32 ConstructCRC32Generator()
        {
            return new CRC32(POLYNOMIAL, false);
        }

        #endregion //static

        #region WriteRead

        public abstract string Location { get; internal set; }

        public abstract IEnumerator Prepare(string _tempFile, bool _deleteCacheFile);

        public abstract bool UpdateCRC();

        /// <summary>
        /// Adds the files the entry still owns to _files and returns false when the entry should be
        /// dropped from the cache.
        /// </summary>
        public abstract bool Verify(ref BBList<string> _files);

        /// <summary>
        /// Wraps the fields in an "Item" node preceded by the runtime type, so a reader can choose
        /// the subclass before calling Serialize.
        /// </summary>
        public void Write(DataSerializerBase _s)
        {
            _s.SerializeBeginNode("Item");
            _s.SerializeType("Type", GetType());
            Serialize(_s);
            _s.SerializeEndNode();
        }

        /// <summary>
        /// Works both ways: in write mode each call emits the current value, in read mode it
        /// returns the stored one, so this field order must stay identical for both. The date
        /// travels as a "u" format string, and BaseName is not stored but rebuilt from Name after
        /// reading.
        /// </summary>
        public virtual void Serialize(DataSerializerBase _s)
        {
            Name = _s.SerializeString("name", Name);
            Revision = _s.SerializeUInt32("rev", Revision);
            var accessDate = _s.SerializeString("d", LastAccess.ToString("u", CultureInfo.InvariantCulture));
            Size = _s.SerializeUInt64("s", Size);
            CurrentSize = _s.SerializeUInt64("cs", CurrentSize);
            CRC = _s.SerializeInt32("crc", CRC);
            // Only after reading: derive BaseName and turn the date string back into a UTC
            // DateTime; on write accessDate is just the formatted value and is discarded.
            if (_s.Mode == EMode.EMode_Read)
            {
                BaseName = GetBaseName(Name);
                LastAccess = DateTime.Parse(accessDate, CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            }
        }

        #endregion //IO

        #region Properties

        public string BaseName { get; private set; }

        public string Name { get; private set; }

        public uint Revision { get; private set; }

        public DateTime LastAccess { get; private set; }

        public string CacheFile { get; protected set; }

        public ulong Size { get; internal set; }

        public int CRC { get; protected set; }

        public ulong CurrentSize { get; internal set; }

        /// <summary>
        /// True when every expected byte is present; a fresh entry with Size and CurrentSize both 0
        /// also counts as done.
        /// </summary>
        public bool DownloadDone
        {
            get { return CurrentSize == Size; }
        }
        #endregion //Properties

        protected Item()
        {
        }

        /// <summary>
        /// Used for new entries: no bytes present yet, and the access time is stamped with the
        /// current UTC time.
        /// </summary>
        protected Item(uint _revision, string _name)
        {
            CurrentSize = 0;
            Revision = _revision;
            Name = _name;
            BaseName = GetBaseName(_name);
            UpdateDate();
        }

        /// <summary>
        /// Only resets the byte count here; SimpleItem deletes its file before calling this.
        /// </summary>
        internal virtual void CleanUp()
        {
            CurrentSize = 0;
        }

        public void UpdateDate()
        {
            LastAccess = DateTime.UtcNow;
        }

        /// <summary>
        /// Runs UpdateCRC on a thread-pool thread and yields once per end of frame until the worker
        /// sets done; UpdateCRC's return value is dropped.
        /// </summary>
        public IEnumerator UpdateCRCAsync()
        {
            bool done = false;
            var wait = new WaitForEndOfFrame();
            ThreadPool.QueueUserWorkItem(_state =>
            {
                UpdateCRC();
                done = true;
            });
            while (!done)
                yield return wait;
        }
    }
    public class SimpleItem : Item
    {
        private const string TagLocation = "loc";

        public override string Location
        {
            get { return m_location; }
            // Setting the location also rebuilds CacheFile from m_baseDir, so m_baseDir must be
            // assigned first; reading a catalogue relies on this to restore CacheFile.
            internal set
            {
                m_location = value;
                CacheFile = Path.Combine(m_baseDir, Location);
            }
        }

        private string m_location = string.Empty;

        protected string m_baseDir;

        public SimpleItem(string _baseDir)
        {
            CacheFile = string.Empty; //serialized
            m_baseDir = _baseDir; //environmental
        }

        public SimpleItem(uint _revision, string _name, string _baseDir)
            : base(_revision, _name)
        {
            m_baseDir = _baseDir;
            Location = string.Empty;
        }

        /// <summary>
        /// Clears the read-only attribute before deleting so the delete does not fail on a
        /// protected file, then zeroes CurrentSize.
        /// </summary>
        internal override void CleanUp()
        {
            var filename = CacheFile;
            if (File.Exists(filename))
            {
                File.SetAttributes(filename, FileAttributes.Normal);
                File.Delete(filename);
            }
            base.CleanUp();
        }

        /// <summary>
        /// An entry with bytes present needs a file whose length equals CurrentSize and does not
        /// exceed Size; CurrentSize 400, Size 1000 and a 400-byte file keeps a partial download. An
        /// entry with CurrentSize 0 is kept without looking at the disk.
        /// </summary>
        public override bool Verify(ref BBList<String> _files)
        {
            if (CurrentSize > 0)
            {
                var fi = new FileInfo(CacheFile);
                if (!fi.Exists)
                {
                    return false;
                }
                var fileSize = (ulong) fi.Length;
                if (fileSize != CurrentSize)
                {
                    return false; //incomplete download or corrupted file
                }
                if (fileSize > Size)
                {
                    return false; //added file to cache folder manually or failed copy?
                }
            }
            // Listing the file here keeps the manager's sweep from deleting it.
            _files.Add(CacheFile);
            return true;
        }

        /// <summary>
        /// Copies the file named by Name under _baseDir into this item's directory under a fresh
        /// GUID name and returns that name.
        /// </summary>
        public string CopyToCache(string _baseDir)
        {
            Location = Guid.NewGuid().ToString();
            File.Copy(Path.Combine(_baseDir, Name), Path.Combine(m_baseDir, Location));
            return Location;
        }

        /// <summary>
        /// Points the item at _tempFile, then steps the CRC coroutine by hand, yielding one end of
        /// frame per step; _deleteCacheFile plays no part here.
        /// </summary>
        public override IEnumerator Prepare(string _tempFile, bool _deleteCacheFile)
        {
            Location = _tempFile;
            CacheFile = Path.Combine(m_baseDir, Location);
            var wait = new WaitForEndOfFrame();
            var ite = UpdateCRCAsync();
            while (ite.MoveNext())
                yield return wait;
        }

        /// <summary>
        /// A read failure leaves the computed value at 0. A stored CRC of 0 is replaced by the
        /// computed one. Returns true only on a mismatch: stored 1234 and computed 5678 gives true,
        /// while stored 0 adopts 5678 and gives false.
        /// </summary>
        public override bool UpdateCRC()
        {
            var crc = 0;
            try
            {
                using (var fs = File.OpenRead(CacheFile))
                {
                    crc = Item.ConstructCRC32Generator().GetCrc32(fs); //non thread safe instance, pass fs as method arg
                }
            }
            catch (Exception)
            {
            }
            if (CRC == 0)
                CRC = crc;
            return CRC != 0 && CRC != crc;
        }

        public override string ToString()
        {
            // Long names and paths are cut to their last 64 characters.
            var c = CacheFile;
            return string.Format("{0} #{1} (aka {2}) {3} bytes",
                (Name.Length > 64) ? Name.Substring(Name.Length - 64, 64) : Name,
                Revision,
                (c.Length > 64) ? c.Substring(c.Length - 64, 64) : c,
                Size);
        }

        /// <summary>
        /// Appends the "loc" field after the base fields; on read, assigning Location also rebuilds
        /// CacheFile.
        /// </summary>
        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            Location = _s.SerializeString(TagLocation, Location);
        }
    }
}
