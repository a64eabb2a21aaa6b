/*
 * Holds the game's template data, such as shop, level, achievement and event tables and mappings,
 * mostly as plain settable properties, together with shop display settings. The shop has two
 * sources: the in-game table set through ShopTable and a direct-purchase table set through
 * DirectPurchasesShopTable. Reading ShopTable returns the in-game bundles followed by the stored
 * direct-purchase bundles. Reading DirectPurchasesShopTable returns the incoming bundles followed
 * by the in-game bundles flagged as direct purchases. The in-game table has to be set before the
 * direct-purchase one.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.State
{
    public class TemplateManager
    {
        /// <summary>
        /// With ShowAdColonyLastInShop true, AdColonySortId starts at 1000 rather than 20. It is
        /// computed only here, so changing ShowAdColonyLastInShop later does not update it.
        /// </summary>
        public TemplateManager()
        {
            ShowShopEffect = false;
            ShowHCInWallet = false;
            ShowAdColonyLastInShop = true;
            AdColonySortId = ShowAdColonyLastInShop ? 1000 : 20;
            // Int32.MaxValue is the largest possible sort id, so no other entry can get a higher
            // id than the buy-slots entry.
            BuyInventorySlotsSortId = Int32.MaxValue;
        }

        public int AdColonySortId { get; set; }
        public bool ShowAdColonyLastInShop { get; set; }
        public int BuyInventorySlotsSortId { get; set; } 
        public bool ShowShopEffect { get; set; }
        public bool ShowHCInWallet { get; set; }
        private ShopTable m_inGameShopTable;

        public AvatarClassDefinitions AvatarDefinition { get; set; }

        public XpPerLevelTable XpPerLevelTable { get; set; }


        public ItemSellMapping ItemSellMapping { get; set; }

        public LocationUnlockMappings LocationUnlockMappings { get; set; }

        public CounterTypeLocaKeyMapping CounterTypeLocaKeyMapping { get; set; }

        /// <summary>
        /// Each read builds the result through GetAllShopTables; a write replaces only the in-game
        /// part.
        /// </summary>
        public ShopTable ShopTable
        {
            get
            {
                return GetAllShopTables();
            }
            set
            {
                m_inGameShopTable = value;
            }
        }

        private ShopTable m_directPurchaseShopTable;
        public ShopTable DirectPurchasesShopTable
        {
            get
            {
                return m_directPurchaseShopTable;
            }
            // Requires ShopTable to have been set, since it reads m_inGameShopTable.bundles. The
            // raw value is kept for ShopTable reads. The stored result keeps value's version and
            // lists value's bundles first, then the in-game bundles for which
            // IsDirectPurchasesBundle holds. Example: 2 incoming bundles and 3 in-game bundles, 1
            // of them direct, give 3 bundles here, while ShopTable then yields 5.
            set
            {
                ShopTable hustonTable = value;
                m_directPurchaseHustonShopTable = value;

                BBList<ShopBundle> hustonDirectBundles = new BBList<ShopBundle>();
                hustonDirectBundles.AddRange(value.bundles);

                for (int i = 0; i < m_inGameShopTable.bundles.Length; i++)
                {
                    ShopBundle bundle = m_inGameShopTable.bundles[i];

                    if (bundle.IsDirectPurchasesBundle())
                    {
                        hustonDirectBundles.Add(bundle);
                    }
                }

                ShopTable mergedTable = new ShopTable();

                mergedTable.version = hustonTable.version;
                mergedTable.bundles = new ShopBundle[0];
                mergedTable.bundles = mergedTable.bundles.AddRange(hustonDirectBundles);

                m_directPurchaseShopTable = mergedTable;
            }
        }

        private ShopTable m_directPurchaseHustonShopTable;
        /// <summary>
        /// Three cases. With no direct-purchase table, the in-game table is returned as is,
        /// possibly null. With both present, a new table gets the in-game version and the in-game
        /// bundles followed by the direct-purchase ones. With only the direct-purchase table, that
        /// table is returned alone.
        /// </summary>
        private ShopTable GetAllShopTables()
        {
            if (m_directPurchaseHustonShopTable == null)
            {
                return m_inGameShopTable;
            }
            else if (m_inGameShopTable != null)
            {
                ShopTable table = new ShopTable();
                table.version = m_inGameShopTable.version;
                table.bundles = m_inGameShopTable.bundles;
                table.bundles = table.bundles.AddRange(m_directPurchaseHustonShopTable.bundles);
                return table;
            }

            return m_directPurchaseHustonShopTable;
        }

        public TimeToHardCurrencyMapping TimeToHardCurrencyMapping { get; set; }

        public InventorySlotCostsMapping InventorySlotsCostsMapping { get; set; }

        public AssassinSlotCostsMapping AssassinSlotsCostsMapping { get; set; }

        public Globals Globals { get; set; }

        private AchievementCategoryMapping m_achievementCategoryMapping;
        public AchievementCategoryMapping AchievementCategoryMapping
        {
            // When nothing is set, each read returns a new empty mapping that is not stored, so
            // changes made to it are lost on the next read.
            get { return m_achievementCategoryMapping != null ? m_achievementCategoryMapping : new AchievementCategoryMapping(); }
            set { m_achievementCategoryMapping = value; }
        }

        private AchievementMapping m_achievementMapping;
        public AchievementMapping AchievementMapping
        {
            // Same fallback as AchievementCategoryMapping: a new, unstored instance when nothing
            // is set.
            get { return m_achievementMapping != null ? m_achievementMapping : new AchievementMapping(); }
            set { m_achievementMapping = value; }
        }

        public Events Events { get; set; }

        public SkillTrainingTimeMapping SkillTrainingTimeMapping { get; set; }

        public SecondSkillTreeCostMapping SecondSkillTreeCostMapping { get; set; }

        public LevelSkillPointMapping LevelSkillPointMapping { get; set; }

        public ForgeMapping ForgeMapping { get; set; }

        public MysteryBoxMapping MysteryBoxMapping { get; set; }

        public CampaignCatalog CampaignCatalog { get; set; }

        public StoryMissionRewardMapping StoryMissionRewardMapping { get; set; }

        public HeroicRankMapping.Entry[] HeroicRankMapping { get; set; }

        public MissionLootScalingMapping MissionLootScalingMapping { get; set; }

        public MissionTypeLootMapping MissionTypeLootMapping { get; set; }
        
        public TutorialCategoryMapping TutorialCategoryMapping { get; set; }

        public MailBoxMapping MailBoxMapping { get; set; }
        
        public ResourcePropertiesMapping ResourcePropertiesMapping { get; set; }

        public EventsUserFriendlyMapping EventsUserFriendlyMapping { get; set; }

        public EventTemplates EventTemplates { get; set; }
    }
}
