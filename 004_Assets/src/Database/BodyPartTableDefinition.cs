/*
 * Table entry listing the GameIDs of body parts of one type. The list is serialized by hand as a
 * node holding an item count, with one child node per ID.
 */
using System.Collections.Generic;
using AssetBundleData;
using Database;
using UnityEngine;

namespace Database
{
    [Database("BodyPartTableDefinition")]
    public class BodyPartTableDefinition : DBEntry
    {
        public enum EBodyPartTypes
        {
            Unknown,
            Body,
            Head,
            Accessory
        }

        public EBodyPartTypes BodyPartType;
        public List<GameID> BodyParts;

        public BodyPartTableDefinition(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            BodyParts = new List<GameID>();
        }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);

            BodyPartType = (EBodyPartTypes)_s.SerializeEnum("BodyPartType", BodyPartType.GetType(), (int)BodyPartType);

            _s.SerializeBeginNode("BodyParts");

            // When writing, the current list size is recorded; when reading, the stored count is
            // returned and drives the loop.
            int count = _s.SerializeItemCount(BodyParts.Count);

            if (_s.Mode == SharedBaseLib.Serialization.EMode.Deserialize)
            {
                // Reading replaces the list with a new one sized to the stored count.
                BodyParts = new List<GameID>(count);
            }

            for (int i = 0; i < count; ++i)
            {
                // Each ID is wrapped in its own child node, and every begin must be matched by the
                // end below or the node nesting breaks.
                _s.SerializeBeginNode("BodyParts");

                if (_s.Mode == SharedBaseLib.Serialization.EMode.Deserialize)
                {
                    // Reading appends the returned ID, while writing passes the existing
                    // BodyParts[i].
                    BodyParts.Add(SerializeGameID("GameID", _s, this));
                }
                else
                {
                    SerializeGameID("GameID", _s, this, BodyParts[i]);
                }

                _s.SerializeEndNode();
            }

            _s.SerializeEndNode();
        }
    }

}
