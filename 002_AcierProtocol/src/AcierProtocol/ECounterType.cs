/*
 * Assigns a fixed integer to each named counter kind, and protobuf-net writes that integer
 * wherever a message field or list entry is typed ECounterType. Each member states its number
 * twice: as its C# value and as the Value of its ProtoEnum attribute. The two agree for every
 * member, so a value round-trips through the same integer when serialized and deserialized.
 * Because every number is explicit, declaration order never affects a value, and several members
 * sit far from their numeric neighbours. The enum holds no state and has no behavior of its own,
 * so all meaning lives in the numbers and names below.
 */
namespace AcierProtocol
{
    /// <summary>
    /// The contract Name matches the C# type name, and every ProtoEnum Name below repeats its
    /// member identifier exactly. Only the integer goes on the wire, as a varint, so names never
    /// reach a peer. Values 0 to 127 take one byte and 128 to 574 take two. For example, Kills at
    /// 57 is the single byte 0x39, and CrowHuntMissionsWon at 534 is 0x96 0x04, because 534 = 4 ×
    /// 128 + 22. The underlying type is the default int, and no value here is negative.
    /// </summary>
    [ProtoBuf.ProtoContract(Name = @"ECounterType")]
    public enum ECounterType
    {
        /// <summary>
        /// Zero is what C# puts in any ECounterType field, array slot or default(ECounterType) that
        /// is never assigned, so an unset counter type reads as this member. Keep 0 here: a real
        /// counter moved to 0 could not be told apart from an unset one. C# also lets any int be
        /// cast to this enum, so code that switches on a value cannot assume it is one of the
        /// declared names.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"InvalidCounter", Value = 0)]
        InvalidCounter = 0,
        /// <summary>
        /// No member uses 2, so the value after MissionsFinished at 1 is StoryMissionsFinished at
        /// 3. Whatever member is later given 2 becomes the one that every stored or transmitted 2
        /// decodes as.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsFinished", Value = 1)]
        MissionsFinished = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"StoryMissionsFinished", Value = 3)]
        StoryMissionsFinished = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"RandomMissionsFinished", Value = 4)]
        RandomMissionsFinished = 4,
        /// <summary>
        /// BoughtAssassinSlots and BoughtInventorySlots are separate wire values, 5 and 6.
        /// InventorySlotPurchases further down is another distinct value, 114, not an alias of
        /// either, so code comparing counters must pick the exact member it means.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BoughtAssassinSlots", Value = 5)]
        BoughtAssassinSlots = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"BoughtInventorySlots", Value = 6)]
        BoughtInventorySlots = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"AirAssassinationKills", Value = 7)]
        AirAssassinationKills = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"FleesFromCombat", Value = 8)]
        FleesFromCombat = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"ModulesUsed", Value = 9)]
        ModulesUsed = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"DiesInMissions", Value = 10)]
        DiesInMissions = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"CollectedClassOutfits", Value = 11)]
        CollectedClassOutfits = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsOnRooftops", Value = 12)]
        KillsOnRooftops = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"UsedSmokeBombs", Value = 13)]
        UsedSmokeBombs = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsBySkills", Value = 14)]
        KillsBySkills = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"CreatedAssassins", Value = 15)]
        CreatedAssassins = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"PlayerPaymentValue", Value = 16)]
        PlayerPaymentValue = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"LendAssassinAsHireling", Value = 17)]
        LendAssassinAsHireling = 17,
        /// <summary>
        /// No member is declared at 18, between LendAssassinAsHireling at 17 and this member at 19.
        /// Likewise, 21 is skipped between EarnedSoftCurrency at 20 and NumHirelingsUsed at 22.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"AchievementsUnlocked", Value = 19)]
        AchievementsUnlocked = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"EarnedSoftCurrency", Value = 20)]
        EarnedSoftCurrency = 20,
        [global::ProtoBuf.ProtoEnum(Name = @"NumHirelingsUsed", Value = 22)]
        NumHirelingsUsed = 22,
        [global::ProtoBuf.ProtoEnum(Name = @"NumFriendsInList", Value = 23)]
        NumFriendsInList = 23,
        [global::ProtoBuf.ProtoEnum(Name = @"NumConnectsToFacebook", Value = 24)]
        NumConnectsToFacebook = 24,
        /// <summary>
        /// The four LevelUpsWith members take 25 to 28 in the order Berserker, ShadowBlade,
        /// Trickster, Thief. The MaxLevelWith members further down repeat that order at 52 to 55,
        /// so each sits exactly 27 above its partner here: LevelUpsWithTrickster is 27 and
        /// MaxLevelWithTrickster is 54. That fixed offset holds only while both blocks keep the
        /// same class order and stay contiguous, so reordering or inserting into either block
        /// breaks any arithmetic that relies on it.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"LevelUpsWithBerserker", Value = 25)]
        LevelUpsWithBerserker = 25,
        [global::ProtoBuf.ProtoEnum(Name = @"LevelUpsWithShadowBlade", Value = 26)]
        LevelUpsWithShadowBlade = 26,
        [global::ProtoBuf.ProtoEnum(Name = @"LevelUpsWithTrickster", Value = 27)]
        LevelUpsWithTrickster = 27,
        [global::ProtoBuf.ProtoEnum(Name = @"LevelUpsWithThief", Value = 28)]
        LevelUpsWithThief = 28,
        [global::ProtoBuf.ProtoEnum(Name = @"UnlockedTier4ActiveSkills", Value = 29)]
        UnlockedTier4ActiveSkills = 29,
        [global::ProtoBuf.ProtoEnum(Name = @"InvestedSkillpoints", Value = 30)]
        InvestedSkillpoints = 30,
        /// <summary>
        /// ExistingBerserkers, ExistingTrickster and ExistingShadowblades take 31 to 33, but their
        /// fourth class is ExistingThiefs at 64. The class order also differs from the LevelUps
        /// block, with Trickster ahead of Shadowblades here. So no single offset maps an Existing
        /// member to its LevelUps or MaxLevel partner.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ExistingBerserkers", Value = 31)]
        ExistingBerserkers = 31,
        [global::ProtoBuf.ProtoEnum(Name = @"ExistingTrickster", Value = 32)]
        ExistingTrickster = 32,
        [global::ProtoBuf.ProtoEnum(Name = @"ExistingShadowblades", Value = 33)]
        ExistingShadowblades = 33,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsWhileGrabingMoney", Value = 34)]
        KillsWhileGrabingMoney = 34,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsWhileKnockedDown", Value = 35)]
        KillsWhileKnockedDown = 35,
        [global::ProtoBuf.ProtoEnum(Name = @"AttractedGuardsWithDistraction", Value = 36)]
        AttractedGuardsWithDistraction = 36,
        /// <summary>
        /// This member, EagleVisionUsageInSeconds, RestOnBenchSeconds, BleedingSplinterBombSeconds
        /// and the CT_SECONDS members name a time unit. The enum only numbers them, so nothing here
        /// records, converts or checks that unit.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"DisguiseTimeInSeconds", Value = 37)]
        DisguiseTimeInSeconds = 37,
        [global::ProtoBuf.ProtoEnum(Name = @"KillTokenComboKills", Value = 38)]
        KillTokenComboKills = 38,
        [global::ProtoBuf.ProtoEnum(Name = @"EnemyFleesFromCombat", Value = 39)]
        EnemyFleesFromCombat = 39,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsWhileInConflictWithoutHit", Value = 40)]
        KillsWhileInConflictWithoutHit = 40,
        [global::ProtoBuf.ProtoEnum(Name = @"KillingSpree10Minutes", Value = 41)]
        KillingSpree10Minutes = 41,
        [global::ProtoBuf.ProtoEnum(Name = @"EnemyDragsIntoRoofgarden", Value = 42)]
        EnemyDragsIntoRoofgarden = 42,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsOutOfCivilianCover", Value = 43)]
        KillsOutOfCivilianCover = 43,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsOutOfSmokeBombCover", Value = 44)]
        KillsOutOfSmokeBombCover = 44,
        [global::ProtoBuf.ProtoEnum(Name = @"FlushedPigeons", Value = 45)]
        FlushedPigeons = 45,
        [global::ProtoBuf.ProtoEnum(Name = @"ShovesByGuards", Value = 46)]
        ShovesByGuards = 46,
        [global::ProtoBuf.ProtoEnum(Name = @"HidingsInHaystacks", Value = 47)]
        HidingsInHaystacks = 47,
        [global::ProtoBuf.ProtoEnum(Name = @"KillsWith5PercentageHealth", Value = 48)]
        KillsWith5PercentageHealth = 48,
        [global::ProtoBuf.ProtoEnum(Name = @"EagleVisionUsageInSeconds", Value = 49)]
        EagleVisionUsageInSeconds = 49,
        [global::ProtoBuf.ProtoEnum(Name = @"Sendcourtesans", Value = 50)]
        Sendcourtesans = 50,
        [global::ProtoBuf.ProtoEnum(Name = @"CompletedMissionChallenges", Value = 51)]
        CompletedMissionChallenges = 51,
        /// <summary>
        /// A worked case of the 27 offset from the LevelUps block: LevelUpsWithThief is 28, and 28
        /// + 27 = 55 lands on MaxLevelWithThief four lines below.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MaxLevelWithBerserker", Value = 52)]
        MaxLevelWithBerserker = 52,
        [global::ProtoBuf.ProtoEnum(Name = @"MaxLevelWithShadowBlade", Value = 53)]
        MaxLevelWithShadowBlade = 53,
        [global::ProtoBuf.ProtoEnum(Name = @"MaxLevelWithTrickster", Value = 54)]
        MaxLevelWithTrickster = 54,
        [global::ProtoBuf.ProtoEnum(Name = @"MaxLevelWithThief", Value = 55)]
        MaxLevelWithThief = 55,
        [global::ProtoBuf.ProtoEnum(Name = @"AssassinationKills", Value = 56)]
        AssassinationKills = 56,
        [global::ProtoBuf.ProtoEnum(Name = @"Kills", Value = 57)]
        Kills = 57,
        [global::ProtoBuf.ProtoEnum(Name = @"Combats", Value = 58)]
        Combats = 58,
        [global::ProtoBuf.ProtoEnum(Name = @"EnteredRoofs", Value = 59)]
        EnteredRoofs = 59,
        [global::ProtoBuf.ProtoEnum(Name = @"EnteredGround", Value = 60)]
        EnteredGround = 60,
        /// <summary>
        /// 61 has no member, so EnteredGround at 60 is followed numerically by UsedHidingSpots at
        /// 62.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"UsedHidingSpots", Value = 62)]
        UsedHidingSpots = 62,
        [global::ProtoBuf.ProtoEnum(Name = @"UsedSkills", Value = 63)]
        UsedSkills = 63,
        [global::ProtoBuf.ProtoEnum(Name = @"ExistingThiefs", Value = 64)]
        ExistingThiefs = 64,
        [global::ProtoBuf.ProtoEnum(Name = @"BleedingSplinterBombSeconds", Value = 65)]
        BleedingSplinterBombSeconds = 65,
        [global::ProtoBuf.ProtoEnum(Name = @"DieByYourOwnBomb", Value = 66)]
        DieByYourOwnBomb = 66,
        [global::ProtoBuf.ProtoEnum(Name = @"RestOnBenchSeconds", Value = 67)]
        RestOnBenchSeconds = 67,
        [global::ProtoBuf.ProtoEnum(Name = @"SkillTreeResetGEQUAL15SPApplied", Value = 68)]
        SkillTreeResetGEQUAL15SPApplied = 68,
        /// <summary>
        /// The sixteen values 69 through 84 have no member. This one, at 85, is the next value
        /// after SkillTreeResetGEQUAL15SPApplied at 68.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"UsedDoctorSpots", Value = 85)]
        UsedDoctorSpots = 85,
        [global::ProtoBuf.ProtoEnum(Name = @"UsedRooftopGardensOnStormyMap", Value = 86)]
        UsedRooftopGardensOnStormyMap = 86,
        [global::ProtoBuf.ProtoEnum(Name = @"PickpocketedCoins", Value = 87)]
        PickpocketedCoins = 87,
        [global::ProtoBuf.ProtoEnum(Name = @"ReviveFeatureUsed", Value = 88)]
        ReviveFeatureUsed = 88,
        [global::ProtoBuf.ProtoEnum(Name = @"NumForgedItems", Value = 89)]
        NumForgedItems = 89,
        [global::ProtoBuf.ProtoEnum(Name = @"NumOpenedMysteryBoxes", Value = 90)]
        NumOpenedMysteryBoxes = 90,
        [global::ProtoBuf.ProtoEnum(Name = @"BoughtEnergy", Value = 91)]
        BoughtEnergy = 91,
        [global::ProtoBuf.ProtoEnum(Name = @"QuestRewardReroll", Value = 92)]
        QuestRewardReroll = 92,
        /// <summary>
        /// RankQuestRegenerate is declared among 92 and 93 but holds 111. Its source position has
        /// no effect on its number. Value-ordered listings such as Enum.GetValues place it between
        /// FinishAllTrainingMissions at 110 and TrackDownMissionsWon at 112.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"RankQuestRegenerate", Value = 111)]
        RankQuestRegenerate = 111,
        /// <summary>
        /// The five heroic rank members follow the rule rank n equals 92 + n, so rank 1 is 93 and
        /// rank 5 is 97. No member covers rank 0 or rank 6. A sixth rank could not simply take 98,
        /// because PillageMissionsWon already holds it.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"AcquireHeroicRank1", Value = 93)]
        AcquireHeroicRank1 = 93,
        [global::ProtoBuf.ProtoEnum(Name = @"AcquireHeroicRank2", Value = 94)]
        AcquireHeroicRank2 = 94,
        [global::ProtoBuf.ProtoEnum(Name = @"AcquireHeroicRank3", Value = 95)]
        AcquireHeroicRank3 = 95,
        [global::ProtoBuf.ProtoEnum(Name = @"AcquireHeroicRank4", Value = 96)]
        AcquireHeroicRank4 = 96,
        [global::ProtoBuf.ProtoEnum(Name = @"AcquireHeroicRank5", Value = 97)]
        AcquireHeroicRank5 = 97,
        /// <summary>
        /// Eleven mission-type counters take the consecutive values 98 to 108, from
        /// PillageMissionsWon to LiberationMissionsWon. TrackDownMissionsWon, CrowHuntMissionsWon
        /// and EliteMissionsWon use the same naming but hold 112, 534 and 535. A range test such as
        /// 98 &lt;= v &amp;&amp; v &lt;= 108 therefore misses those three.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"PillageMissionsWon", Value = 98)]
        PillageMissionsWon = 98,
        [global::ProtoBuf.ProtoEnum(Name = @"CourierMissionsWon", Value = 99)]
        CourierMissionsWon = 99,
        [global::ProtoBuf.ProtoEnum(Name = @"ParkourMissionsWon", Value = 100)]
        ParkourMissionsWon = 100,
        [global::ProtoBuf.ProtoEnum(Name = @"AssassinationMissionsWon", Value = 101)]
        AssassinationMissionsWon = 101,
        [global::ProtoBuf.ProtoEnum(Name = @"KillContractMissionsWon", Value = 102)]
        KillContractMissionsWon = 102,
        [global::ProtoBuf.ProtoEnum(Name = @"BountyHuntMissionsWon", Value = 103)]
        BountyHuntMissionsWon = 103,
        [global::ProtoBuf.ProtoEnum(Name = @"RecoveryMissionsWon", Value = 104)]
        RecoveryMissionsWon = 104,
        [global::ProtoBuf.ProtoEnum(Name = @"EscortMissionsWon", Value = 105)]
        EscortMissionsWon = 105,
        [global::ProtoBuf.ProtoEnum(Name = @"TailMissionsWon", Value = 106)]
        TailMissionsWon = 106,
        [global::ProtoBuf.ProtoEnum(Name = @"StalkMissionsWon", Value = 107)]
        StalkMissionsWon = 107,
        [global::ProtoBuf.ProtoEnum(Name = @"LiberationMissionsWon", Value = 108)]
        LiberationMissionsWon = 108,
        /// <summary>
        /// TrackDownMissionsWon takes 112, the value just above RankQuestRegenerate at 111, rather
        /// than continuing the 98 to 108 run, because 109 and 110 belong to the two campaign
        /// members declared next.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"TrackDownMissionsWon", Value = 112)]
        TrackDownMissionsWon = 112,
        /// <summary>
        /// CrowHuntMissionsWon is declared among the low numbers but holds 534. Numerically it sits
        /// between TreasureChestContractChallengesCompleted at 533 and EliteMissionsWon at 535.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CrowHuntMissionsWon", Value = 534)]
        CrowHuntMissionsWon = 534,
        /// <summary>
        /// FinishCampaignOneNormal and FinishAllTrainingMissions take 109 and 110, the two numbers
        /// left between LiberationMissionsWon at 108 and RankQuestRegenerate at 111, even though
        /// both are declared after 112 and 534.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"FinishCampaignOneNormal", Value = 109)]
        FinishCampaignOneNormal = 109,
        [global::ProtoBuf.ProtoEnum(Name = @"FinishAllTrainingMissions", Value = 110)]
        FinishAllTrainingMissions = 110,
        [global::ProtoBuf.ProtoEnum(Name = @"SecondClassUnlocking", Value = 113)]
        SecondClassUnlocking = 113,
        /// <summary>
        /// This value, 114, is a separate counter from BoughtInventorySlots at 6 despite the
        /// similar names. Each has its own wire number, so incrementing one leaves the other
        /// unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"InventorySlotPurchases", Value = 114)]
        InventorySlotPurchases = 114,
        [global::ProtoBuf.ProtoEnum(Name = @"FinishCampaignTwoNormal", Value = 115)]
        FinishCampaignTwoNormal = 115,
        [global::ProtoBuf.ProtoEnum(Name = @"ChallengesCompletedInCampaignBorgia", Value = 116)]
        ChallengesCompletedInCampaignBorgia = 116,
        [global::ProtoBuf.ProtoEnum(Name = @"ChallengesCompletedInCampaignForli", Value = 117)]
        ChallengesCompletedInCampaignForli = 117,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedMonteriggioni", Value = 118)]
        MissionsCompletedMonteriggioni = 118,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedFirenze", Value = 119)]
        MissionsCompletedFirenze = 119,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedRoma", Value = 120)]
        MissionsCompletedRoma = 120,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedForli", Value = 121)]
        MissionsCompletedForli = 121,
        /// <summary>
        /// The four MissionsCompleted city members run from 118 to 121. MissionsCompletedACMS1 and
        /// MissionsCompletedACMG1 then jump to 127 and 128, and the five members after them drop
        /// back to 122 through 126. In value order, NumConnectsToWeibo through MissionsFailed come
        /// between the city counters and these two.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedACMS1", Value = 127)]
        MissionsCompletedACMS1 = 127,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedACMG1", Value = 128)]
        MissionsCompletedACMG1 = 128,
        [global::ProtoBuf.ProtoEnum(Name = @"NumConnectsToWeibo", Value = 122)]
        NumConnectsToWeibo = 122,
        [global::ProtoBuf.ProtoEnum(Name = @"NumConnectsToUPlay", Value = 123)]
        NumConnectsToUPlay = 123,
        [global::ProtoBuf.ProtoEnum(Name = @"LockPicksUsed", Value = 124)]
        LockPicksUsed = 124,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsRetried", Value = 125)]
        MissionsRetried = 125,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsFailed", Value = 126)]
        MissionsFailed = 126,
        /// <summary>
        /// From here the numbering runs without a hole through FinishedWithNoSurvivors at 141. No
        /// member uses 142 through 299.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EnemiesShredded", Value = 129)]
        EnemiesShredded = 129,
        [global::ProtoBuf.ProtoEnum(Name = @"FrightenedTimeInSeconds", Value = 130)]
        FrightenedTimeInSeconds = 130,
        [global::ProtoBuf.ProtoEnum(Name = @"EnemiesKilledByBomb", Value = 131)]
        EnemiesKilledByBomb = 131,
        [global::ProtoBuf.ProtoEnum(Name = @"CriticalHits", Value = 132)]
        CriticalHits = 132,
        [global::ProtoBuf.ProtoEnum(Name = @"CrowsKilled", Value = 133)]
        CrowsKilled = 133,
        [global::ProtoBuf.ProtoEnum(Name = @"ReviveCount", Value = 134)]
        ReviveCount = 134,
        [global::ProtoBuf.ProtoEnum(Name = @"PlunderedTreasureChests", Value = 135)]
        PlunderedTreasureChests = 135,
        [global::ProtoBuf.ProtoEnum(Name = @"SecondsTracedBySeekers", Value = 136)]
        SecondsTracedBySeekers = 136,
        [global::ProtoBuf.ProtoEnum(Name = @"PlunderedBootyChests", Value = 137)]
        PlunderedBootyChests = 137,
        [global::ProtoBuf.ProtoEnum(Name = @"MaxSecondsOnGround", Value = 138)]
        MaxSecondsOnGround = 138,
        [global::ProtoBuf.ProtoEnum(Name = @"EyePatchEquippedCount", Value = 139)]
        EyePatchEquippedCount = 139,
        [global::ProtoBuf.ProtoEnum(Name = @"KegsOfRumConsumed", Value = 140)]
        KegsOfRumConsumed = 140,
        [global::ProtoBuf.ProtoEnum(Name = @"FinishedWithNoSurvivors", Value = 141)]
        FinishedWithNoSurvivors = 141,
        /// <summary>
        /// Every member declared above this one has a value from 0 to 141, and every member
        /// declared below it has a value above 300. So 300 splits this enum's members by value as
        /// well as by source position. Any member added below must stay above 300, and any added
        /// above must stay below it, or that split no longer holds.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MaxAchievementCounterIdx", Value = 300)]
        MaxAchievementCounterIdx = 300,
        /// <summary>
        /// ContractChallengesCompleted takes 301, and nothing uses 302 through 313. The fifteen
        /// per-rule contract challenge members declared next hold 519 to 533, far from 301, so they
        /// cannot be reached from it by a small offset.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ContractChallengesCompleted", Value = 301)]
        ContractChallengesCompleted = 301,
        /// <summary>
        /// The fifteen members from here to TreasureChestContractChallengesCompleted hold the
        /// consecutive values 519 through 533. For example, the eighth of them,
        /// NoFleeingContractChallengesCompleted, is 519 + 6 = 525, counting this member as offset
        /// 0.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"HealthLimitContractChallengesCompleted", Value = 519)]
        HealthLimitContractChallengesCompleted = 519,
        [global::ProtoBuf.ProtoEnum(Name = @"KillTypeLimitContractChallengesCompleted", Value = 520)]
        KillTypeLimitContractChallengesCompleted = 520,
        [global::ProtoBuf.ProtoEnum(Name = @"DontKillTypeLimitContractChallengesCompleted", Value = 521)]
        DontKillTypeLimitContractChallengesCompleted = 521,
        [global::ProtoBuf.ProtoEnum(Name = @"NoAssassinationContractChallengesCompleted", Value = 522)]
        NoAssassinationContractChallengesCompleted = 522,
        [global::ProtoBuf.ProtoEnum(Name = @"NoCombatContractChallengesCompleted", Value = 523)]
        NoCombatContractChallengesCompleted = 523,
        [global::ProtoBuf.ProtoEnum(Name = @"NoDoctorContractChallengesCompleted", Value = 524)]
        NoDoctorContractChallengesCompleted = 524,
        [global::ProtoBuf.ProtoEnum(Name = @"NoFleeingContractChallengesCompleted", Value = 525)]
        NoFleeingContractChallengesCompleted = 525,
        [global::ProtoBuf.ProtoEnum(Name = @"NoHidingSpotsContractChallengesCompleted", Value = 526)]
        NoHidingSpotsContractChallengesCompleted = 526,
        [global::ProtoBuf.ProtoEnum(Name = @"NoKillContractChallengesCompleted", Value = 527)]
        NoKillContractChallengesCompleted = 527,
        [global::ProtoBuf.ProtoEnum(Name = @"NoSkillsContractChallengesCompleted", Value = 528)]
        NoSkillsContractChallengesCompleted = 528,
        [global::ProtoBuf.ProtoEnum(Name = @"OnlyAssassinationsContractChallengesCompleted", Value = 529)]
        OnlyAssassinationsContractChallengesCompleted = 529,
        [global::ProtoBuf.ProtoEnum(Name = @"StayAnonymousContractChallengesCompleted", Value = 530)]
        StayAnonymousContractChallengesCompleted = 530,
        [global::ProtoBuf.ProtoEnum(Name = @"StayUndetectedContractChallengesCompleted", Value = 531)]
        StayUndetectedContractChallengesCompleted = 531,
        [global::ProtoBuf.ProtoEnum(Name = @"TimeLimitContractChallengesCompleted", Value = 532)]
        TimeLimitContractChallengesCompleted = 532,
        [global::ProtoBuf.ProtoEnum(Name = @"TreasureChestContractChallengesCompleted", Value = 533)]
        TreasureChestContractChallengesCompleted = 533,
        /// <summary>
        /// Numbering resumes at 314 with DailyQuestsCompleted and then runs without a single hole
        /// up to ForgedItemsChestPerfect at 398.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"DailyQuestsCompleted", Value = 314)]
        DailyQuestsCompleted = 314,
        [global::ProtoBuf.ProtoEnum(Name = @"DailyQuestChainsCompleted", Value = 315)]
        DailyQuestChainsCompleted = 315,
        [global::ProtoBuf.ProtoEnum(Name = @"UsedHirelingsFromFriends", Value = 316)]
        UsedHirelingsFromFriends = 316,
        [global::ProtoBuf.ProtoEnum(Name = @"AddedFriendsAfterUsingHireling", Value = 317)]
        AddedFriendsAfterUsingHireling = 317,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentSkillPoints", Value = 318)]
        SpentSkillPoints = 318,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentSoftCurrency", Value = 319)]
        SpentSoftCurrency = 319,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentHardCurrency", Value = 320)]
        SpentHardCurrency = 320,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentHeroicCurrency", Value = 321)]
        SpentHeroicCurrency = 321,
        [global::ProtoBuf.ProtoEnum(Name = @"EarnedXp", Value = 322)]
        EarnedXp = 322,
        [global::ProtoBuf.ProtoEnum(Name = @"DailyLoginRewardCompleteDayX", Value = 323)]
        DailyLoginRewardCompleteDayX = 323,
        /// <summary>
        /// MissionsCompletedWith members run consecutively from 324 to 342. The first five name
        /// chests, treasure chests, pigeon coups, messages and assassinated targets. The fourteen
        /// from 329 to 342 each name an enemy kind.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithChestsOpened", Value = 324)]
        MissionsCompletedWithChestsOpened = 324,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithTreasureChestsOpened", Value = 325)]
        MissionsCompletedWithTreasureChestsOpened = 325,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithPigeonCoupsUsed", Value = 326)]
        MissionsCompletedWithPigeonCoupsUsed = 326,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithMessagesDelivered", Value = 327)]
        MissionsCompletedWithMessagesDelivered = 327,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithAssassinatedTargets", Value = 328)]
        MissionsCompletedWithAssassinatedTargets = 328,
        /// <summary>
        /// The enemy-kind members run from Militia at 329 to PapalGuard at 342. An enemy-kind index
        /// k from 0 to 13 in this order maps to 329 + k. For example, SquadLeader is the eighth, k
        /// = 7, giving 336.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledMilitia", Value = 329)]
        MissionsCompletedWithEnemiesKilledMilitia = 329,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledElite", Value = 330)]
        MissionsCompletedWithEnemiesKilledElite = 330,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledThief", Value = 331)]
        MissionsCompletedWithEnemiesKilledThief = 331,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledSeeker", Value = 332)]
        MissionsCompletedWithEnemiesKilledSeeker = 332,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledAgile", Value = 333)]
        MissionsCompletedWithEnemiesKilledAgile = 333,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledArcher", Value = 334)]
        MissionsCompletedWithEnemiesKilledArcher = 334,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledLopurum", Value = 335)]
        MissionsCompletedWithEnemiesKilledLopurum = 335,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledSquadLeader", Value = 336)]
        MissionsCompletedWithEnemiesKilledSquadLeader = 336,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledMercenary", Value = 337)]
        MissionsCompletedWithEnemiesKilledMercenary = 337,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledCrowssbowman", Value = 338)]
        MissionsCompletedWithEnemiesKilledCrowssbowman = 338,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledCrowleader", Value = 339)]
        MissionsCompletedWithEnemiesKilledCrowleader = 339,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledGuardCaptain", Value = 340)]
        MissionsCompletedWithEnemiesKilledGuardCaptain = 340,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledBrute", Value = 341)]
        MissionsCompletedWithEnemiesKilledBrute = 341,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithEnemiesKilledPapalGuard", Value = 342)]
        MissionsCompletedWithEnemiesKilledPapalGuard = 342,
        /// <summary>
        /// The five Without members take 343 to 347. SpentBlueprints follows directly at 348, so
        /// this run cannot grow in place without renumbering the blueprint members.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithoutDamage", Value = 343)]
        MissionsCompletedWithoutDamage = 343,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithoutCombat", Value = 344)]
        MissionsCompletedWithoutCombat = 344,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithoutBeingDetected", Value = 345)]
        MissionsCompletedWithoutBeingDetected = 345,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithoutFleeing", Value = 346)]
        MissionsCompletedWithoutFleeing = 346,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionCompletedWithoutUsingSkills", Value = 347)]
        MissionCompletedWithoutUsingSkills = 347,
        /// <summary>
        /// SpentBlueprints at 348 is followed by seven slot members, 349 to 355, in the order
        /// Weapon, Boots, Legs, Chest, Arms, Shoulder, Insignia. The ForgedItems and
        /// ForgeConsumedItems slot blocks below use that same slot order.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprints", Value = 348)]
        SpentBlueprints = 348,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsWeapon", Value = 349)]
        SpentBlueprintsWeapon = 349,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsBoots", Value = 350)]
        SpentBlueprintsBoots = 350,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsLegs", Value = 351)]
        SpentBlueprintsLegs = 351,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsChest", Value = 352)]
        SpentBlueprintsChest = 352,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsArms", Value = 353)]
        SpentBlueprintsArms = 353,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsShoulder", Value = 354)]
        SpentBlueprintsShoulder = 354,
        [global::ProtoBuf.ProtoEnum(Name = @"SpentBlueprintsInsignia", Value = 355)]
        SpentBlueprintsInsignia = 355,
        /// <summary>
        /// OpenedMysteryBoxes is 356. The Item family starts at 357 and the Resource family at 363,
        /// and each family is followed by five rarities in the order Mundane, Common, Uncommon,
        /// Rare, Perfect. For example, OpenedMysteryBoxesResourceRare is 363 + 4 = 367. The Booty
        /// and Movie families further down reuse this rarity order but start at 550 and 556, not at
        /// 369.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxes", Value = 356)]
        OpenedMysteryBoxes = 356,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItem", Value = 357)]
        OpenedMysteryBoxesItem = 357,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItemMundane", Value = 358)]
        OpenedMysteryBoxesItemMundane = 358,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItemCommon", Value = 359)]
        OpenedMysteryBoxesItemCommon = 359,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItemUncommon", Value = 360)]
        OpenedMysteryBoxesItemUncommon = 360,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItemRare", Value = 361)]
        OpenedMysteryBoxesItemRare = 361,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesItemPerfect", Value = 362)]
        OpenedMysteryBoxesItemPerfect = 362,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResource", Value = 363)]
        OpenedMysteryBoxesResource = 363,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResourceMundane", Value = 364)]
        OpenedMysteryBoxesResourceMundane = 364,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResourceCommon", Value = 365)]
        OpenedMysteryBoxesResourceCommon = 365,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResourceUncommon", Value = 366)]
        OpenedMysteryBoxesResourceUncommon = 366,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResourceRare", Value = 367)]
        OpenedMysteryBoxesResourceRare = 367,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesResourcePerfect", Value = 368)]
        OpenedMysteryBoxesResourcePerfect = 368,
        /// <summary>
        /// ForgedItems at 369 is followed by five rarity members, 370 to 374, then seven slot
        /// blocks. Each slot block is six wide: the slot total, then Mundane, Common, Uncommon,
        /// Rare, Perfect at offsets 1 to 5. ForgedItemsLegsUncommon is therefore 387 + 3 = 390. The
        /// grid covers 48 members.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItems", Value = 369)]
        ForgedItems = 369,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsMundane", Value = 370)]
        ForgedItemsMundane = 370,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsCommon", Value = 371)]
        ForgedItemsCommon = 371,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsUncommon", Value = 372)]
        ForgedItemsUncommon = 372,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsRare", Value = 373)]
        ForgedItemsRare = 373,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsPerfect", Value = 374)]
        ForgedItemsPerfect = 374,
        /// <summary>
        /// The Weapon block spans 375 to 380 and Boots starts right after at 381. For the first
        /// four slot blocks, a slot index s from 0 to 3 gives a block start of 375 + 6 × s.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeapon", Value = 375)]
        ForgedItemsWeapon = 375,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeaponMundane", Value = 376)]
        ForgedItemsWeaponMundane = 376,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeaponCommon", Value = 377)]
        ForgedItemsWeaponCommon = 377,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeaponUncommon", Value = 378)]
        ForgedItemsWeaponUncommon = 378,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeaponRare", Value = 379)]
        ForgedItemsWeaponRare = 379,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsWeaponPerfect", Value = 380)]
        ForgedItemsWeaponPerfect = 380,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBoots", Value = 381)]
        ForgedItemsBoots = 381,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBootsMundane", Value = 382)]
        ForgedItemsBootsMundane = 382,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBootsCommon", Value = 383)]
        ForgedItemsBootsCommon = 383,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBootsUncommon", Value = 384)]
        ForgedItemsBootsUncommon = 384,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBootsRare", Value = 385)]
        ForgedItemsBootsRare = 385,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsBootsPerfect", Value = 386)]
        ForgedItemsBootsPerfect = 386,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegs", Value = 387)]
        ForgedItemsLegs = 387,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegsMundane", Value = 388)]
        ForgedItemsLegsMundane = 388,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegsCommon", Value = 389)]
        ForgedItemsLegsCommon = 389,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegsUncommon", Value = 390)]
        ForgedItemsLegsUncommon = 390,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegsRare", Value = 391)]
        ForgedItemsLegsRare = 391,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsLegsPerfect", Value = 392)]
        ForgedItemsLegsPerfect = 392,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChest", Value = 393)]
        ForgedItemsChest = 393,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChestMundane", Value = 394)]
        ForgedItemsChestMundane = 394,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChestCommon", Value = 395)]
        ForgedItemsChestCommon = 395,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChestUncommon", Value = 396)]
        ForgedItemsChestUncommon = 396,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChestRare", Value = 397)]
        ForgedItemsChestRare = 397,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsChestPerfect", Value = 398)]
        ForgedItemsChestPerfect = 398,
        /// <summary>
        /// 399 has no member, so the Arms block starts at 400, not at 393 + 6 = 399. From Arms
        /// onward, the 375 + 6 × s rule is off by one: Arms, with s = 4, is 400, and Insignia, with
        /// s = 6, is 412. Code that computes these values instead of naming them has to account for
        /// that skipped number.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArms", Value = 400)]
        ForgedItemsArms = 400,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArmsMundane", Value = 401)]
        ForgedItemsArmsMundane = 401,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArmsCommon", Value = 402)]
        ForgedItemsArmsCommon = 402,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArmsUncommon", Value = 403)]
        ForgedItemsArmsUncommon = 403,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArmsRare", Value = 404)]
        ForgedItemsArmsRare = 404,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsArmsPerfect", Value = 405)]
        ForgedItemsArmsPerfect = 405,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulder", Value = 406)]
        ForgedItemsShoulder = 406,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulderMundane", Value = 407)]
        ForgedItemsShoulderMundane = 407,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulderCommon", Value = 408)]
        ForgedItemsShoulderCommon = 408,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulderUncommon", Value = 409)]
        ForgedItemsShoulderUncommon = 409,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulderRare", Value = 410)]
        ForgedItemsShoulderRare = 410,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsShoulderPerfect", Value = 411)]
        ForgedItemsShoulderPerfect = 411,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsignia", Value = 412)]
        ForgedItemsInsignia = 412,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsigniaMundane", Value = 413)]
        ForgedItemsInsigniaMundane = 413,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsigniaCommon", Value = 414)]
        ForgedItemsInsigniaCommon = 414,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsigniaUncommon", Value = 415)]
        ForgedItemsInsigniaUncommon = 415,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsigniaRare", Value = 416)]
        ForgedItemsInsigniaRare = 416,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgedItemsInsigniaPerfect", Value = 417)]
        ForgedItemsInsigniaPerfect = 417,
        /// <summary>
        /// ForgeConsumedItems at 418 repeats the forged layout with no hole: 418, five rarities at
        /// 419 to 423, then eight slot blocks of six starting at 424. Slot s starts at 424 + 6 × s,
        /// so Arms, with s = 4, begins at 448, and ForgeConsumedItemsArmsRare is 448 + 4 = 452. The
        /// grid spans 54 members, ending at 471.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItems", Value = 418)]
        ForgeConsumedItems = 418,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsMundane", Value = 419)]
        ForgeConsumedItemsMundane = 419,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsCommon", Value = 420)]
        ForgeConsumedItemsCommon = 420,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsUncommon", Value = 421)]
        ForgeConsumedItemsUncommon = 421,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsRare", Value = 422)]
        ForgeConsumedItemsRare = 422,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsPerfect", Value = 423)]
        ForgeConsumedItemsPerfect = 423,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeapon", Value = 424)]
        ForgeConsumedItemsWeapon = 424,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeaponMundane", Value = 425)]
        ForgeConsumedItemsWeaponMundane = 425,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeaponCommon", Value = 426)]
        ForgeConsumedItemsWeaponCommon = 426,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeaponUncommon", Value = 427)]
        ForgeConsumedItemsWeaponUncommon = 427,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeaponRare", Value = 428)]
        ForgeConsumedItemsWeaponRare = 428,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsWeaponPerfect", Value = 429)]
        ForgeConsumedItemsWeaponPerfect = 429,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBoots", Value = 430)]
        ForgeConsumedItemsBoots = 430,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBootsMundane", Value = 431)]
        ForgeConsumedItemsBootsMundane = 431,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBootsCommon", Value = 432)]
        ForgeConsumedItemsBootsCommon = 432,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBootsUncommon", Value = 433)]
        ForgeConsumedItemsBootsUncommon = 433,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBootsRare", Value = 434)]
        ForgeConsumedItemsBootsRare = 434,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsBootsPerfect", Value = 435)]
        ForgeConsumedItemsBootsPerfect = 435,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegs", Value = 436)]
        ForgeConsumedItemsLegs = 436,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegsMundane", Value = 437)]
        ForgeConsumedItemsLegsMundane = 437,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegsCommon", Value = 438)]
        ForgeConsumedItemsLegsCommon = 438,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegsUncommon", Value = 439)]
        ForgeConsumedItemsLegsUncommon = 439,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegsRare", Value = 440)]
        ForgeConsumedItemsLegsRare = 440,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsLegsPerfect", Value = 441)]
        ForgeConsumedItemsLegsPerfect = 441,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChest", Value = 442)]
        ForgeConsumedItemsChest = 442,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChestMundane", Value = 443)]
        ForgeConsumedItemsChestMundane = 443,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChestCommon", Value = 444)]
        ForgeConsumedItemsChestCommon = 444,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChestUncommon", Value = 445)]
        ForgeConsumedItemsChestUncommon = 445,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChestRare", Value = 446)]
        ForgeConsumedItemsChestRare = 446,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsChestPerfect", Value = 447)]
        ForgeConsumedItemsChestPerfect = 447,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArms", Value = 448)]
        ForgeConsumedItemsArms = 448,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArmsMundane", Value = 449)]
        ForgeConsumedItemsArmsMundane = 449,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArmsCommon", Value = 450)]
        ForgeConsumedItemsArmsCommon = 450,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArmsUncommon", Value = 451)]
        ForgeConsumedItemsArmsUncommon = 451,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArmsRare", Value = 452)]
        ForgeConsumedItemsArmsRare = 452,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsArmsPerfect", Value = 453)]
        ForgeConsumedItemsArmsPerfect = 453,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulder", Value = 454)]
        ForgeConsumedItemsShoulder = 454,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulderMundane", Value = 455)]
        ForgeConsumedItemsShoulderMundane = 455,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulderCommon", Value = 456)]
        ForgeConsumedItemsShoulderCommon = 456,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulderUncommon", Value = 457)]
        ForgeConsumedItemsShoulderUncommon = 457,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulderRare", Value = 458)]
        ForgeConsumedItemsShoulderRare = 458,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsShoulderPerfect", Value = 459)]
        ForgeConsumedItemsShoulderPerfect = 459,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsignia", Value = 460)]
        ForgeConsumedItemsInsignia = 460,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsigniaMundane", Value = 461)]
        ForgeConsumedItemsInsigniaMundane = 461,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsigniaCommon", Value = 462)]
        ForgeConsumedItemsInsigniaCommon = 462,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsigniaUncommon", Value = 463)]
        ForgeConsumedItemsInsigniaUncommon = 463,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsigniaRare", Value = 464)]
        ForgeConsumedItemsInsigniaRare = 464,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsInsigniaPerfect", Value = 465)]
        ForgeConsumedItemsInsigniaPerfect = 465,
        /// <summary>
        /// This grid has an Outfit block at 466 to 471 as its eighth slot. ForgedItems and
        /// SpentBlueprints have no Outfit member, so a slot index of 7 is valid only here.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfit", Value = 466)]
        ForgeConsumedItemsOutfit = 466,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfitMundane", Value = 467)]
        ForgeConsumedItemsOutfitMundane = 467,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfitCommon", Value = 468)]
        ForgeConsumedItemsOutfitCommon = 468,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfitUncommon", Value = 469)]
        ForgeConsumedItemsOutfitUncommon = 469,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfitRare", Value = 470)]
        ForgeConsumedItemsOutfitRare = 470,
        [global::ProtoBuf.ProtoEnum(Name = @"ForgeConsumedItemsOutfitPerfect", Value = 471)]
        ForgeConsumedItemsOutfitPerfect = 471,
        /// <summary>
        /// EquippedBoosts at 472 has the same shape as the forge grids: the total, five rarities at
        /// 473 to 477, then five blocks of six in the order Damage, Defense, Sc, Stealth, Xp,
        /// starting at 478 + 6 × s. The grid spans 36 members.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoosts", Value = 472)]
        EquippedBoosts = 472,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsMundane", Value = 473)]
        EquippedBoostsMundane = 473,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsCommon", Value = 474)]
        EquippedBoostsCommon = 474,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsUncommon", Value = 475)]
        EquippedBoostsUncommon = 475,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsRare", Value = 476)]
        EquippedBoostsRare = 476,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsPerfect", Value = 477)]
        EquippedBoostsPerfect = 477,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamage", Value = 478)]
        EquippedBoostsDamage = 478,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamageMundane", Value = 479)]
        EquippedBoostsDamageMundane = 479,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamageCommon", Value = 480)]
        EquippedBoostsDamageCommon = 480,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamageUncommon", Value = 481)]
        EquippedBoostsDamageUncommon = 481,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamageRare", Value = 482)]
        EquippedBoostsDamageRare = 482,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDamagePerfect", Value = 483)]
        EquippedBoostsDamagePerfect = 483,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefense", Value = 484)]
        EquippedBoostsDefense = 484,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefenseMundane", Value = 485)]
        EquippedBoostsDefenseMundane = 485,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefenseCommon", Value = 486)]
        EquippedBoostsDefenseCommon = 486,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefenseUncommon", Value = 487)]
        EquippedBoostsDefenseUncommon = 487,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefenseRare", Value = 488)]
        EquippedBoostsDefenseRare = 488,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsDefensePerfect", Value = 489)]
        EquippedBoostsDefensePerfect = 489,
        /// <summary>
        /// The Sc block is the third boost block, s = 2, so it starts at 478 + 12 = 490 and its
        /// Perfect member is 495.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsSc", Value = 490)]
        EquippedBoostsSc = 490,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsScMundane", Value = 491)]
        EquippedBoostsScMundane = 491,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsScCommon", Value = 492)]
        EquippedBoostsScCommon = 492,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsScUncommon", Value = 493)]
        EquippedBoostsScUncommon = 493,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsScRare", Value = 494)]
        EquippedBoostsScRare = 494,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsScPerfect", Value = 495)]
        EquippedBoostsScPerfect = 495,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealth", Value = 496)]
        EquippedBoostsStealth = 496,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealthMundane", Value = 497)]
        EquippedBoostsStealthMundane = 497,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealthCommon", Value = 498)]
        EquippedBoostsStealthCommon = 498,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealthUncommon", Value = 499)]
        EquippedBoostsStealthUncommon = 499,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealthRare", Value = 500)]
        EquippedBoostsStealthRare = 500,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsStealthPerfect", Value = 501)]
        EquippedBoostsStealthPerfect = 501,
        /// <summary>
        /// The Xp block, s = 4, starts at 478 + 24 = 502 and ends the boost grid at 507. No member
        /// uses 508 through 518.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXp", Value = 502)]
        EquippedBoostsXp = 502,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXpMundane", Value = 503)]
        EquippedBoostsXpMundane = 503,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXpCommon", Value = 504)]
        EquippedBoostsXpCommon = 504,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXpUncommon", Value = 505)]
        EquippedBoostsXpUncommon = 505,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXpRare", Value = 506)]
        EquippedBoostsXpRare = 506,
        [global::ProtoBuf.ProtoEnum(Name = @"EquippedBoostsXpPerfect", Value = 507)]
        EquippedBoostsXpPerfect = 507,
        /// <summary>
        /// EliteMissionsWon at 535 comes straight after CrowHuntMissionsWon at 534. The two members
        /// after it continue to 537, and then 538 and 539 are left unused.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EliteMissionsWon", Value = 535)]
        EliteMissionsWon = 535,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithCourtesansSent", Value = 536)]
        MissionsCompletedWithCourtesansSent = 536,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithDoctorsUsed", Value = 537)]
        MissionsCompletedWithDoctorsUsed = 537,
        /// <summary>
        /// EarnedSocialCurrency takes 540, after the unused 538 and 539. The next member jumps to
        /// 550, leaving 541 through 549 without a member.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"EarnedSocialCurrency", Value = 540)]
        EarnedSocialCurrency = 540,
        /// <summary>
        /// The Booty family repeats the mystery box rarity order: 550 for the family total and 551
        /// to 555 for Mundane through Perfect. OpenedMysteryBoxesBootyUncommon is therefore 550 + 3
        /// = 553.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBooty", Value = 550)]
        OpenedMysteryBoxesBooty = 550,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBootyMundane", Value = 551)]
        OpenedMysteryBoxesBootyMundane = 551,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBootyCommon", Value = 552)]
        OpenedMysteryBoxesBootyCommon = 552,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBootyUncommon", Value = 553)]
        OpenedMysteryBoxesBootyUncommon = 553,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBootyRare", Value = 554)]
        OpenedMysteryBoxesBootyRare = 554,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesBootyPerfect", Value = 555)]
        OpenedMysteryBoxesBootyPerfect = 555,
        /// <summary>
        /// The Movie family follows directly at 556, with rarities 557 to 561. A family's rarity
        /// member is its start plus 1 to 5, so OpenedMysteryBoxesMoviePerfect is 556 + 5 = 561.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMovie", Value = 556)]
        OpenedMysteryBoxesMovie = 556,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMovieMundane", Value = 557)]
        OpenedMysteryBoxesMovieMundane = 557,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMovieCommon", Value = 558)]
        OpenedMysteryBoxesMovieCommon = 558,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMovieUncommon", Value = 559)]
        OpenedMysteryBoxesMovieUncommon = 559,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMovieRare", Value = 560)]
        OpenedMysteryBoxesMovieRare = 560,
        [global::ProtoBuf.ProtoEnum(Name = @"OpenedMysteryBoxesMoviePerfect", Value = 561)]
        OpenedMysteryBoxesMoviePerfect = 561,
        /// <summary>
        /// These five MissionsCompleted members, 562 to 566, share names with
        /// FrightenedTimeInSeconds at 130, EnemiesKilledByBomb at 131, ReviveCount at 134,
        /// SecondsTracedBySeekers at 136 and FinishedWithNoSurvivors at 141. The gaps between the
        /// pairs vary: 562 − 130 = 432 but 565 − 136 = 429. So a partner must be named directly,
        /// not found by adding a constant.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedFrightenedTimeInSeconds", Value = 562)]
        MissionsCompletedFrightenedTimeInSeconds = 562,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedEnemiesKilledByBomb", Value = 563)]
        MissionsCompletedEnemiesKilledByBomb = 563,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedReviveCount", Value = 564)]
        MissionsCompletedReviveCount = 564,
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedSecondsTracedBySeekers", Value = 565)]
        MissionsCompletedSecondsTracedBySeekers = 565,
        /// <summary>
        /// The members after it take 567 to 574. New counters can take numbers above 574 without
        /// colliding with anything declared here.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"MissionsCompletedWithNoSurvivors", Value = 566)]
        MissionsCompletedWithNoSurvivors = 566,
        /// <summary>
        /// ECounterType_Tag is numbered like any other member, at 567. Nothing in this enum gives
        /// it a different attribute or treats it as anything other than a plain value.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"ECounterType_Tag", Value = 567)]
        ECounterType_Tag = 567,
        /// <summary>
        /// The seven CT_ members from 568 to 574 use an uppercase, underscore-separated naming
        /// style. Each ProtoEnum Name repeats its identifier exactly, so this style is what
        /// protobuf-net reports for them.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_IN_TITLE_SCREEN", Value = 568)]
        CT_SECONDS_IN_TITLE_SCREEN = 568,
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_IN_GADGETS_SCREEN", Value = 569)]
        CT_SECONDS_IN_GADGETS_SCREEN = 569,
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_IN_HOME_SCREEN", Value = 570)]
        CT_SECONDS_IN_HOME_SCREEN = 570,
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_IN_STORE_SCREEN", Value = 571)]
        CT_SECONDS_IN_STORE_SCREEN = 571,
        /// <summary>
        /// CT_SECONDS_PLAYING_TIME, CT_SECONDS_SOLO_PLAYING_TIME and CT_SECONDS_MULTI_PLAYING_TIME
        /// are three independent values, 572, 573 and 574. Nothing in the enum ties the first to
        /// the sum of the other two.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_PLAYING_TIME", Value = 572)]
        CT_SECONDS_PLAYING_TIME = 572,
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_SOLO_PLAYING_TIME", Value = 573)]
        CT_SECONDS_SOLO_PLAYING_TIME = 573,
        /// <summary>
        /// This is the highest value declared, 574. Like every value from 128 up, it takes two
        /// varint bytes on the wire: 574 = 4 × 128 + 62, which encodes as 0xBE 0x04.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CT_SECONDS_MULTI_PLAYING_TIME", Value = 574)]
        CT_SECONDS_MULTI_PLAYING_TIME = 574,
    }
}
