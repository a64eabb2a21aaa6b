using System.Collections.Generic;
using AssetBundleData;
using Database;
using SharedBaseLib.Serialization;

namespace Database
{
    /// <summary>
    /// Every XliveMixingGroup collects all AudioControllers that should be affected if this mixing group is ducked.
    /// </summary>
    [Database("AudioMixingGroupDefinition")]
    public class AudioMixingGroupDef : DBEntry, IDuckingInfoListCarrier
    {
        public float Volume { get; set; }

        public List<DuckingInfo> DuckingInfos { get; set; }

        /// <summary>
        /// DuckingInfos is not created here and stays null until Serialize assigns it.
        /// </summary>
        public AudioMixingGroupDef(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            Volume = _s.SerializeFloat("Volume", Volume);
            DuckingInfos = _s.SerializeList("DuckingInfos", DuckingInfos);
        }

        public class DuckingInfo : DataSerializableBase
        {
            /// <summary>
            /// Defaults: a threshold of 5 (dB per the property docs), reduce to 0.6 linear, 1 s
            /// fade in, 1 s fade out and no hold. Example: with these values a ducked group drops
            /// to 60 % over 1 s and returns to full over 1 s once speaking ends.
            /// </summary>
            public DuckingInfo()
            {
                Threshold = 5f;
                VolumeReduceTo = 0.6f;
                FadeInTime = 1f;
                FadeOutTime = 1f;
                FadeStayTime = 0f;
            }

            /// <summary>
            /// Copies MixingGroup as well, although SerializeInternal stores only
            /// MixingGroupGuidString.
            /// </summary>
            public DuckingInfo(DuckingInfo _other)
            {
                Threshold = _other.Threshold;
                VolumeReduceTo = _other.VolumeReduceTo;
                FadeInTime = _other.FadeInTime;
                FadeOutTime = _other.FadeOutTime;
                FadeStayTime = _other.FadeStayTime;
                MixingGroup = _other.MixingGroup;
                MixingGroupGuidString = _other.MixingGroupGuidString;
            }

            public string MixingGroupGuidString { get; set; }
            /// <summary>
            /// Volume will be reduced when the Mixing Group will play an AudioController that is not in the ducking groups
            /// and a speak event is triggered.
            /// </summary>
            public GameID MixingGroup { get; set; }

            /// <summary>
            /// How far does the volume has to be reduced in time in case of dB values. A specific MixingGroup might not 
            /// affect the result.
            /// </summary>
            public float Threshold { get; set; }

            /// <summary>
            /// How far does the volume has to be reduced in time in case of linear values. A specific MixingGroup might not 
            /// affect the result.
            /// </summary>
            public float VolumeReduceTo { get; set; }

            /// <summary>
            /// The time in seconds the volume will be ramped up to VolumeRedeuceTo when speaking starts.
            /// </summary>
            public float FadeInTime { get; set; }

            /// <summary>
            /// The time in seconds the volume will stay reduced to VolumeRedeuceTo after speaking has finished.
            /// </summary>
            public float FadeStayTime { get; set; }

            /// <summary>
            /// The time in seconds the volume will be ramped up to 1 when speaking finished.
            /// </summary>
            public float FadeOutTime { get; set; }

            /// <summary>
            /// Only the GUID string of the mixing group is stored, not the MixingGroup GameID.
            /// FadeStayTime is written before FadeOutTime, so keep this order for existing data.
            /// </summary>
            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                MixingGroupGuidString = _s.SerializeString("MixingGroupGuidString", MixingGroupGuidString);

                Threshold = _s.SerializeFloat("Threshold", Threshold);
                VolumeReduceTo = _s.SerializeFloat("VolumeReduceTo", VolumeReduceTo);
                FadeInTime = _s.SerializeFloat("FadeInTime", FadeInTime);
                FadeStayTime = _s.SerializeFloat("FadeStayTime", FadeStayTime);
                FadeOutTime = _s.SerializeFloat("FadeOutTime", FadeOutTime);
            }

            /// <summary>
            /// Lists only the group references; the threshold and fade values are left out.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MixingGroupGuidString: {0}, MixingGroup: {1}", MixingGroupGuidString, MixingGroup);
            }
        }
    }
}
