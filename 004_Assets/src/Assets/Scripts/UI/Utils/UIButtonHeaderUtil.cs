/*
 * Maps screens to the header tab that belongs to them and decides whether a tab is unlocked, using
 * profile entitlements. The screen mapping reads the selected mission to split mission screens
 * between the campaign and contracts tabs. The unlock checks come in two matching forms: one
 * against the current entitlements and one against the profile data kept from before the mission,
 * so the two answers for a tab can be compared. The campaign and events tabs count as unlocked in
 * both forms, and so does any type not listed.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using ProfileManager = Assets.Scripts.UI.State.ProfileManager;

namespace Assets.Scripts.UI.Utils
{
    public static class UIButtonHeaderUtil
    {
        public static UIButtonHeader.EHeaderType GetButtonHeaderTypeByScreen(EScreenID _eScreenID)
        {
            // Screens not listed below keep Invalid, meaning no header tab.
            UIButtonHeader.EHeaderType headerType = UIButtonHeader.EHeaderType.Invalid;

            switch (_eScreenID)
            {
                // The four mission screens share one tab, chosen by whether the currently selected
                // mission is a campaign mission.
                case EScreenID.MissionLoadout:
				case EScreenID.MissionHireling:
				case EScreenID.MissionEndGame:
                case EScreenID.Mission:
                    {
                        bool isCampaign = Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign;
                        headerType = isCampaign ? UIButtonHeader.EHeaderType.MissionsCampaign : UIButtonHeader.EHeaderType.MissionsContracts;
                    }
                    break;
                // Assassin, inventory and mystery box screens all fall under the Assassin tab.
                case EScreenID.AssassinSelection:
                case EScreenID.AssassinSkillTree:
                case EScreenID.AssassinCreation:
                case EScreenID.AssasinStats:
                case EScreenID.AssassinInventory:
                case EScreenID.InventoryScreen:
                case EScreenID.MysteryBox:
                    headerType = UIButtonHeader.EHeaderType.Assassin;
                    break;
                case EScreenID.SocialSelectionScreen:
                case EScreenID.FriendsListScreen:
                case EScreenID.LeaderboardScreen:
                    headerType = UIButtonHeader.EHeaderType.Social;
                    break;
                case EScreenID.ShopScreen:
                    headerType = UIButtonHeader.EHeaderType.Shop;
                    break;
                case EScreenID.CodexScreen:
                    headerType = UIButtonHeader.EHeaderType.Codex;
                    break;
                case EScreenID.EventProgressionScreen:
                    headerType = UIButtonHeader.EHeaderType.Events;
                    break;
                default:
                    break;
            }

            return headerType;
        }

        public static bool IsButtonHeaderTypeUnlocked(UIButtonHeader.EHeaderType _headerType)
        {
            // Each locked tab needs its own entitlement in the current profile. Social opens with
            // either the social tab entitlement or the mail category entitlement.
            switch (_headerType)
            {
                case UIButtonHeader.EHeaderType.MissionsCampaign:
                    return true;
                case UIButtonHeader.EHeaderType.MissionsContracts:
                    return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ContractsTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Assassin:
                    return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.AssassinTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Social:
                    return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialTabEntitlementGUID) ||
                        Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabMailGUID);
                case UIButtonHeader.EHeaderType.Shop:
                    return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ShopTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Codex:
                    return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.CodexTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Events:
                    return true;
                // Invalid and any other type are treated as unlocked.
                default:
                    return true;
            }
        }

        public static bool WasHeaderButtonUnlockedBeforeMission(UIButtonHeader.EHeaderType _headerType)
        {
            // Snapshot of the profile taken before the mission, read once for every case below.
            ProfileManager.LastProfileData lastProfileDataBeforMission = Singleton<StateManager>.Instance.ProfileManager.LastProfileDataBeforeMission;
            // Uses the same rules as IsButtonHeaderTypeUnlocked, checked against that snapshot. A
            // tab that is unlocked now but false here became unlocked after the snapshot was
            // taken.
            switch (_headerType)
            {
                case UIButtonHeader.EHeaderType.MissionsCampaign:
                    return true;
                case UIButtonHeader.EHeaderType.MissionsContracts:
                    return lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.ContractsTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Assassin:
                    return lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.AssassinTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Social:
                    return lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.SocialTabEntitlementGUID) ||
                           lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.SocialCategoryTabMailGUID);
                case UIButtonHeader.EHeaderType.Shop:
                    return lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.ShopTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Codex:
                    return lastProfileDataBeforMission.HasEntitlement(StaticEntitlementIds.CodexTabEntitlementGUID);
                case UIButtonHeader.EHeaderType.Events:
                    return true;
                default:
                    return true;
            }
        }
    }
}
