/*
 * Loads a mission for a query that asks for ResultData. It can download the mission file over
 * HTTP, deserialize it and convert it into a node tree. It then walks the tree's components,
 * resolves each referenced GUID to a game entry and collects that entry's dependent asset bundles.
 * Only one request runs at a time: BeginRead stores the query, and the UpdateAsync coroutine fills
 * Data and Result. UpdateAsync then passes both to the query's EndRead and clears all per-request
 * state. If the query has no URL, it must already carry FullMissionProto.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using Database;
using SharedBaseLib.Core;
using LORNEREX.Mobile.Net;
using LORNEREX.Mobile.Net.Http;
using ProtoBuf;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Helpers;
using UnityEngine;
using FensaZa.Communication;
using Request = FensaZa.Communication.Request;
using SerializedNode = Assets.Scripts.Network.Missions.Mission.Serialization.SerializedNode;

public class MissionLoaderProvider : IProvider
{
    /// <summary>
    /// Non-null while a request is in progress; BeginRead refuses new requests until UpdateAsync
    /// resets this at its end.
    /// </summary>
    private Query<ResultData> m_currentRequest = null;
    private readonly HttpClient mHttpClient = new HttpClient();

    /// <summary>
    /// Reset to false at the start of each download, then set from the MobileNetException's own
    /// flag if the request throws one.
    /// </summary>
    public bool PotentialConnectionIssue { get; private set; }

    public override bool	Accepts( Type _type )
    {
        return _type == typeof(ResultData);
    }

    public override bool	BeginRead<T>(Request _request)
    {
        // Returns false without taking the request when one is already running or when T is not
        // ResultData.
        if (m_currentRequest != null || !Accepts(typeof(T)))
        {
            return false; // already in progress
        }
        // The cast assumes every accepted request is a Query<ResultData>.
        m_currentRequest = (Query<ResultData>) _request;
        return true;
    }

    public override void	Initialize()
    {
    }


    ResultData Data { get; set; }
	protected override IEnumerator	UpdateAsync()
    {
        Input query =(Input)m_currentRequest.Param;

        // A fresh result is built for each run; the bundle set starts empty so AddBundlesToResult
        // can append to it.
        Data = new ResultData() { RuntimeAssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>() };

        // Hash codes of GUID strings already resolved during this run, so each GUID's bundles are
        // looked up once.
        HashSet<int> checkedGuids = new HashSet<int>();

        // With an empty URL the download is skipped and whatever FullMissionProto the caller set
        // is used.
        if (!String.IsNullOrEmpty(query.MissionUrl))
        {
            PotentialConnectionIssue = false;
            var mission_url = new Uri((GameFolders.GetAcierDataURL(Main.Instance.BaseURL, query.MissionUrl)));
            MemoryStream stream = new MemoryStream();

            // Downloads into the memory stream; the yield suspends the coroutine until the task
            // finishes.
            var task = mHttpClient.BeginReadRequest(mission_url, null, new StreamPayload(stream, false), null, this, null);
            yield return task;

            try
            {
                try
                {
                    // An unsuccessful result marks the run Failed; a successful one deserializes
                    // the downloaded stream into the query's FullMissionProto.
                    var result = mHttpClient.EndRequest(task);

                    if (!result.Succeeded)
                    {
                        Result = new QueryResult(RequestResult.Status.Failed);
                    }
                    else
                    query.FullMissionProto = Assets.Scripts.Network.Missions.Mission.Serialization.MissionSerializer.ReadBinaryStream<MissionFile>(stream);
                }
                catch (MobileNetException mobileNetException)
                {
                    // Records whether this looks like a connection problem, then rethrows so the
                    // outer handler marks the run Failed.
                    PotentialConnectionIssue = mobileNetException.PotentialConnectionIssue;
                    throw;
                }
            }
            catch (Exception exception)
            {
                // Any exception, including the rethrown network one, leaves Result as Failed and
                // FullMissionProto unchanged.
                Result = new QueryResult(RequestResult.Status.Failed);
            }
            stream.Dispose();
        }

        // Without a mission proto the run fails; otherwise it is converted and scanned, and Result
        // is set to Succeeded at the end.
        if (query.FullMissionProto == null)
            Result = new QueryResult(RequestResult.Status.Failed);
        else
        {
            if (query.FullMissionProto != null)
            {
                SolraDor.Debug.Profiling.Start("MissionLoaderProvider::Parsing Proto");
                Data.MissionNode = Assets.Scripts.Network.Missions.Mission.Serialization.MissionSerializer.Convert(query.FullMissionProto);
                Data.MissionGoals = query.MissionGoals;
                Data.IsEliteMission = query.IsEliteMission;
                SolraDor.Debug.Profiling.Stop();
            }

            SolraDor.Debug.Profiling.Start("MissionLoaderProvider::retrieving GUIDs");
            var db = Main.Instance.GameDB;

            // Visits every component in the converted tree and dispatches on the runtime type name
            // of its data; other data types are ignored.
            var cmps = Data.MissionNode.ComponentsRecursive();
            for (int i = 0; i < cmps.Count; i++)
            {
                var cmp = cmps[i];

                if (cmp.NodeData == null) continue;
                switch (cmp.NodeData.GetType().Name)
                {
                    case "MissionRootData":
                    {
                        var mrd = (MissionRootData) cmp.NodeData;

                        // Store the Root Data.
                        Data.MissionRootData = mrd;

                        // Assassin and hireling GUIDs are optional, so empty ones are skipped.
                        if (!string.IsNullOrEmpty(mrd.PlayerAssassinGUID))
                        {
                            AddGuid(mrd.PlayerAssassinGUID, checkedGuids, db);
                        }

                        if (!string.IsNullOrEmpty(mrd.PlayerHirelingGUID))
                        {
                            AddGuid(mrd.PlayerHirelingGUID, checkedGuids, db);
                        }

                        break;
                    }
                    case "MissionNpcSpawnData":
                    {
                        var guidString = ((MissionNpcSpawnData) cmp.NodeData).TypeGuid;
                        AddGuid(guidString, checkedGuids, db);
                        break;
                    }
                    case "ObjectiveSpawnData":
                    {
                        var obdata = (ObjectiveSpawnData) cmp.NodeData;
                        // Each spawn frame contributes its own GUID.
                        for (int j = 0; j < obdata.SpawnFrames.Length; ++j)
                        {
                            AddGuid(obdata.SpawnFrames[j].Guid, checkedGuids, db);
                        }
                        break;
                    }
                    case "MissionSpawnObjectData":
                    {
                        var guidString = ((MissionSpawnObjectData) cmp.NodeData).TypeGuid;
                        // Performs the same hash-based de-duplication as AddGuid, written inline.
                        int hash = guidString.GetHashCode();
                        if (!checkedGuids.Contains(hash))
                        {
                            AddBundlesToResult(db.FindGameIdFromGuid(guidString));
                            checkedGuids.Add(hash);
                        }
                        break;
                    }
                }
            }
            SolraDor.Debug.Profiling.Stop();

            Result = new QueryResult(RequestResult.Status.Succeeded);
        }

        // Delivers the outcome to the query, then clears the request and data so BeginRead will
        // accept the next request.
        m_currentRequest.EndRead(Result, Data);
        Result = null;
        m_currentRequest = null;
        Data = null;
    }

    /// <summary>
    /// Resolves a GUID to a GameID and adds its bundles only the first time its hash code is seen
    /// in this run.
    /// </summary>
    private void AddGuid(string guidString, HashSet<int> checkedGuids, GameDB gameDB)
    {
        int hash = guidString.GetHashCode();
        if (!checkedGuids.Contains(hash))
        {
            GameID id = gameDB.FindGameIdFromGuid(guidString);

            AddBundlesToResult(id);
            checkedGuids.Add(hash);
        }
    }

    /// <summary>
    /// Looks up the entry's dependency bundle ids and adds each bundle info not already in
    /// Data.RuntimeAssetBundles. Data must be set, so this works only during UpdateAsync.
    /// </summary>
    private void AddBundlesToResult(GameID gameID)
    {
        var g = Main.Instance.GameDB.GetItem<DBEntry>(gameID);
        for (int i = 0; i < g.DepAssetBundlesInfos.Length; ++i)
        {
            var assetBundleId = g.DepAssetBundlesInfos[i];
            AssetBundleData.AssetBundleInfo assetBundleInfo = Main.Instance.GameDB.GetAssetBundleInfoByBundleId(assetBundleId);
            if (!Data.RuntimeAssetBundles.Contains(assetBundleInfo))
            {
                Data.RuntimeAssetBundles.Add(assetBundleInfo);
            }
        }
    }

    /// <summary>
    /// Query parameters: either a MissionUrl to download or a FullMissionProto supplied directly;
    /// the goals and elite flag are copied unchanged into the result.
    /// </summary>
    public class Input : Params
    {
        public string MissionUrl { get; set; }
        public MissionFile FullMissionProto { get; set; }
        public MissionGoals MissionGoals { get; set; }
        public bool IsEliteMission { get; set; }
    }

    /// <summary>
    /// Output of a run: the converted tree, the root data found while scanning it, and the
    /// de-duplicated set of asset bundles its spawns depend on.
    /// </summary>
    public class ResultData : Model
    {
        public Assets.Scripts.Network.Missions.Mission.Serialization.SerializedNode MissionNode;
        public BBHashSet<AssetBundleData.AssetBundleInfo> RuntimeAssetBundles;

        public MissionRootData MissionRootData;
        public MissionGoals MissionGoals { get; set; }
        public bool IsEliteMission { get; set; }
    }
}
