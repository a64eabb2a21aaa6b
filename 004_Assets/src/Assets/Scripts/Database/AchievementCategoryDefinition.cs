/*
 * A database entry for an achievement category with a localisation key for its name and a UI
 * priority. UiPriority defaults to 1000 before Serialize passes both fields through the serializer
 * under their keys and stores what comes back.
 */
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("AchievementCategoryDefinition")]
    public class AchievementCategoryDefinition : DBEntry
    {
        public LocaKey NameLocaKey { get; private set; }
        public int UiPriority { get; protected set; }

        public AchievementCategoryDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            NameLocaKey = new LocaKey();
            UiPriority = 1000;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            NameLocaKey.Key = _s.SerializeInt("NameLocaKey", NameLocaKey.Key);
            UiPriority = _s.SerializeInt("UiPriority", UiPriority);
        }
    }
}
