/*
 * Wraps a mission's root data with asset bundle and URL fields, and builds a list of these from
 * local binary mission files, reporting progress through an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using Assets.Scripts.Network.Missions.Mission.Data;
using AssetBundleData;
using SharedBaseLib;
using SharedBaseLib.Core;

namespace Assets.Scripts.Network.Missions
{
    public class MissionDescExt : MissionRootData
    {
        public AssetBundleInfo AssetBundle { get; set; }
        public string FullMissionUrl { get; set; }

        public MissionDescExt(MissionRootData _original)
            : base(_original)
        {
        }

        public MissionDescExt(AcierProtocol.MissionRootContent _original)
            : base(_original)
        {
        }

        /// <summary>
        /// Calls onUpdate before and after each file. For 4 files, the first file reports (0, 4,
        /// 0.0) and then (1, 4, 0.25). An empty list makes no calls and returns an empty list.
        /// </summary>
        public static BBList<MissionDescExt> CreateMissionListLocal(Action<int, int, float> onUpdate, List<string> files)
        {
            BBList<MissionDescExt> res = new BBList<MissionDescExt>();
            for (int i = 0; i < files.Count; ++i)
            {
                float progress = i/(float) files.Count;
                if (onUpdate != null)
                    onUpdate(i, files.Count, progress);
                var file = files[i];
                // Any exception while reading a file, finding its MissionRoot component or casting
                // its data drops that file, so the result can be shorter than files.
                try
                {
                    SerializedNode node = MissionSerializer.ReadBinaryFileWrapped(file);
                    SerializedNodeComponent comp = node.GetComponent("MissionRoot");
                    MissionRootData missionDescExt = (MissionRootData) comp.NodeData;
                    MissionDescExt missionDesc = new MissionDescExt(missionDescExt);
                    System.IO.FileInfo fi = new System.IO.FileInfo(file);
                    // Both URLs become the parent folder name joined with the file name, then
                    // passed through FixSlashes. For example, missions/area1/a.bin gives area1 and
                    // a.bin combined.
                    missionDesc.MissionUrl = missionDesc.FullMissionUrl = SolraDor.Helpers.GameFolders.FixSlashes(System.IO.Path.Combine(fi.Directory.Name, fi.Name), true);
                    res.Add(missionDesc);
                }
                catch (Exception)
                {
                }

                progress = (i+1)/(float) files.Count;
                if (onUpdate != null)
                    onUpdate(i + 1, files.Count, progress);
            }
            return res;
        }

        public static BBList<MissionDescExt> CreateMissionListUrl(string _url)
        {
            return new BBList<MissionDescExt>();
        }
    }
}
