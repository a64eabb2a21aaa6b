using AcierProtocol;
using SharedBaseLib.Serialization;

namespace AssetBundleData
{
    /// <summary>
    /// One asset bundle as the game's data lists it: where it is fetched from, its build (the cache
    /// revision), its size and how it is loaded.
    /// </summary>
    public class AssetBundleInfo
    {
        public enum EType
        {
            ED_Direct,
            ED_LoadedFromCacheOnDemand,
            ED_LoadedFromCacheOnDemandNoUnload,
            // The cache keeps these two kinds zipped, and the bundle manager loads exactly the on-demand ones from a zipped item.
            RuntimeAssets = ED_LoadedFromCacheOnDemand,
            SoundContainer = ED_LoadedFromCacheOnDemandNoUnload,
            Sound = SoundContainer,
        }

        public int BundleId;
        public string URL;
        public int BuildNumber;
        public long AssetBundleFileSize;
        public EType Type;
        public EQualityAssetBundle Quality;
        /// <summary>
        /// CRC-32 of the bundle file, as hex.
        /// </summary>
        public string AssetBundleHash;
        /// <summary>
        /// Loaded (downloaded ahead) even when no scene asks for it.
        /// </summary>
        public bool EnforceLoading;

        public void Serialize(DataSerializerBase _s)
        {
            _s.SerializeBeginNode("AssetBundleInfo");
            BundleId = _s.SerializeInt32("BundleId", BundleId);
            URL = _s.SerializeString("URL", URL);
            BuildNumber = _s.SerializeInt32("BuildNumber", BuildNumber);
            AssetBundleFileSize = _s.SerializeInt64("AssetBundleFileSize", AssetBundleFileSize);
            Type = (EType)_s.SerializeEnum("Type", typeof(EType), (int)Type);
            Quality = (EQualityAssetBundle)_s.SerializeEnum("Quality", typeof(EQualityAssetBundle), (int)Quality);
            AssetBundleHash = _s.SerializeString("AssetBundleHash", AssetBundleHash);
            EnforceLoading = _s.SerializeBool("EnforceLoading", EnforceLoading);
            _s.SerializeEndNode();
        }

        public override string ToString()
        {
            return URL;
        }
    }
}
