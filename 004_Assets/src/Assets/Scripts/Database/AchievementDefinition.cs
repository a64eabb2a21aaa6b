/*
 * A database entry for one achievement: localisation keys for name and description, an icon
 * resource, a UI priority defaulting to 1000, and three platform achievement id strings. Serialize
 * passes each field through the serializer under its key and stores the result. The icon is loaded
 * with the entry's asset bundle info, and ClearCache releases only that icon.
 */
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("AchievementDefinition")]
    public class AchievementDefinition : DBEntry
    {
        public LocaKey NameLocaKey { get; private set; }
        public LocaKey DescriptionLocaKey { get; private set; }
        public UnityResource Icon { get; protected set; }
        public int UiPriority { get; protected set; }

        // Platform IDs
        public string GameCenterId { get; protected set; }
        public string GooglePlayIdDevelopment { get; protected set; }
        public string GooglePlayIdShipping { get; protected set; }

        public AchievementDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            NameLocaKey = new LocaKey();
            DescriptionLocaKey = new LocaKey();
            Icon = new UnityResource(_assetBundleInfo);
            UiPriority = 1000;
        }

        public override void ClearCache()
        {
            Icon.ClearCache();
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            NameLocaKey.Key = _s.SerializeInt("NameLocaKey", NameLocaKey.Key);
            DescriptionLocaKey.Key = _s.SerializeInt("DescriptionLocaKey", DescriptionLocaKey.Key);
            Icon.Serialize("Icon", _s, AssetBundleInfo);
            UiPriority = _s.SerializeInt("UiPriority", UiPriority);

            GameCenterId = _s.SerializeString("GameCenterId", GameCenterId);
            GooglePlayIdDevelopment = _s.SerializeString("GooglePlayIdDevelopment", GooglePlayIdDevelopment);
            GooglePlayIdShipping = _s.SerializeString("GooglePlayIdShipping", GooglePlayIdShipping);
        }
    }
}
