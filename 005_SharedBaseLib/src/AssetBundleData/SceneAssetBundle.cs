using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;

namespace AssetBundleData
{
    /// <summary>
    /// A scene and its bundle in each quality.
    /// </summary>
    public class SceneAssetBundle : IDataSerializable
    {
        public string Name;
        public BBList<AssetBundleInfo> AssetBundleInfos = new BBList<AssetBundleInfo>();

        public AssetBundleInfo GetAssetBundleInfos(EQualityAssetBundle _quality)
        {
            return AssetBundleInfos.Find(info => info.Quality == _quality);
        }

        public void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            _s.SerializeBeginNode(_name);
            Name = _s.SerializeString("Name", Name);
            int count = _s.SerializeItemCount(AssetBundleInfos.Count);
            for (int i = 0; i < count; ++i)
            {
                if (_s.Mode == EMode.EMode_Read)
                    AssetBundleInfos.Add(new AssetBundleInfo());
                AssetBundleInfos[i].Serialize(_s);
            }
            _s.SerializeEndNode();
        }
    }
}
