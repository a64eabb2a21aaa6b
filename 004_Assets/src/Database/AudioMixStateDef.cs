using System.Collections.Generic;
using AssetBundleData;
using Database;
using SharedBaseLib.Serialization;

namespace Database
{
    /// <summary>
    /// Database for actively adjusting the mix per state.
    /// uc_ap_mix_screens in Wwise
    /// </summary>
    [Database("AudioMixStateDefinition")]
    public class AudioMixStateDef : DBEntry, IDuckingInfoListCarrier
    {
        public List<AudioMixingGroupDef.DuckingInfo> DuckingInfos { get; set; }

        /// <summary>
        /// If false then the user-defined values will be overwritten with values from named streams
        /// </summary>
        public bool UseDefault { get; set; }

        public AudioMixingGroupDef.DuckingInfo DefaultState { get; set; }

        /// <summary>
        /// Both members start non-null. SerializeList has a list to write, and DefaultState can be
        /// filled in place.
        /// </summary>
        public AudioMixStateDef(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            DuckingInfos = new List<AudioMixingGroupDef.DuckingInfo>();
            DefaultState = new AudioMixingGroupDef.DuckingInfo();
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            UseDefault = _s.SerializeBool("UseDefault", UseDefault);
            // DefaultState is filled in place rather than reassigned, so it must already exist
            // before reading. The constructor guarantees this.
            DefaultState.Serialize("DefaultState", _s);
            DuckingInfos = _s.SerializeList("DuckingInfos", DuckingInfos);
        }

        public override string ToString()
        {
            return string.Format("DefaultState: {0}, UseDefault: {1}, DuckingInfos: {2}", DefaultState, UseDefault,
                DuckingInfos);
        }
    }

}
