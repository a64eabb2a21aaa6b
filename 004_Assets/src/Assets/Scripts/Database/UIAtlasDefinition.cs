/*
 * Wraps an atlas resource and an IntegrateToStandalone flag that defaults to false. Both are
 * serialized after the base fields, and ClearCache drops the atlas's loaded object.
 */
using Database;

namespace Assets.Scripts.Database
{
    [DatabaseAttribute("UIAtlasDefinition")]
    public class UIAtlasDefinition : DBEntry
    {
        public UnityResource Atlas { get; set; }
        public bool IntegrateToStandalone { get; set; }

        public UIAtlasDefinition( AssetBundleData.AssetBundleInfo _assetBundleInfo )
            :base( _assetBundleInfo )
        {
            Atlas = new UnityResource( _assetBundleInfo );
            IntegrateToStandalone = false;
        }
    
        public override void Serialize( SharedBaseLib.Serialization.DataSerializerBase _s )
        {
            base.Serialize(_s);
            Atlas.Serialize( "Atlas", _s, AssetBundleInfo );
            IntegrateToStandalone = _s.SerializeBool( "IntegrateToStandalone", IntegrateToStandalone );
        }

        public override void ClearCache()
        {
            Atlas.ClearCache();

        }
    }
}
