/*
 * Database entry for a campaign: localization keys for its name, its description and two pairs of
 * unlock-reward text lines, plus a banner resource and a background GameID. Serialize reads or
 * writes each field in a fixed order after the base fields. ClearCache releases only the banner
 * resource.
 */
using Database;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [Database("CampaignDefinition")]
    public class CampaignDefinition : DBEntry
    {
        /// <summary>
        /// Each LocaKey and the banner are created here so Serialize can assign their members in
        /// place without null checks. BackgroundGameId stays unset until Serialize runs.
        /// </summary>
        public CampaignDefinition(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            NameLocaKey = new LocaKey();
            DescriptionLocaKey = new LocaKey();
            Banner = new UnityResource(_assetBundleInfo);
            UnlockRewardLocaLine1 = new LocaKey();
            UnlockRewardLocaLine2 = new LocaKey();
            UnlockExtraRewardLocaLine1 = new LocaKey();
            UnlockExtraRewardLocaLine2 = new LocaKey();
        }

        public LocaKey NameLocaKey { get; private set; }
        public LocaKey DescriptionLocaKey { get; private set; }
        public UnityResource Banner { get; protected set; }
        public GameID BackgroundGameId { get; protected set; }

        public LocaKey UnlockRewardLocaLine1 { get; private set; }
        public LocaKey UnlockRewardLocaLine2 { get; private set; }
        public LocaKey UnlockExtraRewardLocaLine1 { get; private set; }
        public LocaKey UnlockExtraRewardLocaLine2 { get; private set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            // Each SerializeInt call is given the current key and its result is stored back, so
            // the same line serves both reading and writing.
            NameLocaKey.Key = _s.SerializeInt("NameLocaKey", NameLocaKey.Key);
            DescriptionLocaKey.Key = _s.SerializeInt("DescriptionLocaKey", DescriptionLocaKey.Key);
            Banner.Serialize("Banner", _s, AssetBundleInfo);
            BackgroundGameId = SerializeGameID("BackgroundGameId", _s, this, BackgroundGameId);

            UnlockRewardLocaLine1.Key = _s.SerializeInt("UnlockRewardLocaLine1", UnlockRewardLocaLine1.Key);
            UnlockRewardLocaLine2.Key = _s.SerializeInt("UnlockRewardLocaLine2", UnlockRewardLocaLine2.Key);
            UnlockExtraRewardLocaLine1.Key = _s.SerializeInt("UnlockExtraRewardLocaLine1", UnlockExtraRewardLocaLine1.Key);
            UnlockExtraRewardLocaLine2.Key = _s.SerializeInt("UnlockExtraRewardLocaLine2", UnlockExtraRewardLocaLine2.Key);            
        }

        /// <summary>
        /// Banner is the only resource this entry holds; a LocaKey is just an int.
        /// </summary>
        public override void ClearCache()
        {
            Banner.ClearCache();
        }
    }
}
