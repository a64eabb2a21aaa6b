/*
 * Database entry for a download screen: a background resource, the color of the logo and of the
 * privacy text, and the vertical alignment. The three enums are stored as ints through
 * SerializeEnum, and ClearCache releases the background resource.
 */
using AssetBundleData;
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("DownloadScreenDefinition")]
    public class DownloadScreenDef : DBEntry
    {
        public DownloadScreenDef(AssetBundleInfo _assetBundleInfo) : base (_assetBundleInfo)
        {
            BackgroundScreen = new UnityResource(_assetBundleInfo);
        }

        public UnityResource BackgroundScreen { get; set; }

        /// <summary>
        /// Members take implicit values (White 0 and Black 1; Top 0, Center 1 and Bottom 2 below),
        /// and those ints are what Serialize stores, so inserting a member shifts existing data.
        /// </summary>
        public enum EColorType : int
        {
            White,
            Black
        }

        public EColorType LogoType { get; set; }
        public EColorType PrivacyTextType { get; set; }

        public enum EAlignment : int
        {
            Top,
            Center,
            Bottom
        }
        public EAlignment Alignment { get; set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            BackgroundScreen.Serialize("BackgroundScreen", _s, AssetBundleInfo);
            LogoType = (EColorType)_s.SerializeEnum("LogoType", LogoType.GetType(), (int)LogoType);
            PrivacyTextType = (EColorType)_s.SerializeEnum("PrivacyTextType", PrivacyTextType.GetType(), (int)PrivacyTextType);
            Alignment = (EAlignment)_s.SerializeEnum("Alignment", Alignment.GetType(), (int)Alignment);
        }

        public override void ClearCache()
        {
            BackgroundScreen.ClearCache();
        }
    }
}
