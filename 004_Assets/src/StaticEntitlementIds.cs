/// <summary>
/// Names, as public static strings, the entitlement identifiers for gameplay features, equipment
/// slots, progression, main menu and social tabs, campaign state and class unlocks, in that field
/// order. The fields are neither const nor readonly, so any code can reassign one at runtime and
/// every later reader sees the new value. Nothing in the class computes or checks them; each
/// identifier is a fixed literal with the same prefix, and callers compare against the value
/// exactly as stored here.
/// </summary>
public static class StaticEntitlementIds
{
    // See eDB://Design/GameDesign/Definition/Entitlement.xlsx

    public static string EagleVisionEntitlementGUID = "ntt_b9520a7c";
    public static string HidingSpotKillsEntitlementGUID = "ntt_fdb3d795";
    public static string DoctorEntitlementGUID = "ntt_74c0b16e";
    public static string CourtesansEntitlementGUID = "ntt_5e798f0b";
    public static string MonkEntitlementGUID = "ntt_ec1e448d";
    public static string HirelingEntitlementGUID = "ntt_9a6abbfe";

    public static string EquipSlotInsigniaEntitlementGUID = "ntt_4db01d88";
    public static string EquipSlotModuleEntitlementGUID = "ntt_cf5a1228";
    public static string EquipSlotOutfitEntitlementGUID = "ntt_f73b0a1b";

    public static string FusionEntitlementGUID = "ntt_79558add";
    public static string CompletedCampaignItalyEntitlementGUID = "ntt_bfc7ed30";
    public static string HeroicModeEntitlementGUID = "ntt_e7772d93";
    public static string MysteryBoxEntitlementGUID = "ntt_f272ec1b";
    public static string SkillTreeEntitlementGUID = "ntt_c7f34488";
    public static string AppRatingEntitlementGUID = "ntt_419b61bc";

    public static string ReviveEntitlementGUID = "ntt_7681f089";

    //main menu
    public static string FeatureAvailableWeeklyEventsGUID = "ntt_28b74dad";
    public static string ShopEntitlementGUID = "ntt_6d0c3cd8";
    public static string EquipmentEntitlementGUID = "ntt_6259b445";
    public static string FriendingEntitlementGUID = "ntt_04d2fa6f";
    public static string DailyQuestsEntitlementGUID = "ntt_8650c665";
    public static string ChallengesEntitlementGUID = "ntt_9412f34d";
    public static string ContractsEntitlementGUID = "ntt_1600f228";
    public static string FeatureAvailableDailyLoginRewardEntitlementGUID = "ntt_188f74b9";
    public static string AssassinTabEntitlementGUID = "ntt_b76f57c1";
    public static string CodexTabEntitlementGUID = "ntt_7392aea9";
    public static string ContractsTabEntitlementGUID = "ntt_87a7298a";
    public static string ShopTabEntitlementGUID = "ntt_fde08cf7";
    public static string SocialTabEntitlementGUID = "ntt_daa20406";
    public static string AnimusCampaignVisibleTutorialsGUID = "ntt_e26dbe51";
    public static string SocialCategoryTabAchievementsGUID = "ntt_7558c49b";
    public static string SocialCategoryTabFacebookGUID = "ntt_74427f60";
    public static string SocialCategoryTabFriendsGUID = "ntt_9d39e06b";
    public static string SocialCategoryTabMailGUID = "ntt_5bf19ee0";
    public static string SocialCategoryTabTwitterGUID = "ntt_dd2a9cc4";
    public static string SocialCategoryTabLeaderboardGUID = "ntt_b8a0d37a";

    public static string CompletedTutorialIntroMission = "ntt_6d0f5b96";
    public static string CampaignAvailableForli = "ntt_82f04a94";

    public static string UnlockedBerserkerEntitlementID = "ntt_bc427202";
    public static string UnlockedShadowbladeEntitlementID = "ntt_de7f3cd7";
    public static string UnlockedTricksterEntitlementID = "ntt_27b8e39d";
    public static string UnlockedThiefEntitlementID = "ntt_fcca8eae";
}
