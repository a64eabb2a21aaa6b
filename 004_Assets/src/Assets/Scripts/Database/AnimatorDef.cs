/*
 * A database entry holding one animator prefab resource, built with the entry's asset bundle info.
 * Serialize passes it through the serializer under the key "AnimatorPrefab", and ClearCache
 * releases its cached asset.
 */
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("AnimatorDefinition")]
    public class AnimatorDef : DBEntry
    {
        public UnityResource AnimatorPrefab { get; set; }

        public AnimatorDef(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            AnimatorPrefab = new UnityResource(_assetBundleInfo);
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            AnimatorPrefab.Serialize("AnimatorPrefab", _s, AssetBundleInfo);
        }

        public override void ClearCache()
        {
            AnimatorPrefab.ClearCache();
        }
    }
}
