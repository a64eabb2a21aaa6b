/*
 * Stores a body part entry: its atlas page, the part resource, a base material index, and material
 * variations that each carry a material, icon, mask and icon size. ClearCache drops the cached
 * resources of the part and of each variation's material and icon.
 */
using System.Collections.Generic;
using AssetBundleData;
using Database;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Database
{
    /// <summary>
    /// Assassin body part definition
    /// </summary>
    [Database("BodyPartDefinition")]
    public class BodyPartDefinition : DBEntry
    {
        public HumanoidDef.EAtlasPage AtlasPage;
        public UnityResource BodyPart;
        public int BaseMaterial;
        public List<BodyPartMaterials> MaterialVariations;

        public BodyPartDefinition(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            // Created without bundle info; Serialize supplies AssetBundleInfo when the resource is
            // read or written.
            BodyPart = new UnityResource();
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            AtlasPage = (HumanoidDef.EAtlasPage)_s.SerializeEnum("AtlasPage", AtlasPage.GetType(), (int)AtlasPage);
            BodyPart.Serialize("BodyPart", _s, AssetBundleInfo);
            BaseMaterial = _s.SerializeInt("BaseMaterial", BaseMaterial);
            // AssetBundleInfo is passed as custom data, and each BodyPartMaterials hands it on to
            // its own resources' Serialize.
            MaterialVariations = _s.SerializeList("MaterialVariations", MaterialVariations, AssetBundleInfo);
        }

        public override void ClearCache()
        {
            BodyPart.ClearCache();

            // i stays fixed at the list count while j walks from 0 to count-1, so each variation
            // is visited once.
            for (int i = MaterialVariations.Count, j = 0; i > j; ++j)
            {
                BodyPartMaterials bpm = MaterialVariations[j];
                bpm.Material.ClearCache();
                bpm.Icon.ClearCache();
            }
        }

        public class BodyPartMaterials : DataSerializableBase
        {
            public UnityResource Material;
            public UnityResource Icon;
            public UnityResource Mask;
            public Vector2 IconOriginalSize;

            public BodyPartMaterials()
            {
                Material = new UnityResource();
                Icon = new UnityResource();
                Mask = new UnityResource();
            }

            /// <summary>
            /// Wrapper required because DecodeTouchDef is not invoked when the def has already been loaded
            /// </summary>
            public void ComputeSizesWrapped()
            {
            }

            /// <summary>
            /// _customData is the AssetBundleInfo given by the parent list, forwarded to all three
            /// resources.
            /// </summary>
            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                if (_s.Mode == SharedBaseLib.Serialization.EMode.Serialize)
                {
                    ComputeSizesWrapped();
                }

                Material.Serialize("Material", _s, _customData);
                Icon.Serialize("Icon", _s, _customData);
                Mask.Serialize("Mask", _s, _customData);
                // The stored key is "IconOrgSize", not the field name; renaming it would stop
                // existing data from loading this value.
                IconOriginalSize = _s.SerializeVector2("IconOrgSize", IconOriginalSize);
            }
        }
    }

}
