/*
 * Holds four public static collections shared across the process; nothing here creates them, so
 * each stays null until assigned.
 */
using System.Collections.Generic;
using SharedBaseLib.Core;
using SharedBaseLib;
using static Assets.Scripts.Crowd.Crowd;

namespace Assets.Scripts.Crowd
{
    public class CrowdStaticCache
    {
        public static BBSimpleList<double> FlowWeights;
        public static BBList<CrowdStationData> Stations;
        public static BBList<CrowdNodeData> NodeQueryList;
        public static HashSet<CrowdNodeData> NodeQuerySet;
    }
}
