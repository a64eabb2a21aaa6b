using System;
using System.Collections;
using System.IO;
using System.Threading;
using Ionic.Zip;
using SharedBaseLib.Core;

namespace SharedBaseLib.System.Cache
{
    /// <summary>
    /// A cached zip archive holding one file. The archive downloads to Location like a SimpleItem;
    /// Prepare unpacks its file beside it, and CacheFile is that unpacked file.
    /// </summary>
    public class ZippedItem : SimpleItem
    {
        private const string ContentSuffix = ".content";

        public ZippedItem(string _baseDir)
            : base(_baseDir)
        {
        }

        public ZippedItem(uint _revision, string _name, string _baseDir)
            : base(_revision, _name, _baseDir)
        {
        }

        public override string Location
        {
            get { return base.Location; }
            internal set
            {
                base.Location = value;
                CacheFile = ArchiveFile + ContentSuffix;
            }
        }

        private string ArchiveFile
        {
            get { return Path.Combine(m_baseDir, Location); }
        }

        internal override void CleanUp()
        {
            if (File.Exists(ArchiveFile))
            {
                File.SetAttributes(ArchiveFile, FileAttributes.Normal);
                File.Delete(ArchiveFile);
            }
            base.CleanUp();
        }

        /// <summary>
        /// A partial download keeps its archive (to resume); a finished one needs its archive or
        /// its unpacked file.
        /// </summary>
        public override bool Verify(ref BBList<string> _files)
        {
            bool hasArchive = File.Exists(ArchiveFile);
            bool hasContent = File.Exists(CacheFile);
            if (CurrentSize > 0)
            {
                if (!hasContent && (!hasArchive || (ulong)new FileInfo(ArchiveFile).Length != CurrentSize))
                    return false;
            }
            if (hasArchive)
                _files.Add(ArchiveFile);
            if (hasContent)
                _files.Add(CacheFile);
            return true;
        }

        /// <summary>
        /// Unpacks the archive on a pool thread, then takes the checksum of the unpacked file. On
        /// failure nothing counts as downloaded, so the cache reports the item as not prepared.
        /// </summary>
        public override IEnumerator Prepare(string _tempFile, bool _deleteCacheFile)
        {
            Location = _tempFile;
            string archive = ArchiveFile;
            string content = CacheFile;
            bool done = false;
            ThreadPool.QueueUserWorkItem(_state =>
            {
                try
                {
                    using (ZipFile zip = ZipFile.Read(archive))
                    using (FileStream output = File.Create(content))
                        zip[0].Extract(output);
                    if (_deleteCacheFile)
                        File.Delete(archive);
                }
                catch (Exception)
                {
                    CurrentSize = 0;
                }
                done = true;
            });
            while (!done)
                yield return null;
            IEnumerator crc = UpdateCRCAsync();
            while (crc.MoveNext())
                yield return crc.Current;
        }
    }
}
