/*
 * Holds one sound resource. It is serialized under "SoundResource" after the base fields with the
 * entry's bundle info, and ClearCache drops its loaded object.
 */
using UnityEngine;

namespace Database
{
    [DatabaseAttribute("SoundDefinition")]
    public class SoundDef : DBEntry
    {
        /// <summary>
        /// Values run from 0 to 2 in declaration order.
        /// </summary>
        public enum EAudioImporterLoadType
        {
            DecompressOnLoad = 0,
            CompressedInMemory,
            StreamFromDisc
        }


        public UnityResource SoundResource { get; set; }

        public SoundDef (AssetBundleData.AssetBundleInfo _assetBundleInfo)
            :base( _assetBundleInfo )
        {
            SoundResource = new UnityResource( _assetBundleInfo );
        }
    
        public override void Serialize( SharedBaseLib.Serialization.DataSerializerBase _s )
        {
            base.Serialize(_s);
            SoundResource.Serialize( "SoundResource", _s, AssetBundleInfo );
        }

        public override void ClearCache()
        {
            SoundResource.ClearCache();
        }

    }
}
