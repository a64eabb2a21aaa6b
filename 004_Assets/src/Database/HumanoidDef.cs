using System.Collections.Generic;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Database
{
    /// <summary>
    /// Defines the appearance of each humanoid in the game
    /// </summary>
    [Database("HumanoidDefinition")]
    public class HumanoidDef : DBEntry, IReadonlyHumanoidDef
    {
        #region Enumerations

        /// <summary>
        /// Stored as an int in Serialize. Reordering or renumbering changes what existing data
        /// loads as.
        /// </summary>
        public enum ECharType : int
        {
            Player = 0,
            Enemy,
            Male,
            Female,
            Courtesan,
            Doctor,
            SpecialNPC,
        }

        /// <summary>
        /// Stored as an int. Existing values must keep their numbers.
        /// </summary>
        public enum EArmorType : int
        {
            LightLeather = 0,
            Leather,
            BoiledLeather,
            StuddedLeather,
            Scalemail,
            Brigandine,
            Chainmail,
            Plate,
        }

        /// <summary>
        /// This enum specifies which may atlas the character uses. 
        /// This allow us to avoid having issues with the Combiner tool.
        /// </summary>
        public enum EAtlasPage : int
        {
            /// <summary>
            /// None means no atlas. HumanoidData skips such humanoids when caching materials.
            /// </summary>
            None = 0,
            Enemy,
            Male,
            Female,
        }

        #endregion

        #region Member Variables
        
        /// <summary>
        /// The body resource for this character.
        /// </summary>
        public UnityResource Body { get; set; }

        // Body portrait   

        /// <summary>
        /// The head portrait resource in the profile menu.
        /// </summary>    
        public UnityResource BodyPortrait { get; set; }

        /// <summary>
        /// The portrait mask.
        /// </summary>
        public UnityResource BodyPortraitMask { get; set; }

        /// <summary>
        /// The body portrait pre-scale factors.
        /// </summary>
        public Vector2 BodyPortraitOrgSize { get; private set; }

        // Body Item from Inventory

        /// <summary>
        /// The body item image.
        /// </summary>
        public UnityResource BodyItemImage { get; set; }

        /// <summary>
        /// The body item image mask.
        /// </summary>
        public UnityResource BodyItemImageMask { get; set; }

        /// <summary>
        /// The body item image pre-scale factor.
        /// </summary>
        public Vector2 BodyItemImageOrgSize { get; private set; }

        // Shop Item Image

        /// <summary>
        /// Picture of outfit seen from Shop menu.
        /// </summary>
        public UnityResource BodyItemShopImage { get; set; }

        /// <summary>
        /// The shop body item image mask.
        /// </summary>
        public UnityResource BodyItemShopImageMask { get; set; }

        /// <summary>
        /// The original shop body item image size.
        /// </summary>
        public Vector2 BodyItemShopImageOrgSize { get; private set; }

        /// <summary>
        /// Gets or sets the image offset.
        /// </summary>
        public Vector2 ShopItemOffset { get; set; }

        /// <summary>
        /// Gets or sets the shop item's image scale factor.
        /// </summary>
        public float ShopImageScaleFactor { get; set; }

        /// <summary>
        /// Gets or sets the shop item UV positions.
        /// </summary>
        public Vector4 ShopItemUVPosition { get; set; }

        // Banner Image

        /// <summary>
        /// Gets or sets the banner's UV position.
        /// </summary>
        public Vector4 BannerUVPosition { get; set; }

        public float BannerImageScaleFactor { get; set; }

        /// <summary>
        /// Color0 for character body color
        /// </summary>
        public Color BodyColor0 { get; set; }

        /// <summary>
        /// Color1 for Special trosers
        /// </summary>
        public Color BodyColor1 { get; set; }

        /// <summary>
        /// Gets the appropriate head gameID for this body. This should only be null if RandomHeadMaterial is true.
        /// </summary>
        public GameID Head { get; set; }

        /// <summary>
        /// Color table id
        /// </summary>
        public GameID ColorTable { get; set; }

        /// <summary>
        /// Accessory Data
        /// </summary>
        public GameID AccessoryTable { get; set; }

        /// <summary>
        /// Gets or sets whether this female and male body should look random or not.
        ///  So we don't have to define materials for all the variations of male and female bodies.
        /// </summary>
        public bool RandomColor { get; set; }

        /// <summary>
        /// Gets or sets whether you can sit on the bench.
        /// </summary>
        public bool MaySitOnBench { get; set; }

        /// <summary>
        /// Gets or sets whether or not the head is chosen randomly
        /// </summary>
        public bool RandomHeadMaterial { get; set; }

        private uint m_WeaponFlags;
        /// <summary>
        /// Gets or sets the weapon flags available for NPCS
        /// </summary>
        public uint WeaponFlags
        {
            get
            {
                return m_WeaponFlags;
            }

            set
            {
                // Clears bit 0x200 on every set, including the value loaded in Serialize, so that
                // bit is never kept.
                m_WeaponFlags = value & 0xFFFFFDFF;
            }
        }

        /// <summary>
        /// Gets or sets the character type of this body.
        /// </summary>
        public ECharType CharType { get; set; }

        /// <summary>
        /// Gets or sets the atlas page type for body atlas. 
        /// None = No atlas
        /// This is necessary to avoid the runtime combiner's issues.
        /// </summary>
        public EAtlasPage AtlasPage { get; set; }

        /// <summary>
        /// Gets or sets the armor type of this body.
        /// </summary>
        public EArmorType ArmorType { get; set; }

        /// <summary>
        /// Gets or sets the possible body atlas materials which are available to this object.
        /// </summary>
        public List<string> BodyAtlasMaterials { get; set; }

        #endregion

        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the HumanoidDef class.
        /// </summary>
        public HumanoidDef(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            // All image and body resources share this entry's bundle info.
            Body = new UnityResource(_assetBundleInfo);

            BodyPortrait = new UnityResource(_assetBundleInfo);
            BodyPortraitMask = new UnityResource(_assetBundleInfo);

            BodyItemImage = new UnityResource(_assetBundleInfo);
            BodyItemImageMask = new UnityResource(_assetBundleInfo);

            BodyItemShopImage = new UnityResource(_assetBundleInfo);
            BodyItemShopImageMask = new UnityResource(_assetBundleInfo);

            // Store the new remaster layout
            ShopItemOffset = new Vector2(0, 0);
            ShopImageScaleFactor = 1.0f;
            ShopItemUVPosition = new Vector4(0, 0, 1, 1);

            BannerUVPosition = new Vector4(0, 0, 1, 1);
            BannerImageScaleFactor = 1.0f;
        }

        /// <summary>
        /// Gets the available head gameids based on body type. Used for when Head has been set to NULL.
        /// </summary>
        /// <returns>List of GameIDs of compatible heads.</returns>
        public List<GameID> GetHeadGameIds()
        {
            List<GameID> myHeadDef = new List<GameID>();

            // An invalid Head, null or hash 0, means every head whose BodyTypes shares a bit with
            // this CharType is a candidate.
            if(!GameID.IsValid(Head))
            {
                List<DBEntry> HeadDefs = new List<DBEntry>(Main.SafeGameDb.GetSubDB(typeof(HeadDef)).Data.Values);
                // Courtesan, Doctor and SpecialNPC give mask 0, so no head matches and the list
                // stays empty.
                int BodyTypeGenerated = GenerateBitMask(CharType);

                for (int i = 0; i < HeadDefs.Count; i++)
                {
                    HeadDef tmp = HeadDefs[i] as HeadDef;

                    if (tmp != null)
                    {
                        // For example, a head flagged Male|Female (3) matches a Female body (2),
                        // since 3 & 2 = 2.
                        if ((tmp.BodyTypes & (HeadDef.EBodyTypes)BodyTypeGenerated) != 0)
                        {
                            myHeadDef.Add(tmp.GameID);
                        }
                    }
                }
            }
            else
            {
                myHeadDef.Add(Head);
            }

            return myHeadDef;
        }

        public HeadDef GetHeadDef()
        {
            List<GameID> HeadGameIds = GetHeadGameIds();

            if(HeadGameIds.Count > 0)
            {
                // Picks again on every call, so two calls may return different heads.
                return Main.SafeGameDb.GetItem<HeadDef>(HeadGameIds[UnityEngine.Random.Range(0, HeadGameIds.Count)]);
            }

            return null;
        }

        public ColorTableDef GetColorTableDef()
        {
            // Checks only for null. An id equal to GameID.Invalid is still looked up.
            if(ColorTable != null)
            {
                return Main.SafeGameDb.GetItem<ColorTableDef>(ColorTable);
            }

            return null;
        }

        public AccessoryDef GetAccessoryDef()
        {
            if (AccessoryTable != null)
            {
                return Main.SafeGameDb.GetItem<AccessoryDef>(AccessoryTable);
            }

            return null;
        }

        public override void ClearCache()
        {
            // Releases asset references so their bundles can unload. The referenced head, color
            // table and accessories are left alone.
            this.Body.ClearCache();

            this.BodyPortrait.ClearCache();
            this.BodyPortraitMask.ClearCache();

            this.BodyItemImage.ClearCache();
            this.BodyItemImageMask.ClearCache();

            this.BodyItemShopImage.ClearCache();
            this.BodyItemShopImageMask.ClearCache();
        }

        /// <summary>
        /// Serializes the body materials and other humanoid related data.
        /// </summary>
        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            RandomColor = _s.SerializeBool("RandomColor", RandomColor);
            MaySitOnBench = _s.SerializeBool("MaySitOnBench", MaySitOnBench);
            RandomHeadMaterial = _s.SerializeBool("RandomHeadMaterial", RandomHeadMaterial);

            // The enum passes through the serializer as an int and is cast back.
            CharType = (ECharType)_s.SerializeEnum("CharType", CharType.GetType(), (int)CharType);
            AtlasPage = (EAtlasPage)_s.SerializeEnum("AtlasPage", AtlasPage.GetType(), (int)AtlasPage);
            ArmorType = (EArmorType)_s.SerializeEnum("ArmorType", ArmorType.GetType(), (int)ArmorType);

            WeaponFlags = _s.SerializeUInt32("WeaponFlags", WeaponFlags);

            Body.Serialize("Body", _s, AssetBundleInfo);

            BodyPortrait.Serialize("BodyPortrait", _s, AssetBundleInfo);
            BodyPortraitMask.Serialize("BodyPortraitMask", _s, AssetBundleInfo);
            BodyPortraitOrgSize = _s.SerializeVector2("BodyPortraitOrgSize", BodyPortraitOrgSize);

            BodyItemImage.Serialize("BodyItemImage", _s, AssetBundleInfo);
            BodyItemImageMask.Serialize("BodyItemImageMask", _s, AssetBundleInfo);
            BodyItemImageOrgSize = _s.SerializeVector2("BodyItemImageOrgSize", BodyItemImageOrgSize);

            BodyItemShopImage.Serialize("BodyItemShopImage", _s, AssetBundleInfo);
            BodyItemShopImageMask.Serialize("BodyItemShopImageMask", _s, AssetBundleInfo);
            BodyItemShopImageOrgSize = _s.SerializeVector2("BodyItemShopImageOrgSize", BodyItemShopImageOrgSize);

            ShopItemOffset = _s.SerializeVector2("ShopItemOffset", ShopItemOffset);
            ShopImageScaleFactor = _s.SerializeFloat("ShopImageScaleFactor", ShopImageScaleFactor);
            ShopItemUVPosition = _s.SerializeVector4("ShopItemUVPosition", ShopItemUVPosition);
            BannerUVPosition = _s.SerializeVector4("BannerUVPosition", BannerUVPosition);
            // The stored key differs from the property name. It must stay
            // "Banner1x1ImageScaleFactor" for existing data to load.
            BannerImageScaleFactor = _s.SerializeFloat("Banner1x1ImageScaleFactor", BannerImageScaleFactor);

            BodyColor0 = _s.SerializeColor("BodyColor0", BodyColor0);
            BodyColor1 = _s.SerializeColor("BodyColor1", BodyColor1);

            Head = SerializeGameID("Head", _s, this, Head);
            ColorTable = SerializeGameID("ColorTable", _s, this, ColorTable);
            AccessoryTable = SerializeGameID("AccessoryTable", _s, this, AccessoryTable);

            BodyAtlasMaterials = _s.SerializeListGeneric<string>("BodyAtlasMaterials", BodyAtlasMaterials);
        }

        /// <summary>
        /// Maps a character type to the HeadDef body flag. Player takes Assassin heads. Other types
        /// get 0.
        /// </summary>
        public static int GenerateBitMask(ECharType _type)
        {
            int mask = 0;

            switch (_type)
            {
                case ECharType.Player:
                    mask |= (int)HeadDef.EBodyTypes.Assassin;
                    break;

                case ECharType.Enemy:
                    mask |= (int)HeadDef.EBodyTypes.Enemy;
                    break;

                case ECharType.Male:
                    mask |= (int)HeadDef.EBodyTypes.Male;
                    break;

                case ECharType.Female:
                    mask |= (int)HeadDef.EBodyTypes.Female;
                    break;
            }

            return mask;
        }

        /// <summary>
        /// The explicit interface member forwards to the Age inherited from DBEntry.
        /// </summary>
        AcierProtocol.EEra IReadonlyHumanoidDef.Age
        {
            get
            {
                return this.Age;
            }
        }

        #endregion
    }
}
