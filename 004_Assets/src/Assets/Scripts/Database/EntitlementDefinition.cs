/*
 * Database entry for an entitlement: name and description keys, an icon GameID, a hidden flag, a
 * minimum profile level and a list of other entitlements it requires. Serialize handles the scalar
 * fields first. It then writes or reads the list as a RequiredEntitlements node that holds one
 * GameID node per item, each with a Value tag.
 */
using AssetBundleData;
using Database;
using System.Collections.Generic;
using UnityEngine;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("EntitlementDefinition")]
    public class EntitlementDefinition : DBEntry
    {
        public EntitlementDefinition(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            NameLocaKey = new LocaKey();
            DescriptionLocaKey = new LocaKey();
            Icon = GameID.Invalid;
            Hidden = false;
            RequiredEntitlements = new List<GameID>();
            RequiredProfileLevel = 0;
        }

        public LocaKey NameLocaKey { get; set; }

        public LocaKey DescriptionLocaKey { get; set; }

        public GameID Icon { get; set; }

        public bool Hidden { get; set; }

        public List<GameID> RequiredEntitlements { get; set; }

        /// <summary>
        /// Stored as UInt16, so the level ranges from 0 to 65535; the constructor default is 0.
        /// </summary>
        public ushort RequiredProfileLevel { get; set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            
            NameLocaKey.Key = _s.SerializeInt("NameLocaKey", NameLocaKey.Key);
            DescriptionLocaKey.Key = _s.SerializeInt("DescriptionLocaKey", DescriptionLocaKey.Key);
            Icon = SerializeGameID("Icon", _s, this, Icon);
            Hidden = _s.SerializeBool("Hidden", Hidden);
            RequiredProfileLevel = _s.SerializeUInt16("RequiredProfileLevel", RequiredProfileLevel);

            _s.SerializeBeginNode("RequiredEntitlements");
            int itemCount = _s.SerializeItemCount(RequiredEntitlements.Count);

            // On read, the count comes from the data and the capacity is raised once to avoid
            // repeated growth. Items are appended to the existing list rather than replacing it.
            if (_s.Mode == EMode.Read && itemCount > 0)
                RequiredEntitlements.Capacity = itemCount;

            for (int i = 0; i < itemCount; ++i)
            {
                _s.SerializeBeginNode("GameID");

                if (_s.Mode == EMode.Read)
                    RequiredEntitlements.Add(SerializeGameID("Value", _s, this));
                else
                    SerializeGameID("Value", _s, this, RequiredEntitlements[i]);

                _s.SerializeEndNode();
            }

            _s.SerializeEndNode();
        }

        /// <summary>
        /// This entry holds no resources, so there is nothing to release.
        /// </summary>
        public override void ClearCache()
        {
            
        }
    }
}
