using System;
using System.IO;
using System.Threading;
using AssetBundleData;
using FensaZa;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using FensaZa.Provider;
using SharedBaseLib.Core;
using UnityEngine;
using Xunit;

namespace Acier.Tests.FensaZa
{
    /// <summary>
    /// Tests in the "Engine" collection run one at a time, since they share the engine host's
    /// state.
    /// </summary>
    [Collection("Engine")]
    public sealed class NetworkProviderTests : IDisposable
    {
        private readonly GameServer.GameServer m_server = new GameServer.GameServer();
        /// <summary>
        /// Each test instance gets its own data folder, so bundle files from different tests never
        /// mix.
        /// </summary>
        private readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "fensaza-" + Guid.NewGuid().ToString("N"));

        public NetworkProviderTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dataDir, "Bundles"));
            m_server.Start(0, m_dataDir);
            // Reset before Initialize, so the providers start on engine state that no earlier test
            // has touched.
            EngineHost.Reset();
            // As Main does: the providers live on one object and fetch from the server's data folder.
            NetworkProvider.Instance.Initialize(new GameObject("AsyncProvider"), m_server.BaseUrl);
        }

        public void Dispose()
        {
            m_server.Stop();
            // Recursive, because the folder still holds the Bundles subfolder and any bundle
            // written to it.
            Directory.Delete(m_dataDir, true);
        }

        // A bundle of 4 bytes as the game's bundle list names it.
        private static AssetBundleInfo Bundle(string _name)
        {
            // The guid gives each call a URL of its own; the file size of 4 matches the four bytes
            // written by the test that serves it.
            return new AssetBundleInfo { URL = "Bundles/" + _name + Guid.NewGuid().ToString("N") + ".unity3d", BuildNumber = 3, AssetBundleFileSize = 4, Type = AssetBundleInfo.EType.ED_Direct };
        }

        // Runs frames (the download itself runs on other threads) until the query has ended.
        private static void RunUntilCompleted(Func<QueryResult> _result)
        {
            QueryResult early = _result();
            // The query must not finish while Request is still running, so completion has to come
            // from the frames run afterwards.
            Assert.True(early == null || !early.IsCompleted);
            Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(1); return _result() != null && _result().IsCompleted; }, 10000));
        }

        [Fact]
        public void BundleQueryReachesItsProviderAndComesBackLoadedThroughTheEngineLoop()
        {
            AssetBundleInfo bundle = Bundle("level");
            File.WriteAllBytes(Path.Combine(m_dataDir, bundle.URL), new byte[] { 1, 2, 3, 4 });
            QueryResult result = null;
            AssetBundleProviderResult model = null;

            var input = new AssetBundleProviderInput { AssetBundles = new BBHashSet<AssetBundleInfo> { bundle } };
            Assert.True(NetworkProvider.Instance.Request<AssetBundleProviderResult>((_result, _model) => { result = _result; model = _model; }, input));
            RunUntilCompleted(() => result);

            Assert.Equal(RequestResult.Status.Success, result.RequestStatus);
            Assert.Contains(bundle, model.m_assetBundleInfo);
            Assert.True(AssetBundleManager.Instance.HasBundleLoaded(bundle));
            Assert.NotNull(AssetBundleManager.Instance.GetMainAsset(bundle));
        }

        [Fact]
        public void MissingBundleIsReportedAsAFailure()
        {
            AssetBundleInfo bundle = Bundle("missing");
            QueryResult result = null;

            var input = new MissionProviderInput { AssetBundles = new BBHashSet<AssetBundleInfo> { bundle } };
            // No file is written under this bundle's URL, so the server has nothing to serve and
            // the download fails.
            NetworkProvider.Instance.Request<MissionData>((_result, _model) => result = _result, input);
            RunUntilCompleted(() => result);

            Assert.True(result.Failed);
            Assert.False(AssetBundleManager.Instance.HasBundleLoaded(bundle));
            Assert.False(string.IsNullOrEmpty(AssetBundleManager.Instance.LastError));
        }
    }
}
