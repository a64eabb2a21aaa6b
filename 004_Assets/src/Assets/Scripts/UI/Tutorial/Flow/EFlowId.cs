namespace Assets.Scripts.UI.Tutorial.Flow
{
    /// <summary>
    /// ID of each flow in the tutorial.
    /// </summary>
    public enum EFlowId
    {
        // Flow for Intro Mission
        IntroMission,
        /// <summary>
        /// ProfileCreation takes 1 by auto-increment. Later groups restart at 0, so values repeat
        /// across the enum.
        /// </summary>
        ProfileCreation,

        // Flow for Assassins tab
        AssassinCreation = 0,
        /// <summary>
        /// Several names share the same value, so a switch over EFlowId cannot have case labels for
        /// both of them.
        /// </summary>
        DEPRECATEDGuideEraSelect = 0,
        GuideLocationSelect = 0,
        GuideMissionSelect = 1,
        GuideLoadout = 2,           //DEPRECATEDGuideSelectAgent Replaced by GuideLoadout(?)
        /// <summary>
        /// Value 3 is skipped here; GuideLoadout is 2 and this entry is 4.
        /// </summary>
        DEPRECATEDGuideHirelingSelect = 4,

        // Flow for Assassins tab
        DEPRECATEDGuideAssassinsTab = 0,

        // Flow for Assassin's Inventory tab
        DEPRECATEDGuideInventory = 0,

        // Shop flow
        GuideShopTabUnlock = 0,
        /// <summary>
        /// Auto-increment continues from 0, giving 1 to 4 for the rest of this group.
        /// </summary>
        GuideShopTab,
        GuideShopSelectCategory,
        GuideShopSelectItem,
        GuideShopBuyItem,

        // Mystery box flow
        GuideAssassinTabUnlock = 0,
        GuideMysteryBoxAssassinTab,
        GuideMysteryBoxGotoInventory,
        GuideMysteryBoxSelect,
        GuideMysteryBoxOpen,
        GuideMysteryBoxLootAgain,           // DEPRECATED? is this relevant anymore?
        /// <summary>
        /// Set explicitly to 10, so it does not follow the group order; GuideMysteryBoxClaim then
        /// returns to 6.
        /// </summary>
        DEPRECATEDGuideMysteryBoxInfoContinue = 10,
        GuideMysteryBoxClaim = 6,
        /// <summary>
        /// Follows Claim with the value 7.
        /// </summary>
        GuideMysteryBoxInventoryReturn,

        // Assassin Equip flow
        GuideEquipAssassinTabUnlock = 0,
        GuideEquipAssassinTab,
        GuideEquipGotoInventory,
        GuideEquipSelect,
        GuideEquipEquip,
        GuideEquipGoBack,

        // Skill Popup flow
        GuideSkillPointsAssassinTab = 0,
        GuideSkillPointsGotoSkillTree,
        GuideSkillPointsSelectSkill,
        GuideSkillPointsTrain,
        GuideSkillPointsCongratulation,

        // Forge flow
        GuideForgeAssassinTab = 0,
        GuideForgeOpenForge,
        GuideForgeSelectItem,
        GuideForgeAddToForge,
        GuideForgeSelectItemTwo,        // DEPRECATED?
        GuideForgeAddToForgeTwo,        // DEPRECATED?
        GuideForgeOpenBlueprintQuickBuy,
        GuideForgeSelectBlueprint,
        GuideForgeBuyBlueprint,
        GuideForgeStartToForge,
        GuideForgeConfirmToForge,       // DEPRECATED?
        GuideForgeReroll,
        GuideForgeClaim,

        // PopupAssassinCodex
        GuideCodexTabUnlock = 0,
        GuideGotoCodex,
        GuideCodexInfo,
        GuideCodexDebrief,

        // Popup Heroic Shop flow.
        GuideHeroicShopTab = 0,
        GuideHeroicShopSelectCategory,
        GuideHeroicShopSelectRank,
        GuideHeroicBuyRank,
        GuideHeroicContractsTab,
        GuideHeroicRankDropDown,
        GuideHeroicSelectRank,

        // Contracts flow
        GuideContractsTabUnlock = 0,
        GuideContractsTab,
        GuideContractsSelect,
        GuideContractsDetails,

        // Module flow
        GuideModulesAssassinTab = 0,
        GuideModulesGotoInventory,
        GuideModulesSelect,
        GuideModulesEquip,
        GuideModulesGoBack,

        // Intro Quest Tutorial Flow.
        GuideQuestIntroContractsTab = 0,
        GuideQuestIntroInfo,

        // Intro Quest Rewards Tutorial Flow.
        GuideQuestRewardsClaim = 0,

        /// <summary>
        /// Each flow numbers its own steps, so a flow id is only meaningful alongside the flow it
        /// belongs to.
        /// </summary>
        GuideHirelingsInfo = 0,
    }
}
