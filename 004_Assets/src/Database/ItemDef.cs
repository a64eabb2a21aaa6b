/*
 * Defines a database record for one item: its category, weapon-kind flags, prefab and image
 * resources, and the scale, offset and UV values used to place the item, call-to-action and banner
 * images. The constructor gives each of the four UnityResource properties an instance tied to the
 * entry's asset bundle info and sets neutral layout defaults. Serialize calls the base entry
 * first, then passes each property through the serializer under a string key and assigns the
 * returned value back. ClearCache forwards to the same four resources.
 */
using System;

using SharedBaseLib.Serialization;

namespace Database {
    [Database("ItemDefinition")]
    public class ItemDef : DBEntry {
        /// <summary>
        /// Creating all four resources here lets Serialize and ClearCache call them without null
        /// checks. ItemType and WeaponType are not set, so they start at 0: ItemType is Weapon and
        /// WeaponType has no flag set, because the lowest flag, Dagger, is 1. ItemImageOrgSize
        /// stays (0,0) until Serialize assigns it.
        /// </summary>
        public ItemDef(AssetBundleData.AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo) {
            ItemPrefab = new UnityResource(_assetBundleInfo);
            ItemImage = new UnityResource(_assetBundleInfo);
            ItemImageMask = new UnityResource(_assetBundleInfo);
            ItemPortraitImage = new UnityResource(_assetBundleInfo);
            ItemImageScaleFactor = 1.0f;
            ItemOffset = new UnityEngine.Vector2(0.0f, 0.0f);
            // Every UV vector starts at (0,0,1,1), and every scale factor starts at 1 with a zero
            // offset.
            ItemUVPosition = new UnityEngine.Vector4(0.0f, 0.0f, 1.0f, 1.0f);
            CtaImageScaleFactor = 1.0f;
            CtaOffset = new UnityEngine.Vector2(0.0f, 0.0f);
            CtaUVPosition = new UnityEngine.Vector4(0.0f, 0.0f, 1.0f, 1.0f);
            BannerUVPosition = new UnityEngine.Vector4(0.0f, 0.0f, 1.0f, 1.0f);
            BannerUseAlphaMask = false;
            AlphaMaskOffset = new UnityEngine.Vector2(0.0f, 0.0f);
            UseDarkOldPriceColor = false;
            UseDarkPriceBackground = false;
            BannerImageScaleFactor = 1.0f;
            // Invalid marks the banner background as unset until Serialize reads an ID.
            BannerBackground1x1 = GameID.Invalid;
        }

        public enum EItemType {
              Weapon
            , Boots         
            , Shoulder      
            , Chest 
            , HiddenBlade  
            , Legs
            , Insignia      
            , HC_Packages   
            , Premium       
            , Dye
            , Decryption 
            , Shop_Categories
            , Interactable
            , Prop
            , Consumables
            , Social
            , Advertisement
            , LootPreviewIcon
            , Entitlement
            , Heroic_Shop
            , Forge
            , Heroic_Portrait
            , CallToAction
        }
        /// <summary>
        /// Each member is a separate bit, so one value can hold several kinds. For example, Bow |
        /// Quiver = 2 | 32 = 34, and testing with &amp; or HasFlag finds each part.
        /// </summary>
        [Flags]
        public enum EWeaponTypes
        {
            Dagger = 1 << 0,
            Bow = 1 << 1,
            Crossbow = 1 << 2,
            Sword = 1 << 3,
            TwoHand = 1 << 4,
            Quiver = 1 << 5,
            Arrow = 1 << 6,
            Bolt = 1 << 7,
            Polearm = 1 << 8,
            NoWeapon = 1 << 9
        }
        public EItemType ItemType { get; set; }
        public UnityResource ItemPrefab { get; set; }
        public EWeaponTypes WeaponType { get; set; }
        public float ItemImageScaleFactor { get; set; }
        public UnityEngine.Vector2 ItemOffset { get; set; }
        public UnityEngine.Vector4 ItemUVPosition { get; set; }
        public float CtaImageScaleFactor { get; set; }
        public UnityEngine.Vector2 CtaOffset { get; set; }
        public UnityEngine.Vector4 CtaUVPosition { get; set; }
        public float BannerImageScaleFactor { get; set; }
        public UnityEngine.Vector4 BannerUVPosition { get; set; }
        public bool BannerUseAlphaMask { get; set; }
        public UnityEngine.Vector2 AlphaMaskOffset { get; set; }
        public UnityResource ItemImage { get; set; }
        public UnityResource ItemImageMask { get; set; }
        public UnityResource ItemPortraitImage { get; set; }
        /// <summary>
        /// The private setter means only Serialize can change this value; the constructor leaves it
        /// at the default.
        /// </summary>
        public UnityEngine.Vector2 ItemImageOrgSize { get; private set; }
        public bool UseDarkOldPriceColor { get; set; }
        public bool UseDarkPriceBackground { get; set; }
        public GameID BannerBackground1x1 { get; set; }

        /// <summary>
        /// The base entry is serialized before any item field, and the item fields follow in the
        /// fixed order below.
        /// </summary>
        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s) {
            base.Serialize(_s);
            // The enum travels as an int together with its runtime type and is cast back from the
            // int that is returned.
            ItemType = (EItemType)_s.SerializeEnum("ItemType", ItemType.GetType(), (int)ItemType);
            // Each resource handles its own key and receives the entry's AssetBundleInfo.
            ItemPrefab.Serialize("ItemPrefab", _s, AssetBundleInfo);
            ItemImage.Serialize("ItemImage", _s , AssetBundleInfo);
            ItemImageMask.Serialize("ItemImageMask", _s, AssetBundleInfo);
            ItemPortraitImage.Serialize("ItemPortraitImage", _s, AssetBundleInfo);
            WeaponType          = (EWeaponTypes)_s.SerializeEnum("WeaponType", WeaponType.GetType(), (int)WeaponType);
            ItemImageOrgSize    = _s.SerializeVector2("ItemImageOrgSize", ItemImageOrgSize);
            ItemImageScaleFactor = _s.SerializeFloat("ItemImageScaleFactor", ItemImageScaleFactor);
            ItemOffset          = _s.SerializeVector2("ItemOffset", ItemOffset);
            ItemUVPosition      = _s.SerializeVector4("ItemUVPosition", ItemUVPosition);
            CtaImageScaleFactor = _s.SerializeFloat("CtaImageScaleFactor", CtaImageScaleFactor);
            CtaOffset = _s.SerializeVector2("CtaOffset", CtaOffset);
            CtaUVPosition = _s.SerializeVector4("CtaUVPosition", CtaUVPosition);
            UseDarkPriceBackground = _s.SerializeBool("UseDarkPriceBackground", UseDarkPriceBackground);
            UseDarkOldPriceColor = _s.SerializeBool("UseDarkOldPriceColor", UseDarkOldPriceColor);
            BannerUVPosition = _s.SerializeVector4("BannerUVPosition", BannerUVPosition);
            // The stored key is "Banner1x1ImageScaleFactor", not the property name, so renaming
            // the property does not change the key.
            BannerImageScaleFactor = _s.SerializeFloat("Banner1x1ImageScaleFactor", BannerImageScaleFactor);
            BannerUseAlphaMask = _s.SerializeBool("BannerUseAlphaMask", BannerUseAlphaMask);
            AlphaMaskOffset = _s.SerializeVector2("AlphaMaskOffset", AlphaMaskOffset);
            // The GameID goes through the inherited SerializeGameID helper, which receives this
            // entry together with the serializer.
            BannerBackground1x1 = SerializeGameID("BannerBackground1x1", _s, this, BannerBackground1x1);
        }

        /// <summary>
        /// Only the four resources have caches to clear; the resource objects themselves stay
        /// assigned.
        /// </summary>
        public override void ClearCache() {
            ItemPrefab.ClearCache();
            ItemImage.ClearCache();
            ItemImageMask.ClearCache();
            ItemPortraitImage.ClearCache();
        }
    }
}
