/*
 * Database entry listing ColorDef GameIDs, plus a Linked flag that decides whether random picks
 * take both colors from one entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Database
{
    [Database("ColorTableDefinition")]
    public class ColorTableDef : DBEntry
    {
        public List<GameID> Colors;
        public bool Linked;

        public ColorTableDef(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            Colors = new List<GameID>();
        }

        public void GetRandomColors(GameDB _gameDb, out Color _color0, out Color _color1)
        {
            // Random.Range with ints excludes the upper bound, so indices run from 0 to Count-1
            // and Colors must not be empty. Example with Count 3 and no link: indexA 2 and indexB
            // 0 give Color0 from entry 2 and Color1 from entry 0. With Linked set, both colors
            // come from entry 2.
            int indexA = UnityEngine.Random.Range(0, Colors.Count);
            int indexB;
            if (Linked)
                indexB = indexA;
            else
                indexB = UnityEngine.Random.Range(0, Colors.Count);

            var colorA = _gameDb.GetItem<ColorDef>(Colors[indexA]);
            var colorB = _gameDb.GetItem<ColorDef>(Colors[indexB]);

            _color0 = colorA.Color0;
            _color1 = colorB.Color1;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            Linked = _s.SerializeBool("Linked", Linked);

            _s.SerializeBeginNode("Colors");
            int itemCount = _s.SerializeItemCount(Colors.Count);
            // Reading replaces the list with a new one sized to the stored count; writing walks
            // the existing list.
            if (_s.Mode == EMode.Read)
                Colors = new List<GameID>(itemCount);
            
            for (int i = 0; i < itemCount; ++i)
            {
                _s.SerializeBeginNode("Color");

                if (_s.Mode == EMode.Read)
                    Colors.Add(SerializeGameID("GameID", _s, this));
                else
                    SerializeGameID("GameID", _s, this, Colors[i]);

                _s.SerializeEndNode();
            }

            _s.SerializeEndNode();
        }
    }
}
