/*
 * Holds a target range and a set of target kinds. In this class the kinds are one combined
 * ETemplateTargetKind flag value stored as an int, while in MissionTargetContent they are one list
 * entry per flag.
 */
using AcierProtocol;


using Mission.Helpers;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public class MissionTargetData : MissionBaseData
    {
        /// <summary>
        /// 10.0 applies only to the parameterless path; the content constructor overwrites it.
        /// </summary>
        public float Range = 10.0f;

        public MissionTargetData()
        {
        }

        public MissionTargetData(MissionTargetContent _missionTargetContent)
            : base(_missionTargetContent.MissionBaseContent)
        {
            Range = _missionTargetContent.Range;
            // FromMask folds the message's target kinds into one ETemplateTargetKind value, which
            // is then stored as an int.
            TargetKind = (int)_missionTargetContent.TargetKind.FromMask<ETemplateTargetKind>();
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            var missionTargetContent = new MissionTargetContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), Range = Range };

            // ToFlagList splits the combined value into its individual flags, and each flag is
            // appended as its own entry, with Add's result assigned back.
            foreach (ETemplateTargetKind kind in ((ETemplateTargetKind)TargetKind).ToFlagList())
            {
                missionTargetContent.TargetKind = missionTargetContent.TargetKind.Add(kind);
            }

            return missionTargetContent;
        }

        public int TargetKind { get; set; }
    }
}
