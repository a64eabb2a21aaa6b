/*
 * A database entry describing optional head accessories: a chance of having none, an atlas page, a
 * list of accessory resources and a list of material names. All of these are filled only by
 * Serialize; the constructor sets none of them.
 */
using System.Collections.Generic;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Database
{
    [Database("AccessoryDefinition")]
    public class AccessoryDef : DBEntry
    {
        public float NoAccessoryChance;
        public HumanoidDef.EAtlasPage AtlasPage;

        public List<Accessory> Accessories;
        public List<string> AccessoryMaterials;

        public AccessoryDef(AssetBundleData.AssetBundleInfo _assetBundleInfo) 
            : base(_assetBundleInfo)
        {
        }

        /// <summary>
        /// Returns null when there is no list or when the roll in [0, 1] does not exceed
        /// NoAccessoryChance. Otherwise it returns a uniformly chosen item. With NoAccessoryChance
        /// 0.3, about 70% of calls return an accessory, and with 1 none do.
        /// </summary>
        public UnityResource GetRandomHeadAccessoire()
        {
            if (Accessories != null)
            {
                var rand = UnityEngine.Random.Range(0f, 1f);
                if (rand > NoAccessoryChance)
                {
                    return Accessories[Random.Range(0, Accessories.Count)].Item;
                }
            }
            
            return null;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            // The atlas page is stored under the key "Atlas", not under the field name, and the
            // enum type comes from the current value.
            AtlasPage = (HumanoidDef.EAtlasPage) _s.SerializeEnum("Atlas", AtlasPage.GetType(), (int) AtlasPage);
            NoAccessoryChance = _s.SerializeFloat("NoAccessoryChance", NoAccessoryChance);
            Accessories = _s.SerializeList<Accessory>("Accessories", Accessories, AssetBundleInfo);
            AccessoryMaterials = _s.SerializeListGeneric<string>("AccessoryMaterials", AccessoryMaterials);
        }

        public override void ClearCache()
        {
            foreach (var accessory in Accessories)
            {
                accessory.Item.ClearCache();
            }
        }

        /// <summary>
        /// One entry of the Accessories list, holding a single resource item.
        /// </summary>
        public class Accessory : DataSerializableBase
        {
            public UnityResource Item;

            public Accessory()
            {
                Item = new UnityResource();
            }

            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                // The custom data received here is passed unchanged to Item.Serialize. The outer
                // list is serialized with AssetBundleInfo as its extra argument.
                Item.Serialize("Item", _s, _customData);
            }
        }
    }
}
