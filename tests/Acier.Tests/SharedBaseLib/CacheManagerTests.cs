using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SharedBaseLib.System.Cache;
using Xunit;

namespace Acier.Tests.SharedBaseLib
{
    public class CacheManagerTests
    {
        /// <summary>
        /// Serves one file on 127.0.0.1, honouring "Range: bytes=a-b"; while Cut is set it drops
        /// the connection halfway through.
        /// </summary>
        private sealed class FileServer : IDisposable
        {
            private readonly HttpListener m_listener = new HttpListener();
            public readonly byte[] Data;
            public readonly List<string> Ranges = new List<string>();
            public bool Cut;
            public string Url;

            public FileServer(byte[] _data)
            {
                Data = _data;
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/bundles/level1.unity3d";
                m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                m_listener.Start();
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (m_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await m_listener.GetContextAsync(); } catch (Exception) { return; }
                    string range = ctx.Request.Headers["Range"];
                    lock (Ranges) Ranges.Add(range);
                    int from = 0, to = Data.Length - 1;
                    if (range != null)
                    {
                        string[] bounds = range.Substring("bytes=".Length).Split('-');
                        from = int.Parse(bounds[0]);
                        if (bounds[1].Length > 0) to = int.Parse(bounds[1]);
                        ctx.Response.StatusCode = 206;
                        ctx.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, Data.Length));
                    }
                    int count = to - from + 1;
                    ctx.Response.ContentLength64 = count;
                    if (Cut)
                    {
                        ctx.Response.OutputStream.Write(Data, from, count / 2);
                        ctx.Response.OutputStream.Flush();
                        ctx.Response.Abort();
                        continue;
                    }
                    ctx.Response.OutputStream.Write(Data, from, count);
                    ctx.Response.Close();
                }
            }

            public void Dispose() { m_listener.Close(); }
        }

        private static void Run(IEnumerator _coroutine)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (_coroutine.MoveNext())
            {
                Assert.True(DateTime.UtcNow < end, "coroutine timed out");
                Thread.Sleep(1);
            }
        }

        [Fact]
        public void FetchesKeepsAndResumesADownload()
        {
            var data = new byte[100000];
            new Random(5).NextBytes(data);
            using (var server = new FileServer(data))
            {
                Manager.Shutdown();
                Manager.Instance.Clear();

                server.Cut = true;
                Run(Manager.Instance.PrepareFile(server.Url, 7, false, Manager.EItemType.Simple, (ulong)data.Length));
                Assert.NotEqual(string.Empty, Manager.Instance.LastError);
                Assert.Null(Manager.Instance.GetEntry(server.Url, 7));
                ulong kept = Manager.Instance.GetEntryUnsafe(server.Url, 7).CurrentSize;
                Assert.InRange(kept, 1UL, (ulong)data.Length - 1);

                server.Cut = false;
                Run(Manager.Instance.PrepareFile(server.Url, 7, false, Manager.EItemType.Simple, (ulong)data.Length));
                Assert.Equal(string.Empty, Manager.Instance.LastError);
                Assert.Equal(new[] { "bytes=0-99999", "bytes=" + kept + "-99999" }, server.Ranges);

                // A new manager reads the catalogue back and finds the file on disk.
                Manager.Shutdown();
                Item entry = Manager.Instance.GetEntry(server.Url, 7);
                Assert.NotNull(entry);
                Assert.Equal(data, File.ReadAllBytes(entry.CacheFile));
            }
        }

        [Fact]
        public void ALocalCopyChangesTheEntriesOnlyWhileItsCoroutineRuns()
        {
            string source = Path.GetTempFileName();
            File.WriteAllBytes(source, new byte[100000]);
            try
            {
                Manager.Shutdown();
                Manager.Instance.Clear();
                string url = Manager.LocalFilePrefix + source;
                IEnumerator copy = Manager.Instance.PrepareFile(url, 3, false, Manager.EItemType.Simple, 0);

                copy.MoveNext(); // the copy starts on a pool thread; the coroutine is not stepped again for a while
                Thread.Sleep(1000);
                Assert.Null(Manager.Instance.GetEntryUnsafe(url, 3));

                Run(copy);
                Assert.Equal(string.Empty, Manager.Instance.LastError);
                Assert.Equal(100000UL, Manager.Instance.GetEntry(url, 3).CurrentSize);
            }
            finally
            {
                File.Delete(source);
            }
        }
    }
}
