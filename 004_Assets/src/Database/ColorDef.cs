/*
 * Database entry holding a pair of Unity colors, read and written after the base fields;
 * ColorTableDef refers to these entries by GameID.
 */
using Database;
using UnityEngine;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Database
{
    [Database("ColorDefinition")]
    public class ColorDef : DBEntry
    {
        public ColorDef(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }
        public Color Color0;
        public Color Color1;
        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            Color0 = _s.SerializeColor("Color0", Color0);
            Color1 = _s.SerializeColor("Color1", Color1);
        }
    }
}
