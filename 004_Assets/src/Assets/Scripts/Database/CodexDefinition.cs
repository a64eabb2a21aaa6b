/*
 * Database entry for one codex page. It holds thumbnail and atlas texture resources with a
 * rectangle inside the atlas, header and body localization keys, a sort order, entry, layout and
 * structure enums, and a required entitlement GameID. Serialize handles the base fields and then
 * each of these in a fixed order. ClearCache releases the two texture resources.
 */
using Database;
using UnityEngine;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("CodexDefinition")]
    public class CodexDefinition : DBEntry
    {
        public CodexDefinition(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            Thumbnail = new UnityResource(_assetBundleInfo);
            SortId = 0;
            HeaderLocaKey = new LocaKey();
            BodyLocaKey = new LocaKey();
            AtlasTexture = new UnityResource(_assetBundleInfo);
            AtlasPosition = new Rect();
            ReqEntitlementID = GameID.Invalid;
        }

        public UnityResource Thumbnail { get; set; }

        public LocaKey HeaderLocaKey { get; set; }

        public LocaKey BodyLocaKey { get; set; }

        public int SortId { get; set; }

        public enum EEntryType : int
        {
            Characters = 0,

            Locations = 1,

            Story = 2,

            History = 3,

            EraHeader = 4,

            CategoryHeader = 5
        }

        public enum ELayout : int
        {
            Banner = 0,

            LeftPicture = 1,

            Landscape = 2,

            Landscape_cutout = 3,

            Portrait = 4,

            Plain_Text = 5
        }

        public enum EStructureType : int
        {
            Entry = 0,

            CategoryOverview = 1,

            EraOverview = 2,

            StartingPage = 3,

            /// <summary>
            /// DetailPage is an alias of Entry; both are 0, so once stored the two names cannot be
            /// told apart.
            /// </summary>
            DetailPage = Entry
        }

        public EEntryType EntryType { get; set; }

        public ELayout Layout { get; set; }

        public EStructureType StructureType { get; set; }

        public UnityResource AtlasTexture { get; set; }

        public Rect AtlasPosition { get; set; }

        public GameID ReqEntitlementID { get; set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            UnityResource magicalEmptySizer = new UnityResource(AssetBundleInfo);
            // The Picture field is still read or written so that its slot stays in the serialized
            // data. The value goes into a throwaway resource and is discarded. Removing the call
            // would drop that field from written data and leave it unread when loading.
            magicalEmptySizer.Serialize("Picture", _s, AssetBundleInfo); // DO NOT KILL THIS
            // The tag string is the stored field name, so it must stay spelled exactly as it is to
            // match existing data.
            Thumbnail.Serialize("Thumbail", _s, AssetBundleInfo);
            SortId = _s.SerializeInt("Order", SortId);
            HeaderLocaKey.Key = _s.SerializeInt("HeaderLocaKey", HeaderLocaKey.Key);
            BodyLocaKey.Key = _s.SerializeInt("BodyLocaKey", BodyLocaKey.Key);
            // Enums are stored as their int values, so renumbering or reordering members changes
            // how existing data reads back.
            EntryType = (EEntryType)_s.SerializeEnum("EntryType", EntryType.GetType(), (int)EntryType);
            Layout = (ELayout)_s.SerializeEnum("Layout", Layout.GetType(), (int)Layout);
            StructureType = (EStructureType)_s.SerializeEnum("StructureType", StructureType.GetType(), (int)StructureType);
            AtlasTexture.Serialize("AtlasTexture", _s, AssetBundleInfo);
            AtlasPosition = _s.SerializeRect("AtlasPosition", AtlasPosition);
            ReqEntitlementID = SerializeGameID("ReqEntitlementID", _s, this, ReqEntitlementID);
        }

        public override void ClearCache()
        {
            AtlasTexture.ClearCache();
            Thumbnail.ClearCache();
        }
    }
}
